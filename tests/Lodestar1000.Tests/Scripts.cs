using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using static Lodestar1000.Tests.GameHarness;

namespace Lodestar1000.Tests
{
    /// <summary>
    /// The scripts that JobTests runs, each in a game of its own; they step once a frame.
    /// </summary>
    public static class Scripts
    {
        public static IEnumerable<object> TitleToMenu(GameHarness h)
        {
            Assert.Equal("GetPlayerInput", h.State);
            foreach (var step in h.ToMenu()) yield return step;
            Assert.NotNull(h.Get<object>("device"));
            Assert.Equal("LodeStarMainMenu", h.Get<Cue>("currentBackgroundSound").Name);
            Assert.True(h.Get<Cue>("currentBackgroundSound").IsPlaying);
            Assert.Equal(5, h.Get<MenuButton[]>("menuButtons").Length);
        }

        public static IEnumerable<object> MenuMoves(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(5)) yield return step;
            Assert.Equal(4, h.Get<int>("myCurrentIndex"));
            foreach (var step in Press("LeftThumbstickUp")) yield return step;
            foreach (var step in Press("DPadUp")) yield return step;
            Assert.Equal(2, h.Get<int>("myCurrentIndex"));
            var buttons = h.Get<MenuButton[]>("menuButtons");
            Assert.Same(buttons[2].selectedTexture, buttons[2].texture);
            Assert.Same(buttons[0].normalTexture, buttons[0].texture);
        }

        public static IEnumerable<object> RoundWonThenLost(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in h.PlayRound()) yield return step;
            foreach (var step in h.UntilState("PlayerTurn", 20000)) yield return step;
            Assert.Equal(2, h.Sequence.Count);
            foreach (var step in h.AnswerWrong()) yield return step;
            Assert.Equal("GameLost", h.State);
            foreach (var step in h.UntilState("MenuScreen")) yield return step;
            Assert.Equal(1, h.Get<int>("highestScore"));
        }

        public static IEnumerable<object> LevelUp(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            for (int round = 1; round <= 4; round++)
            {
                Assert.Equal(0, h.Get<int>("gameBackgroundIndex"));
                foreach (var step in h.PlayRound()) yield return step;
            }
            Assert.Equal("LevelUpTransition", h.State);
            foreach (var step in h.UntilState("PlayerTurn", 20000)) yield return step;
            Assert.Equal(1, h.Get<int>("gameBackgroundIndex"));
            Assert.Equal(1, h.Get<int>("trackIndex"));
            Assert.Equal(10, h.Get<SimonButton[]>("simonArray")[0].buttonSpeed);
            Assert.Equal(5, h.Sequence.Count);
        }
    }
}
