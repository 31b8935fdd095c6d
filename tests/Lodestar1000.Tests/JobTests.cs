/*
 * Checks each job of the game end to end. Every fact starts one or more Scripts in child processes
 * through RunGame, then reads the XML files the game saved. xUnit makes a new instance for each
 * fact, so each fact gets its own root, and storage is shared only when a fact reuses that root
 * across several runs. An exit code of 0 means the script reached its end; 3 means the game closed
 * itself first.
 */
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

        /// <summary>
        /// RunGame points XDG_DATA_HOME at root, so the game's StorageContainer lands in the
        /// Container(root) folder read here.
        /// </summary>
        private string Saved(string file)
        {
            return File.ReadAllText(Path.Combine(Container(root), file));
        }

        [Fact]
        public void TitleClaimsPadLoadsStorageAndOpensMenu()
        {
            // Removes the fresh folder so that the first run starts with no storage at all and has
            // to create it.
            Directory.Delete(root);
            Assert.Equal(0, RunGame(nameof(Scripts.TitleToMenu), root));
            Assert.Contains("<string>SecretLettuce</string>", Saved("highscores.lst"));
            Assert.Contains("<IsFreeModeLocked>true</IsFreeModeLocked>", Saved("gamedata.lst"));
            // Uses a second, separate fresh folder, so this run sees nothing that the first one
            // wrote.
            Assert.Equal(0, RunGame(nameof(Scripts.StorageWarningPlaysWithoutSaving), NewStorage()));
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

        [Fact]
        public void PauseMenuResumesHelpsSetsVolumeAndQuits()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.PauseMenu), root));
            // Contains matches only the prefix, so whatever digits follow 0.8 in the saved float
            // do not matter.
            Assert.Contains("<MusicVolumeSetting>0.8", Saved("gamedata.lst"));
        }

        [Fact]
        public void HelpFromMenuAndBack()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.HelpAndBack), root));
        }

        [Fact]
        public void FreePlayLockedShowsBox()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.FreePlayLocked), root));
        }

        [Fact]
        public void FreePlayUnlockedByPlayIsSaved()
        {
            // A 3 means the game closes itself before the script's end, yet the unlock and the
            // score of 16 are already saved.
            Assert.Equal(3, RunGame(nameof(Scripts.FreePlayUnlocked), root));
            Assert.Contains("<IsFreeModeLocked>false</IsFreeModeLocked>", Saved("gamedata.lst"));
            Assert.Contains("<int>16</int>", Saved("highscores.lst"));
        }

        [Fact]
        public void OptionsVolumeIsSavedOnLeaving()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.OptionsVolume), root));
            Assert.Contains("<MusicVolumeSetting>0.5", Saved("gamedata.lst"));
            Assert.Contains("<SoundVolumeSetting>2</SoundVolumeSetting>", Saved("gamedata.lst"));
        }

        [Fact]
        public void ResetRewritesScoresAndCreditsReturn()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.ResetAndCredits), root));
            Assert.Contains("<string>Morgan</string>", Saved("highscores.lst"));
        }

        [Fact]
        public void ExitConfirmedClosesTheGame()
        {
            Assert.Equal(3, RunGame(nameof(Scripts.ExitConfirmed), root));
            Assert.Contains("<PlayerName>" + System.Environment.UserName + "</PlayerName>", Saved("gamedata.lst"));
        }

        [Fact]
        public void BuyStaysInTrial()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.BuyStaysTrial), root));
        }

        [Fact]
        public void SecondStartReadsWhatTheFirstSaved()
        {
            // All three runs share root, so each later start reads the files the earlier ones
            // left.
            Assert.Equal(0, RunGame(nameof(Scripts.RoundWonThenLost), root));
            Assert.Equal(0, RunGame(nameof(Scripts.OptionsVolume), root));
            Assert.Equal(0, RunGame(nameof(Scripts.SecondStart), root));
        }

        [Fact]
        public void FpsCounterCounts()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.FpsCounts), root));
        }
    }
}
