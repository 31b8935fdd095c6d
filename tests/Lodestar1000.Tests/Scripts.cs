/*
 * Drives a game through GameHarness one frame per yielded step, mixing the harness's own sequences
 * (ToMenu, PlayRound, UntilState, AnswerWrong, ToPlay) with the imported Press, Down, Frames and
 * Inputs helpers and direct VirtualPad holds. Between steps each script reads the game's private
 * fields by name through h.Get and its screen through h.State, so a renamed field or state string
 * breaks only at run time. StorageWarningPlaysWithoutSaving writes h.State directly instead of
 * reaching the screen by input. Layouts and AudioValues build objects or call methods directly and
 * then end with yield break. SecondStart expects the high score of 1 and the music volume of 0.5
 * that RoundWonThenLost and OptionsVolume end with, so it relies on those values already being
 * present when its game starts.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Lodestar1000;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Lodestar1000.Tests.GameHarness;

namespace Lodestar1000.Tests
{
    /// <summary>
    /// The scripts that JobTests runs, each in a game of its own; they step once a frame.
    /// </summary>
    public static class Scripts
    {
        /// <summary>
        /// Checks the start screen before any input, then checks that reaching the menu leaves a
        /// storage device set, the main-menu cue playing and five main-menu buttons.
        /// </summary>
        public static IEnumerable<object> TitleToMenu(GameHarness h)
        {
            Assert.Equal("GetPlayerInput", h.State);
            foreach (var step in h.ToMenu()) yield return step;
            // A device is present here because ToMenu goes through storage selection, whereas
            // skipping the choice in StorageWarningPlaysWithoutSaving leaves it null.
            Assert.NotNull(h.Get<object>("device"));
            Assert.Equal("LodeStarMainMenu", h.Get<Cue>("currentBackgroundSound").Name);
            Assert.True(h.Get<Cue>("currentBackgroundSound").IsPlaying);
            Assert.Equal(5, h.Get<MenuButton[]>("menuButtons").Length);
        }

        /// <summary>
        /// Checks that the thumbstick and the D-pad both move the menu selection, and that the
        /// selected button's texture swaps.
        /// </summary>
        public static IEnumerable<object> MenuMoves(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            // Five steps down on the five-button menu must end on index 4, the last button.
            foreach (var step in Down(5)) yield return step;
            Assert.Equal(4, h.Get<int>("myCurrentIndex"));
            foreach (var step in Press("LeftThumbstickUp")) yield return step;
            foreach (var step in Press("DPadUp")) yield return step;
            // One thumbstick-up and one D-pad-up take index 4 to 2, so each input moves the
            // selection by exactly one.
            Assert.Equal(2, h.Get<int>("myCurrentIndex"));
            var buttons = h.Get<MenuButton[]>("menuButtons");
            // The button at the selected index must show its selectedTexture, and a button that is
            // not selected must show its normalTexture.
            Assert.Same(buttons[2].selectedTexture, buttons[2].texture);
            Assert.Same(buttons[0].normalTexture, buttons[0].texture);
        }

        /// <summary>
        /// Plays one round correctly and then fails the next, and expects that one finished round
        /// to become the high score.
        /// </summary>
        public static IEnumerable<object> RoundWonThenLost(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in h.PlayRound()) yield return step;
            foreach (var step in h.UntilState("PlayerTurn", 20000)) yield return step;
            // The player's second turn must face a two-item sequence, one item more than the first
            // round.
            Assert.Equal(2, h.Sequence.Count);
            foreach (var step in h.AnswerWrong()) yield return step;
            Assert.Equal("GameLost", h.State);
            foreach (var step in h.UntilState("MenuScreen")) yield return step;
            // After the loss the high score must be 1, the number of rounds completed.
            Assert.Equal(1, h.Get<int>("highestScore"));
        }

        /// <summary>
        /// Plays four rounds on the first background, then checks that the level change moves the
        /// background and track forward, speeds up the buttons and carries the sequence over.
        /// </summary>
        public static IEnumerable<object> LevelUp(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            for (int round = 1; round <= 4; round++)
            {
                // The check runs before each of the four rounds, so the background must stay at
                // index 0 for the whole first level.
                Assert.Equal(0, h.Get<int>("gameBackgroundIndex"));
                foreach (var step in h.PlayRound()) yield return step;
            }
            Assert.Equal("LevelUpTransition", h.State);
            foreach (var step in h.UntilState("PlayerTurn", 20000)) yield return step;
            Assert.Equal(1, h.Get<int>("gameBackgroundIndex"));
            Assert.Equal(1, h.Get<int>("trackIndex"));
            Assert.Equal(10, h.Get<SimonButton[]>("simonArray")[0].buttonSpeed);
            // Four completed rounds plus the new one give 5 items, so the level change does not
            // restart the sequence.
            Assert.Equal(5, h.Sequence.Count);
        }

        /// <summary>
        /// From the warning shown when no storage device is chosen, the second choice plays on
        /// without saving.
        /// </summary>
        public static IEnumerable<object> StorageWarningPlaysWithoutSaving(GameHarness h)
        {
            // The game runs one frame before its state is overwritten.
            yield return null;
            h.State = "StorageSelectionWarning";
            // Two steps down on the warning must end on index 1, the second choice.
            foreach (var step in Down(2)) yield return step;
            Assert.Equal(1, h.Get<int>("myCurrentIndex"));
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("MenuScreen", h.State);
            // Choosing to play on leaves the device null and goes to the menu.
            Assert.Null(h.Get<object>("device"));
        }

        /// <summary>
        /// Walks the in-game pause menu: resume, in-game help, music volume, the exit prompt and
        /// its cancel, and finally leaving to the menu.
        /// </summary>
        public static IEnumerable<object> PauseMenu(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in h.UntilState("PlayerTurn", 20000)) yield return step;
            foreach (var step in Press("Start")) yield return step;
            Assert.True(h.Get<bool>("paused"));
            // A on the first pause entry resumes play, so paused clears.
            foreach (var step in Press("A")) yield return step;
            Assert.False(h.Get<bool>("paused"));
            foreach (var step in Frames(10)) yield return step;
            foreach (var step in Press("Start")) yield return step;
            foreach (var step in Down(1)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("HelpScreenInGame", h.State);
            foreach (var step in Press("B")) yield return step;
            // B from the in-game help returns to PlayerTurn and leaves the game paused.
            Assert.Equal("PlayerTurn", h.State);
            Assert.True(h.Get<bool>("paused"));
            foreach (var step in Down(1)) yield return step;
            // Holding left keeps lowering the music volume while the direction is held; releasing
            // it and waiting 3 frames lets the last change settle before the check.
            VirtualPad.Hold("DPadLeft");
            foreach (var step in Frames(100)) yield return step;
            VirtualPad.Hold();
            foreach (var step in Frames(3)) yield return step;
            // The third argument compares to two decimal places, which absorbs float error from
            // the stepped changes.
            Assert.Equal(0.8f, h.Get<float>("musicVolume"), 2);
            Assert.Equal("80%", h.Get<MenuButton[]>("pauseMenuButtons_Trial")[2].volumeString);
            foreach (var step in Down(2)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.True(h.Get<bool>("exitMenuIsUp"));
            foreach (var step in Press("A")) yield return step;
            // A on the exit prompt's first choice closes only the prompt, so the game stays
            // paused.
            Assert.False(h.Get<bool>("exitMenuIsUp"));
            Assert.True(h.Get<bool>("paused"));
            foreach (var step in Press("A")) yield return step;
            foreach (var step in Down(1)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("MenuScreen", h.State);
            // Leaving to the menu from the pause menu must also clear paused.
            Assert.False(h.Get<bool>("paused"));
        }

        /// <summary>
        /// A on the help screen must not leave it; only B returns to the menu.
        /// </summary>
        public static IEnumerable<object> HelpAndBack(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(1)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("HelpScreen", h.State);
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("HelpScreen", h.State);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("MenuScreen", h.State);
        }

        /// <summary>
        /// The third main-menu entry opens the locked notice while free play is locked; A is
        /// ignored there and B goes back.
        /// </summary>
        public static IEnumerable<object> FreePlayLocked(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(2)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("PrematureUnlock", h.State);
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("PrematureUnlock", h.State);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("MenuScreen", h.State);
        }

        /// <summary>
        /// Plays until a round of 16 unlocks free play, loses, plays free mode, and exits saving.
        /// </summary>
        public static IEnumerable<object> FreePlayUnlocked(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("A")) yield return step;
            // Rounds are played until the game clears isFreeModeLocked; the bound inside the loop
            // makes a run past 16 items fail instead of looping forever.
            while (h.Get<bool>("isFreeModeLocked"))
            {
                Assert.True(h.Sequence.Count <= 16);
                foreach (var step in h.PlayRound()) yield return step;
            }
            // Free play must unlock exactly when the sequence reaches 16 items.
            Assert.Equal(16, h.Sequence.Count);
            foreach (var step in h.AnswerWrong()) yield return step;
            foreach (var step in h.UntilState("MenuScreen")) yield return step;
            // Waits 25 frames on the menu before any more input.
            foreach (var step in Frames(25)) yield return step;
            foreach (var step in Down(2)) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in h.UntilState("FreeMode")) yield return step;
            var simonArray = h.Get<SimonButton[]>("simonArray");
            // Inputs and simonArray share indices, so holding Inputs[i] must turn simonArray[i]
            // white within 3 frames; the release and 3-frame wait separate each press from the
            // next.
            foreach (int item in new[] { 2, 6, 9, 15 })
            {
                VirtualPad.Hold(Inputs[item]);
                foreach (var step in Frames(3)) yield return step;
                Assert.Equal(Microsoft.Xna.Framework.Color.White, simonArray[item].color);
                VirtualPad.Hold();
                foreach (var step in Frames(3)) yield return step;
            }
            // Back from free mode returns straight to the menu.
            foreach (var step in Press("Back")) yield return step;
            Assert.Equal("MenuScreen", h.State);
            foreach (var step in Frames(25)) yield return step;
            // Back opens the exit prompt, as ExitConfirmed shows, and A on its second choice is
            // held for 100 frames with no check afterwards.
            foreach (var step in Press("Back")) yield return step;
            foreach (var step in Down(1)) yield return step;
            VirtualPad.Hold("A");
            foreach (var step in Frames(100)) yield return step;
        }

        /// <summary>
        /// Lowers the music volume and raises the sound volume in Settings by holding directions,
        /// then checks the values and labels.
        /// </summary>
        public static IEnumerable<object> OptionsVolume(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(3)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("Settings", h.State);
            VirtualPad.Hold("DPadLeft");
            foreach (var step in Frames(250)) yield return step;
            VirtualPad.Hold();
            foreach (var step in Down(1)) yield return step;
            VirtualPad.Hold("DPadRight");
            // After 600 frames held right, the sound volume must be exactly 2.0 and read "200%",
            // the same top value that AudioValues reaches.
            foreach (var step in Frames(600)) yield return step;
            VirtualPad.Hold();
            foreach (var step in Frames(3)) yield return step;
            Assert.Equal(0.5f, h.Get<float>("musicVolume"), 2);
            Assert.Equal(2.0f, h.Get<float>("soundVolume"));
            Assert.Equal("200%", h.Get<MenuButton[]>("settingsMenuButtons")[1].volumeString);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("MenuScreen", h.State);
        }

        /// <summary>
        /// Checks both answers of the reset prompt and that opening and leaving the credits
        /// switches the background cue.
        /// </summary>
        public static IEnumerable<object> ResetAndCredits(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(3)) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in Down(2)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("Reset", h.State);
            foreach (var step in Press("A")) yield return step;
            // The first reset choice returns to Settings with the selection back at index 0, so
            // the next Down(2) again lands on the reset entry.
            Assert.Equal("Settings", h.State);
            Assert.Equal(0, h.Get<int>("myCurrentIndex"));
            foreach (var step in Down(2)) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in Down(1)) yield return step;
            foreach (var step in Press("A")) yield return step;
            // The second reset choice leads to ResetConfirmed, and B from there returns to
            // Settings.
            Assert.Equal("ResetConfirmed", h.State);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("Settings", h.State);
            foreach (var step in Down(3)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("Credits", h.State);
            // The credits play Loop_116, and leaving them restores LodeStarMainMenu.
            Assert.Equal("Loop_116", h.Get<Cue>("currentBackgroundSound").Name);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("Settings", h.State);
            Assert.Equal("LodeStarMainMenu", h.Get<Cue>("currentBackgroundSound").Name);
        }

        /// <summary>
        /// Back from the menu opens the exit prompt; both B and A on the first choice return to the
        /// menu, and the second choice is then held.
        /// </summary>
        public static IEnumerable<object> ExitConfirmed(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Press("Back")) yield return step;
            Assert.Equal("ExitGame", h.State);
            foreach (var step in Press("B")) yield return step;
            Assert.Equal("MenuScreen", h.State);
            foreach (var step in Press("Back")) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.Equal("MenuScreen", h.State);
            foreach (var step in Press("Back")) yield return step;
            foreach (var step in Down(1)) yield return step;
            VirtualPad.Hold("A");
            foreach (var step in Frames(100)) yield return step;
        }

        /// <summary>
        /// Choosing the fifth main-menu entry must leave trial mode on, gamePurchased false and the
        /// menu unchanged, both from the main menu and from the pause menu.
        /// </summary>
        public static IEnumerable<object> BuyStaysTrial(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            foreach (var step in Down(4)) yield return step;
            foreach (var step in Press("A")) yield return step;
            foreach (var step in Frames(5)) yield return step;
            Assert.Equal("MenuScreen", h.State);
            Assert.True(Guide.IsTrialMode);
            Assert.False(h.Get<bool>("gamePurchased"));
            Assert.Equal(5, h.Get<MenuButton[]>("menuButtons").Length);
            // Down with a negative count moves the selection up four places, back to the first
            // entry, before ToPlay runs.
            foreach (var step in Down(-4)) yield return step;
            foreach (var step in h.ToPlay()) yield return step;
            foreach (var step in Press("Start")) yield return step;
            foreach (var step in Down(5)) yield return step;
            foreach (var step in Press("A")) yield return step;
            Assert.True(h.Get<bool>("paused"));
            // After the pause-menu entry is chosen, the game stays paused with the selection back
            // at index 0.
            Assert.Equal(0, h.Get<int>("myCurrentIndex"));
            Assert.True(Guide.IsTrialMode);
        }

        /// <summary>
        /// Only reads state at the menu: the high score, the music volume and its "50%" label must
        /// already hold their earlier values.
        /// </summary>
        public static IEnumerable<object> SecondStart(GameHarness h)
        {
            foreach (var step in h.ToMenu()) yield return step;
            Assert.Equal(1, h.Get<int>("highestScore"));
            Assert.Equal(0.5f, h.Get<float>("musicVolume"), 2);
            Assert.Equal("50%", h.Get<MenuButton[]>("settingsMenuButtons")[0].volumeString);
        }

        public static IEnumerable<object> FpsCounts(GameHarness h)
        {
            // Drawing is turned on so that the FPS component has frames to count over the 150
            // frames.
            h.Draws = true;
            foreach (var step in Frames(150)) yield return step;
            var fps = h.Game.Components.OfType<FPS>().Single();
            // Only a plausible range is checked, since the measured rate depends on the machine.
            Assert.InRange(h.Get<int>(fps, "frameRate"), 1, 100000);
        }

        public static IEnumerable<object> Layouts(GameHarness h)
        {
            var device = h.Game.GraphicsDevice;
            var box = new DialogBox(new Texture2D(device, 400, 300), new Rectangle(0, 0, 1280, 720), 1920, 100);
            // The expected width 266 is 400 scaled by 1280/1920 and truncated, and x 507 is (1280
            // - 266) / 2, which centres the box horizontally.
            Assert.Equal(new Rectangle(507, 261, 266, 199), box.rectangle);

            var button = new MenuButton(new Texture2D(device, 200, 100), new Texture2D(device, 200, 100), 10.5f, 20, new Rectangle(0, 0, 1280, 720), 1920);
            // 200×100 scaled by 1280/1920 gives 133.3×66.7, expected as 133×66, and the x of 10.5
            // is expected as 10.
            Assert.Equal(new Rectangle(10, 20, 133, 66), button.rectangle);

            var hint = new HintObject(new Texture2D(device, 100, 60), new Texture2D(device, 300, 300), new Rectangle(250, 200, 300, 300));
            // x 350 is 250 + (300 - 100) / 2, which centres the hint, and y 440 is 200 + 300 - 60,
            // which puts its bottom on the area's bottom edge.
            Assert.Equal(new Rectangle(350, 440, 100, 60), hint.rectangle);

            var score = new Score(new Texture2D(device, 200, 50), new Texture2D(device, 1600, 900), new Rectangle(40, 10, 800, 450), 450, 800, 40, 10);
            // Every score rectangle is 100×25, half the 200×50 texture, matching the 800/1600
            // ratio of area width to background width; the upper-left one sits 20 pixels in from
            // the area's corner at (40, 10).
            Assert.Equal(new Rectangle(60, 30, 100, 25), score.upperLeftRectangle);
            Assert.Equal(new Rectangle(240, 10, 100, 25), score.upperMiddleRectangle);
            Assert.Equal(new Rectangle(680, 30, 100, 25), score.upperRightRectangle);
            Assert.Equal(new Rectangle(40, 410, 100, 25), score.lowerLeftRectangle);
            Assert.Equal(new Rectangle(700, 410, 100, 25), score.lowerRightRectangle);
            Assert.Equal(new Vector2(682, 422), score.lowScreenRightVector);
            yield break;
        }

        public static IEnumerable<object> AudioValues(GameHarness h)
        {
            var category = h.Get<AudioCategory>("musicCategory");
            var button = h.Get<MenuButton[]>("settingsMenuButtons")[0];
            float volume = 0.9999f;
            button.UpdateAudioValue(ref volume);
            // 0.9999 must show as "99%", so the label truncates the percentage instead of rounding
            // it.
            Assert.Equal("99%", button.volumeString);

            volume = 1.999f;
            var right = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.DPadRight);
            button.UpdateAudioInput(ref volume, category, right);
            // Two D-pad-right steps from 1.999 must leave exactly 2.0 and "200%", so the increase
            // stops at 2.0.
            button.UpdateAudioInput(ref volume, category, right);
            Assert.Equal(2.0f, volume);
            Assert.Equal("200%", button.volumeString);

            volume = 0.001f;
            button.UpdateAudioInput(ref volume, category, new GamePadState(new Vector2(-0.6f, 0), Vector2.Zero, 0, 0, new Buttons[0]));
            // A stick pushed to -0.6 counts as left, and from 0.001 the volume must stop at 0.0
            // without going negative.
            Assert.Equal(0.0f, volume);

            volume = 1.0f;
            // With the stick at -0.5 and both D-pad directions held, the volume must stay at 1.0.
            button.UpdateAudioInput(ref volume, category, new GamePadState(new Vector2(-0.5f, 0), Vector2.Zero, 0, 0, new[] { Buttons.DPadLeft, Buttons.DPadRight }));
            Assert.Equal(1.0f, volume);
            yield break;
        }
    }
}
