/*
 * Tests game rules outside the full harness wherever that works. StorageRules drives GameScore and
 * GameData against a folder per test. SimonButtonRules and AnimationRules build game objects with
 * null parents and texture arrays of nulls, so they need no graphics device. InGameRules hands
 * rules that need the device or audio to Scripts in child processes. The storage tests change the
 * process environment, which every test sees; GameHarness turns off test parallelisation for the
 * assembly, so no two tests run at once.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;
using static Lodestar1000.Tests.GameHarness;

namespace Lodestar1000.Tests
{
    /// <summary>
    /// GameScore and GameData against a storage folder of the test's own.
    /// </summary>
    public class StorageRules
    {
        private readonly string root = NewStorage();
        private readonly StorageDevice device = new StorageDevice();

        public StorageRules()
        {
            // StorageContainer puts containers under the local application data folder, which .NET
            // on Linux takes from XDG_DATA_HOME; xUnit builds a new instance for each fact, so
            // every fact gets its own root.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
        }

        [Fact]
        public void FirstLoadWritesDefaultsAndSaveThenLoadGivesThemBack()
        {
            bool failed = false;
            var data = new GameScore.HighScoreData();
            // Nothing is stored yet, so the load falls back to the five default names checked
            // below.
            data = GameScore.LoadHighScores(ref failed, ref data, "highscores.lst", device);
            Assert.Equal(new[] { "John", "Survivalist", "RootFest", "BadRadish", "SecretLettuce" }, data.PlayerName);
            data.Score[0] = 7;
            data.PlayerName[0] = "A";
            GameScore.SaveHighScores(ref failed, ref data, "highscores.lst", device);
            var again = new GameScore.HighScoreData();
            again = GameScore.LoadHighScores(ref failed, ref again, "highscores.lst", device);
            Assert.Equal(data.PlayerName, again.PlayerName);
            Assert.Equal(data.Score, again.Score);

            var user = new GameData.GameUserData();
            user = GameData.LoadGameUserData(ref failed, ref user, "gamedata.lst", device);
            Assert.Equal("John", user.PlayerName);
            Assert.True(user.IsFreeModeLocked);
            Assert.Equal(1.0f, user.MusicVolumeSetting);
            // Both saves are shorter than the files they replace.
            user.MusicVolumeSetting = 0.0f;
            user.IsFreeModeLocked = false;
            user.PlayerName = "B";
            GameData.SaveGameUserData(ref failed, ref user, "gamedata.lst", device);
            var loaded = new GameData.GameUserData();
            Assert.Equal(user, GameData.LoadGameUserData(ref failed, ref loaded, "gamedata.lst", device));
            // The flag stays false through every call, so none of the loads or saves reported a
            // failure.
            Assert.False(failed);
        }

        [Fact]
        public void InvalidFilesFlagTheErrorAndGiveDefaults()
        {
            Directory.CreateDirectory(Container(root));
            File.WriteAllText(Path.Combine(Container(root), "highscores.lst"), "not xml");
            File.WriteAllText(Path.Combine(Container(root), "gamedata.lst"), "not xml");
            bool failed = false;
            // Made with 2 entries, yet the failed load returns 5 zeroed scores with null names, so
            // the result does not keep the size passed in.
            var data = new GameScore.HighScoreData(2);
            data = GameScore.LoadHighScores(ref failed, ref data, "highscores.lst", device);
            Assert.True(failed);
            Assert.Equal(5, data.Count);
            Assert.Equal(new int[5], data.Score);
            Assert.Null(data.PlayerName[0]);

            failed = false;
            var user = new GameData.GameUserData();
            user = GameData.LoadGameUserData(ref failed, ref user, "gamedata.lst", device);
            Assert.True(failed);
            // These fallback values after an unreadable file differ from the first-load defaults,
            // where the name is John.
            Assert.Equal("Radish", user.PlayerName);
            Assert.True(user.IsFreeModeLocked);
        }

        [Fact]
        public void UnwritableContainerFlagsEachCallAndKeepsTheScores()
        {
            // A file where the container's folder should be: the folder cannot be made.
            File.WriteAllText(Container(root), "");
            bool failed = false;
            var data = new GameScore.HighScoreData(3);
            data.Score[0] = 9;
            // Creating the container folder throws because a file holds its path, yet the scores
            // passed in come back unchanged.
            GameScore.SaveHighScores(ref failed, ref data, "highscores.lst", device);
            Assert.True(failed);
            Assert.Equal(new[] { 9, 0, 0 }, data.Score);

            // The calls only ever set the flag, so it is cleared before a call to show that this
            // call set it.
            failed = false;
            data = GameScore.LoadHighScores(ref failed, ref data, "highscores.lst", device);
            Assert.True(failed);
            // A failed load hands back the data passed by reference instead of defaults, so the 9
            // survives.
            Assert.Equal(9, data.Score[0]);

            failed = false;
            var user = new GameData.GameUserData(0.5f);
            GameData.SaveGameUserData(ref failed, ref user, "gamedata.lst", device);
            Assert.True(failed);
            user = GameData.LoadGameUserData(ref failed, ref user, "gamedata.lst", device);
            Assert.True(failed);
            Assert.Equal(1.0f, user.SoundVolumeSetting);
        }
    }

    public class SimonButtonRules
    {
        private static GamePadState Pad(Vector2 left, Vector2 right, params Buttons[] buttons)
        {
            // Both triggers are zero; only the sticks and the listed buttons are set.
            return new GamePadState(left, right, 0, 0, buttons);
        }

        [Fact]
        public void FaceButtonsAndDPadAnswerOnlyTheirOwnInputOnAnAcceptablePad()
        {
            var y = new SimonButton(null, 0, 0, 0, Buttons.Y, SimonButton.SimonsButtons.ButtonUp, "ButtonHi");
            var pressed = Pad(Vector2.Zero, Vector2.Zero, Buttons.Y);
            // Holding Y with the flag true answers and turns the button White; the same press with
            // the flag false, or a different button held, does not answer.
            Assert.True(y.GetButtonState(true, pressed, pressed));
            Assert.Equal(Color.White, y.color);
            Assert.False(y.GetButtonState(false, pressed, pressed));
            Assert.False(y.GetButtonState(true, Pad(Vector2.Zero, Vector2.Zero, Buttons.A), pressed));

            var left = new SimonButton(null, 0, 0, 11, Buttons.DPadLeft, SimonButton.SimonsDPad.DPadLeft, "DPadLeft");
            var dpad = Pad(Vector2.Zero, Vector2.Zero, Buttons.DPadLeft);
            Assert.True(left.GetDPadState(true, dpad, dpad));
            Assert.False(left.GetDPadState(false, dpad, dpad));
            Assert.False(left.GetDPadState(true, Pad(Vector2.Zero, Vector2.Zero, Buttons.DPadRight), dpad));
        }

        [Fact]
        public void ThumbsticksNeedMoreThanTheDeadZoneOnTheirOwnAxis()
        {
            var up = new SimonButton(null, 0, 0, 4, Buttons.RightThumbstickUp, SimonButton.SimonsThumbsticks.RightStickUp, "RightStickHi");
            var state = new GamePadState();
            // The cut-off is strictly above 0.8: pushing the right stick 0.81 up answers and 0.8
            // does not, and the same push on the left stick is ignored.
            Assert.True(up.GetThumbstickState(true, Vector2.Zero, new Vector2(0, 0.81f), state));
            Assert.False(up.GetThumbstickState(true, Vector2.Zero, new Vector2(0, 0.8f), state));
            Assert.False(up.GetThumbstickState(true, new Vector2(0, 1), Vector2.Zero, state));
            Assert.False(up.GetThumbstickState(false, Vector2.Zero, new Vector2(0, 1), state));

            var leftLeft = new SimonButton(null, 0, 0, 15, Buttons.LeftThumbstickLeft, SimonButton.SimonsThumbsticks.LeftStickLeft, "LeftStickLeft");
            // A full left push with 0.5 up still counts, but with 0.9 up it does not, so the
            // off-axis part has to stay small.
            Assert.True(leftLeft.GetThumbstickState(true, new Vector2(-0.9f, 0.5f), Vector2.Zero, state));
            Assert.False(leftLeft.GetThumbstickState(true, new Vector2(-0.9f, 0.9f), Vector2.Zero, state));
        }
    }

    public class AnimationRules
    {
        private static SimonObject Part(int textureIndex = 0)
        {
            // Ten by ten at origin (100, 50) with no parent; the textures are all null, so only
            // indices and positions are tested.
            return new SimonObject(null, 10, 10, 100, 50, 0, new Texture2D[13]) { textureIndex = textureIndex };
        }

        [Fact]
        public void PulsesTurnAtTheirEnds()
        {
            var part = Part();
            part.alpha = 255;
            // The asserts fit steps of 5: 40 calls take 255 down to 55, and the next call rises to
            // 60, so the pulse turns at 55.
            for (int i = 0; i < 40; i++) part.Pulse();
            Assert.Equal(55, part.alpha);
            part.Pulse();
            Assert.Equal(60, part.alpha);

            var fast = Part();
            fast.alpha = 255;
            // The fast pulse moves 17 a call: 15 calls take 255 to 0, and the next call goes back
            // up to 17.
            for (int i = 0; i < 15; i++) fast.PulseFast();
            Assert.Equal(0, fast.alpha);
            fast.PulseFast();
            Assert.Equal(17, fast.alpha);
        }

        [Fact]
        public void FlipbooksStepEveryFewUpdatesAndStopOrWrap()
        {
            var panel = Part();
            // 70 calls are more than enough to pass all 12 frames, and the index rests on 11, so
            // this flipbook stops at its last frame.
            for (int i = 0; i < 12 * 5 + 10; i++) panel.FlipFramesSlowForward(new Texture2D[12]);
            Assert.Equal(11, panel.textureIndex);

            var mouth = Part(6);
            // Starting on the last of 7 frames, three calls end on 1, so this flipbook wraps round
            // to the start.
            for (int i = 0; i < 3; i++) mouth.FlipFramesSlow(new Texture2D[7]);
            Assert.Equal(1, mouth.textureIndex);

            var arm = Part(2);
            int start = 2;
            // The counts fit one step per three calls: 30 calls move 2 to 12, the last of 13
            // frames; four more calls step back to 11, turning instead of wrapping.
            for (int i = 0; i < 3 * 10; i++) arm.LevelWave(ref start, new Texture2D[13]);
            Assert.Equal(12, start);
            for (int i = 0; i < 3 + 1; i++) arm.LevelWave(ref start, new Texture2D[13]);
            Assert.Equal(11, start);
        }

        [Fact]
        public void PartsMoveTogetherAndGoOffscreenFromTheirOrigin()
        {
            var body = Part();
            var eye = new SimonObject(body, 5, 5, 120, 60, 0, new Texture2D[1]);
            // Both parts shift by the same whole 4 pixels, 100 to 96 and 120 to 116, so the eye
            // keeps its 20-pixel offset from the body.
            body.EnterFromLeft(4.6f, body, eye);
            Assert.Equal(96, body.rectangle.X);
            Assert.Equal(116, eye.rectangle.X);
            body.LeaveScreen(8, body, eye);
            Assert.Equal(124, eye.rectangle.X);
            body.SetToOffscreen(1280, body, eye);
            Assert.Equal(100 + 960, body.rectangle.X);
            body.ReturnToOrigin(body, eye);
            Assert.Equal(new Rectangle(120, 60, 5, 5), eye.rectangle);
        }

        [Fact]
        public void LevelUpDriftsForAHundredUpdatesThenResets()
        {
            var levelUp = new LevelUp(null, new Rectangle(10, 300, 50, 20));
            bool blipping = true, begin = true;
            // 99 calls lift the rectangle one pixel each, 300 to 201, with both flags still set;
            // the hundredth call clears both flags and puts Y back at 300.
            for (int i = 0; i < 99; i++) levelUp.BlipUpwardsFade(ref blipping, ref begin);
            Assert.Equal(201, levelUp.rectangle.Y);
            Assert.True(blipping && begin);
            levelUp.BlipUpwardsFade(ref blipping, ref begin);
            Assert.False(blipping || begin);
            Assert.Equal(300, levelUp.rectangle.Y);
        }

        [Fact]
        public void LogicalGamerRebindsOnlyItsOwnSlot()
        {
            // The mapping is static and outlives this test, so the slot is set back to Two before
            // the end.
            LogicalGamer.SetPlayerIndex(LogicalGamerIndex.Two, PlayerIndex.Four);
            Assert.Equal(PlayerIndex.Four, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.Two));
            Assert.Equal(PlayerIndex.Three, LogicalGamer.GetPlayerIndex(LogicalGamerIndex.Three));
            LogicalGamer.SetPlayerIndex(LogicalGamerIndex.Two, PlayerIndex.Two);
            // The cast value 4 lies past the last slot and throws IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => LogicalGamer.GetPlayerIndex((LogicalGamerIndex)4));
        }
    }

    /// <summary>
    /// Rules that need the game's graphics device or audio engine run in a game of their own.
    /// </summary>
    public class InGameRules
    {
        [Fact]
        public void LayoutOfScoreDialogBoxHintAndMenuButton()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.Layouts), NewStorage()));
        }

        [Fact]
        public void VolumeInputIsClampedAndShownTruncated()
        {
            Assert.Equal(0, RunGame(nameof(Scripts.AudioValues), NewStorage()));
        }
    }
}
