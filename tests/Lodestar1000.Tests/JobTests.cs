using System.IO;
using Xunit;
using static Lodestar1000.Tests.GameHarness;

namespace Lodestar1000.Tests
{
    /// <summary>
    /// One test a job of the game, each run from the title screen in a game of its own.
    /// </summary>
    public class JobTests
    {
        private readonly string root = NewStorage();

        private string Saved(string file)
        {
            return File.ReadAllText(Path.Combine(Container(root), file));
        }

        [Fact]
        public void TitleClaimsPadLoadsStorageAndOpensMenu()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.TitleToMenu), root));
            Assert.Contains("<string>SecretLettuce</string>", Saved("highscores.lst"));
            Assert.Contains("<IsFreeModeLocked>true</IsFreeModeLocked>", Saved("gamedata.lst"));
        }

        [Fact]
        public void MenuHighlightMoves()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.MenuMoves), root));
        }

        [Fact]
        public void RoundWonThenLostSavesScore()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.RoundWonThenLost), root));
            Assert.Contains("<int>1</int>", Saved("highscores.lst"));
            Assert.Contains("<string>" + System.Environment.UserName + "</string>", Saved("highscores.lst"));
        }

        [Fact]
        public void FourthItemLevelsUp()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.LevelUp), root));
        }
    }
}
