/*
 * Saves high scores and settings to a storage device and drives the menus and Simon-style play
 * from up to four gamepads. The menu methods move a shared index, highlight the focused button and
 * set or clear its selected flag. The player-input methods check each button press against
 * simonsList and then move the game to the wait, level-up or lost state. Gamepad input is read
 * from myGamePadStates, where row 0 is this frame's state and row 1 the previous frame's, so a
 * state change between the rows marks a new press or a release. A lost round calls SaveHighScore
 * before reading IOOperationException, and that flag decides whether a storage warning state comes
 * first.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Lodestar1000
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Storage methods

        /// <summary>
        /// Callback for the asynchronous storage device selector. It stores the chosen device,
        /// which may be null; with a null or disconnected device, SaveHighScore keeps only an
        /// in-memory best and SaveUserData writes nothing.
        /// </summary>
        void GetDevice(IAsyncResult result)
        {
            //Indicates a user has closed the storage device dialog.
            device = Guide.EndShowStorageDeviceSelector(result);
        }

        void SaveHighScore() // highscore save
        {
            // Read again on each call so a profile that signs in or out between rounds is seen; a
            // null gamer sends the score to the in-memory branch.
            gamer = SignedInGamer.SignedInGamers[controllingPlayer];

            if (device != null && device.IsConnected && gamer != null)
            {
                // IOOperation stays true for the whole load and save and is cleared after the
                // if-block. The helpers take IOOperationException by ref so they can report a
                // failure, which callers read after this method returns.
                IOOperation = true;
                // The stored table is loaded again before the merge, so the new score is ranked
                // against what is on the device rather than a possibly stale copy in data.
                data = GameScore.LoadHighScores(ref IOOperationException, ref data, HighScoresFilename, device);
                // Stays -1 when the score beats no entry, and then nothing is written.
                int scoreToSave = -1;

                // compare the high score to all of the scores in list to see if it fits in the top ten
                for (int i = 0; i < data.Count; i++)
                {
                    // The stored score is Count - 1; a round with the same score as an entry is
                    // placed below it.
                    if (simonsList.Count - 1 > data.Score[i])
                    {
                        // Uses the first (highest) entry that the score beats. For example, with
                        // stored scores 10, 8, 5 and simonsList.Count of 9, the score is 8; it
                        // does not beat 10 or 8 but does beat 5, so the slot is 2.
                        scoreToSave = i;
                        // Stops at the first slot beaten so lower entries further down cannot
                        // replace it.
                        break;
                    }
                }

                // if it is, add it to the list and only keep  scores
                if (scoreToSave > -1)
                {
                    // Shifts the entries from the bottom up to make room at scoreToSave. The last
                    // entry is overwritten and drops off the table, so the table keeps its length.
                    for (int j = data.Count - 1; j > scoreToSave; j--)
                    {
                        data.PlayerName[j] = data.PlayerName[j - 1];
                        data.Score[j] = data.Score[j - 1];
                    }
                    // The new entry is named after the signed-in profile's gamertag.
                    data.PlayerName[scoreToSave] = gamer.Gamertag;
                    data.Score[scoreToSave] = simonsList.Count - 1;

                    // Entry 0 holds the best score after the insert, so highestScore follows the
                    // stored table.
                    highestScore = data.Score[0];

                    // Writes only when the table changed; a score that made no slot causes no
                    // write.
                    GameScore.SaveHighScores(ref IOOperationException, ref data, HighScoresFilename, device);
                }

                // Cleared only on the storage path; the else branch never sets the flag.
                IOOperation = false;
            }
            else
            {
                // Without a connected device and a signed-in gamer, the round's score is kept in
                // memory and raises highestScore only when it is larger.
                localHighestScore = simonsList.Count - 1;
                if (localHighestScore > highestScore)
                {
                    highestScore = localHighestScore;
                }
            }            
        }

        
        /// <summary>
        /// Loads the stored settings record, overwrites the music volume, sound volume, free-mode
        /// lock and player name on it, then saves it. Without a connected device and a signed-in
        /// gamer it does nothing.
        /// </summary>
        void SaveUserData()// settings data save
        {
            gamer = SignedInGamer.SignedInGamers[controllingPlayer];

            if (device != null && device.IsConnected && gamer != null)
            {
                try
                {
                    // Set inside the try so the finally block always clears it, even when a
                    // GamerPrivilegeException ends the save early.
                    IOOperation = true;
                    userData = GameData.LoadGameUserData(ref IOOperationException, ref userData, GameDataFilename, device);
                    userData.MusicVolumeSetting = musicVolume;
                    userData.SoundVolumeSetting = soundVolume;
                    userData.IsFreeModeLocked = isFreeModeLocked;
                    userData.PlayerName = gamer.Gamertag;

                    // Save the data.
                    if (device.IsConnected)
                    {
                        // IsConnected is tested again because the device can be removed after the
                        // load and before this write.
                        GameData.SaveGameUserData(ref IOOperationException, ref userData, GameDataFilename, device);
                    }
                }
                catch (GamerPrivilegeException)
                {
                    if (Guide.IsVisible == false && gamer == null)
                    {
                        // Opens the sign-in guide with one pane and without requiring online
                        // profiles, and only when the guide is not already on screen.
                        Guide.ShowSignIn(1, false);
                    }
                }
                finally
                {
                    // refresh member variables
                    gamer = SignedInGamer.SignedInGamers[controllingPlayer]; // refresh gamer
                    // Runs after both success and failure, so IOOperation never stays true after
                    // this method.
                    IOOperation = false;
                }
            }
        }

        #endregion

        #region MenuManipulation methods

        /// <summary>
        /// Used by menus that have a music and a sound slider. Each frame it pushes the current
        /// volumes into the two slider buttons. For each of the four pads it lets the focused
        /// slider change its volume and audio category, gives the focused button its selected
        /// texture and font colour, and turns buttonSelected on with a new A press and off with a
        /// new B press. Every other button gets its normal look.
        /// </summary>
        void ButtonHighlightSelect(MenuButton[] menuArray, int musicIndex, int soundIndex)
        {        
            menuArray[musicIndex].UpdateAudioValue(ref musicVolume);
            menuArray[soundIndex].UpdateAudioValue(ref soundVolume);
                
            // h runs 0 to 3 and is cast to PlayerIndex inside IsAcceptablePad, so any of the four
            // controllers can drive the menu.
            for (int h = 0; h < 4; h++)
            {
                // Only the slider that has focus takes stick or pad input, so moving between
                // buttons never changes a volume.
                if (myCurrentIndex == musicIndex)
                    menuArray[musicIndex].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, h]);

                if (myCurrentIndex == soundIndex)
                    menuArray[soundIndex].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, h]);

                for (int i = 0; i < menuArray.Length; i++)
                {
                    if (myCurrentIndex == i)
                    {
                        menuArray[i].texture = menuArray[i].selectedTexture;
                        menuArray[i].gameFontColor = menuArray[i].selectedGameFontColor;

                        // Pressed in row 0 and released in row 1 is the first frame of a press.
                        // Holding A therefore sets the flag once instead of on every frame.
                        if (IsAcceptablePad(h) && myGamePadStates[0, h].Buttons.A == ButtonState.Pressed)
                        {
                            if (myGamePadStates[1, h].Buttons.A == ButtonState.Released)
                            {
                                if (menuArray[i].buttonSelected == false)
                                    menuArray[i].buttonSelected = true;
                            }
                        }

                        // B works the same way, on the first frame of a press, and clears the
                        // selection.
                        if (IsAcceptablePad(h) && myGamePadStates[0, h].Buttons.B == ButtonState.Pressed)
                        {
                            if (myGamePadStates[1, h].Buttons.B == ButtonState.Released)
                            {
                                if (menuArray[i].buttonSelected == true)
                                    menuArray[i].buttonSelected = false;
                            }
                        }
                    }
                    else
                    {
                        // Buttons without focus are reset on every pass, so only one button looks
                        // highlighted at a time.
                        menuArray[i].texture = menuArray[i].normalTexture;
                        menuArray[i].gameFontColor = menuArray[i].normalGameFontColor;
                    }
                }
            }
        }

        /// <summary>
        /// Same highlight and A/B selection logic as the slider overload, but without volume
        /// handling or font colours. subMenuIndex is only read here.
        /// </summary>
        void ButtonHighlightSelect(MenuButton[] menuArray, ref int subMenuIndex)
        {
            for (int h = 0; h < 4; h++)
            {
                for (int i = 0; i < menuArray.Length; i++)
                {
                    if (subMenuIndex == i)
                    {
                        menuArray[i].texture = menuArray[i].selectedTexture;

                        if (IsAcceptablePad(h) && myGamePadStates[0, h].Buttons.A == ButtonState.Pressed)
                        {
                            if (myGamePadStates[1, h].Buttons.A == ButtonState.Released)
                            {
                                if (menuArray[i].buttonSelected == false)
                                    menuArray[i].buttonSelected = true;                    
                            }
                        }

                        if (IsAcceptablePad(h) && myGamePadStates[0, h].Buttons.B == ButtonState.Pressed)
                        {
                            if (myGamePadStates[1, h].Buttons.B == ButtonState.Released)
                            {
                                if (menuArray[i].buttonSelected == true)
                                    menuArray[i].buttonSelected = false;
                            }
                        }
                    }
                    else
                    {
                        menuArray[i].texture = menuArray[i].normalTexture;
                    }
                }
            }
        }

        /// <summary>
        /// Moves indexSelector by one step for each new down or up push on the left stick or the
        /// d-pad, clamped to 0..maxMenuValue. A cue plays on each step that happens. Each of the
        /// four pads and each input is tested in turn within one call, so two inputs that start on
        /// the same frame can move the index two steps. At the top (0), an up push does nothing; at
        /// maxMenuValue, a down push does nothing.
        /// </summary>
        void MenuSelection(int maxMenuValue, ref int indexSelector)
        {            
            for (int i = 0; i < 4; i++)
            {
                if (IsAcceptablePad(i) && myGamePadStates[0, i].IsButtonDown(Buttons.LeftThumbstickDown) && myGamePadStates[1, i].IsButtonUp(Buttons.LeftThumbstickDown) && indexSelector < maxMenuValue)
                {
                    indexSelector++;
                    controllerSounds.PlayCue("menu_switch");
                }

                if (IsAcceptablePad(i) && myGamePadStates[0, i].IsButtonDown(Buttons.LeftThumbstickUp) && myGamePadStates[1, i].IsButtonUp(Buttons.LeftThumbstickUp) && indexSelector > 0)
                {
                    indexSelector--;
                    controllerSounds.PlayCue("menu_switch");
                }

                if (IsAcceptablePad(i) && myGamePadStates[0, i].IsButtonDown(Buttons.DPadDown) && myGamePadStates[1, i].IsButtonUp(Buttons.DPadDown) && indexSelector < maxMenuValue)
                {
                    indexSelector++;
                    controllerSounds.PlayCue("menu_switch");
                }
                if (IsAcceptablePad(i) && myGamePadStates[0, i].IsButtonDown(Buttons.DPadUp) && myGamePadStates[1, i].IsButtonUp(Buttons.DPadUp) && indexSelector > 0)
                {
                    indexSelector--;
                    controllerSounds.PlayCue("menu_switch");
                }
            }
        }

        /// <summary>
        /// Runs the exit confirmation menu. Entry 0 closes it and restores myCurrentIndex to
        /// exitIndex, the focus of the screen behind it. Entry 1 saves the settings, puts the whole
        /// game back to its starting state and returns to the menu screen.
        /// </summary>
        void ExitSelection(int exitIndex)
        {
            // menu selection
            MenuSelection(exitMenuButtons.Length - 1, ref myCurrentIndex);

            // menu highlight
            ButtonHighlightSelect(exitMenuButtons, ref myCurrentIndex);

            for (int i = 0; i < 4; i++)
            {                
                if (IsAcceptablePad(i) && myCurrentIndex == 0)
                {
                    if (myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
                        if (myGamePadStates[1, i].Buttons.A == ButtonState.Released)
                        {
                            exitMenuIsUp = false;
                            // Gives focus back to the screen behind the exit menu.
                            myCurrentIndex = exitIndex;
                        }
                }

                if (IsAcceptablePad(i) && myCurrentIndex == 1)
                {
                    if (myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
                    {
                        // Settings are saved before the reset. This call also sets
                        // IOOperationException, which picks the next state at the end of this
                        // branch.
                        SaveUserData();
                        exitMenuIsUp = false;
                        myCurrentIndex = exitIndex;
                        resetSelector = 0;

                        // reset all the relevant indicies
                        myCurrentIndex = 0;
                        mainGameIndex = 0;
                        // Sets the audio global variable named by the current track entry to 0
                        // before trackIndex goes back to the first track.
                        audio.SetGlobalVariable(inGameTracks[trackIndex], 0.0f);
                        trackIndex = 0;
                        changeCounter = 0;
                        buttonCounter = 0;
                        playercounter = 0;
                        // Puts the speed-up threshold back to its first step, to match the
                        // buttons' return to slowSpeed below.
                        maxSimonListIndexForSpeedChange = speedChangeIndex;

                        foreach (SimonButton button in simonArray)
                        {
                            button.buttonSpeed = button.slowSpeed;
                        }

                        sectionCounter = 0;
                        lostCounter = 0;
                        myCurrentIndex = 0;
                        controllerSectionFlag = ControllerSection.One_Button;
                        // A new random source and an empty sequence make the next game start from
                        // a fresh pattern.
                        randomNumber = new Random();
                        simonsList = new List<int>();
                        currentBackgroundSound.Pause();
                        robotLeftEye.color = Color.White;
                        robotRightEye.color = Color.White;
                        robotMouth.color = Color.White;
                        controllerPanel.color = Color.White;

                        // for the controller panel
                        controllerPanel.textureIndex = 0;
                        // Panel index and texture are set together so the panel's animation state
                        // and its drawn frame agree.
                        controllerPanel.texture = robotControllerTexture[0];

                        // for the robot arms
                        robotLeftArm.textureIndex = robotArmTexture.Length - 1;
                        robotRightArm.textureIndex = robotArmTexture.Length - 1;
                        robotLeftArm.texture = robotArmTexture[12];
                        robotRightArm.texture = robotArmTexture[12];

                        // reset the robot mouth
                        robotMouth.texture = robotMouthTexture[0];

                        // reset the in game characters
                        _robotMouth.texture = robotMouthTexture[0];

                        // reset robot unblink animation place holder
                        _robotLeg.textureIndex = 0;
                        _robotLeg.frameCounter = 0;

                        // offset them so they're offscreen
                        _robotBody.SetToOffscreen(graphics.PreferredBackBufferWidth, _robotBody, _robotLeftEye, _robotRightEye, _robotLeg, _controllerPanel, _robotMouth, _robotRightArm, _robotLeftArm);

                        // Clears the left arm's wave state so the next game's wave animation
                        // starts from the beginning.
                        _robotLeftArm.isWaved = false;
                        _robotLeftArm.wavesCount = 0;
                        _robotLeftArm.waveCompleted = false;
                        _robotLeftArm.stop = false;
                        _robotLeftArm.frameCounter = 0;

                        // reset menu start shape
                        myMenuStartIndex = 12;

                        // reset pause flags
                        waitForPause = true;
                        // With waitForPause set and paused cleared, the next game starts unpaused.
                        paused = false;

                        // reset the game background to the first
                        gameBackgroundIndex = 0;

                        // A failed settings save shows the storage warning for the menu instead of
                        // going straight to the menu screen.
                        if (IOOperationException)
                            state = GameState.NoStorageWarningInMenuIOOperation;
                        else
                            state = GameState.MenuScreen;
                    }
                }
            }
        }

        #endregion  

        #region Player Buttons input methods

        /// <summary>
        /// Handles gamepad button i during play. While held on any acceptable pad, button i is lit
        /// and the mouth animates; on release the mouth goes back to frame 0. A new press records
        /// the pick, plays its sound and advances the level counters. The release then checks the
        /// pick against simonsList[playercounter] to move forward, level up or lose.
        /// </summary>
        void CheckPlayerButtons(int i)
        {
            for (int h = 0; h < 4; h++)
            {
                if (IsAcceptablePad(h) && myGamePadStates[0, h].IsButtonDown(simonArray[i].button))
                {
                    simonArray[i].color = Color.White;
                    robotMouth.FlipFramesFast(robotMouthTexture);
                }

                // Released in row 0 but down in row 1 is the first frame after a release, so the
                // mouth resets once per release.
                if (IsAcceptablePad(h) && myGamePadStates[0, h].IsButtonUp(simonArray[i].button) && myGamePadStates[1, h].IsButtonDown(simonArray[i].button))
                {
                    robotMouth.frameCounter = 0;
                    robotMouth.textureIndex = 0;
                    robotMouth.texture = robotMouthTexture[0];
                }

                // buttonBuffer limits the count to one press until a release is judged. Each
                // branch below that judges a release resets it to 0, so a second button pressed
                // while the first is still held is not counted.
                if (IsAcceptablePad(h) && myGamePadStates[0, h].IsButtonDown(simonArray[i].button) && myGamePadStates[1, h].IsButtonUp(simonArray[i].button) && buttonBuffer < 1)
                {
                    buttonBuffer++;

                    // Sets isPressed on button i when any button in the array is not pressed; the
                    // release check below needs this flag to judge the pick.
                    foreach (SimonButton button in simonArray)
                    {
                        if (button.isPressed == false)
                        {
                            simonArray[i].isPressed = true;
                        }
                    }

                    // Presses past the sequence length are not counted and do not change
                    // playerPick.
                    if (buttonCounter < simonsList.Count)
                    {
                        playerPick = simonArray[i].number;
                        controllerSounds.PlayCue(simonArray[i].sound);

                        buttonCounter++;
                        hintArrowActivated = false;
                        hintArrow.alpha = 255;
                    }
                    
                    // Free mode unlocks once buttonCounter reaches maxListIndexForUnlockMode while
                    // still locked; the flag is written to storage later by SaveUserData.
                    if (isFreeModeLocked && buttonCounter == maxListIndexForUnlockMode)
                    {
                        isFreeModeLocked = false;
                    }

                    // Reaching the threshold starts a level-up. Speeds are divided only while the
                    // first button's speed is above 5. For example, a speed of 20 with a divisor
                    // of 2 becomes 10, then 5, and then stays at 5. The threshold rises by
                    // speedChangeIndex and buttonCounter restarts at 0, so each level needs more
                    // presses than the one before.
                    if (buttonCounter == maxSimonListIndexForSpeedChange)
                    {
                        if (simonArray[0].buttonSpeed > 5)
                        {
                            foreach (SimonButton button in simonArray)
                            {
                                button.buttonSpeed /= speedDivisor;
                            }
                        }
                        maxSimonListIndexForSpeedChange += speedChangeIndex;
                        buttonCounter = 0;

                        blipping = true;
                        beginLevelUp = true;
                    }

                }

                // The pick is judged on the release of a button this method marked as pressed, so
                // a release whose press was never counted is ignored.
                if (IsAcceptablePad(h) && myGamePadStates[0, h].IsButtonUp(simonArray[i].button) && myGamePadStates[1, h].IsButtonDown(simonArray[i].button) && simonArray[i].isPressed)
                {
                    simonArray[i].isPressed = false;

                    // playercounter is the position in the sequence that the player must match
                    // next.
                    if (playercounter < simonsList.Count && playerPick == simonsList[playercounter])
                    {
                        playercounter++;
                        buttonBuffer = 0;
                        movesString = playercounter.ToString();

                        // The round is complete only when the whole sequence is matched and no
                        // level-up is pending; a pending level-up goes to the transition instead.
                        if (blipping == false && beginLevelUp == false && playercounter == simonsList.Count)
                        {
                            movesString = playercounter.ToString();

                            gamer = SignedInGamer.SignedInGamers[controllingPlayer];

                            // highestScore is taken from the loaded table only when storage and a
                            // gamer are present; otherwise the in-memory value kept by
                            // SaveHighScore stands.
                            if (device != null && device.IsConnected && gamer != null)
                            {
                                highestScore = data.Score[0];
                            }
                            buttonBuffer = 0;
                            state = GameState.LodestarWait;
                        }
                        else if (blipping == true || beginLevelUp == true)
                        {
                            buttonBuffer = 0;
                            controllerSounds.PlayCue("vo_levelup");
                            state = GameState.LevelUpTransition;
                        }
                    }
                    else if (playerPick != simonsList[playercounter])
                    {
                        // A wrong pick ends the game. The score is saved first because the save
                        // can set IOOperationException, which the branch below reads.
                        SaveHighScore();
                        buttonBuffer = 0;
                        playercounter = 0;
                        currentBackgroundSound.Pause();
                        blipping = false;
                        // Level-up flags are cleared so the next game does not start inside a
                        // transition.
                        beginLevelUp = false;

                        if (IOOperationException)
                        {
                            // save previous state to keep track of what to do
                            previousState = GameState.GameLost;
                            // The warning screen is shown first, and previousState tells it to
                            // continue to the lost state.
                            state = GameState.NoStorageWarningInGameLostIOOperation;
                        }
                        else
                            state = GameState.GameLost;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as CheckPlayerButtons, but the press state comes from button i's myPickedFlag
        /// instead of raw gamepad buttons. Row 0 is this frame and row 1 the previous frame, one
        /// column per pad, and the same edge tests are used.
        /// </summary>
        void CheckPlayerButtonsNew(int i)
        {
            for (int h = 0; h < 4; h++)
            {
                if (IsAcceptablePad(h) && simonArray[i].myPickedFlag[0, h])
                {
                    simonArray[i].color = Color.White;
                    robotMouth.FlipFramesFast(robotMouthTexture);
                }

                if (IsAcceptablePad(h) && simonArray[i].myPickedFlag[0, h] == false && simonArray[i].myPickedFlag[1, h])
                {
                    robotMouth.frameCounter = 0;
                    robotMouth.textureIndex = 0;
                    robotMouth.texture = robotMouthTexture[0];
                }

                // New press on this pad's flag; buttonBuffer again limits the count to one press
                // until its release is judged.
                if (IsAcceptablePad(h) && simonArray[i].myPickedFlag[0, h] && simonArray[i].myPickedFlag[1, h] == false && buttonBuffer < 1)
                {
                    buttonBuffer++;

                    foreach (SimonButton button in simonArray)
                    {
                        if (button.isPressed == false)
                        {
                            simonArray[i].isPressed = true;
                        }
                    }

                    if (buttonCounter < simonsList.Count)
                    {
                        playerPick = simonArray[i].number;
                        controllerSounds.PlayCue(simonArray[i].sound);

                        buttonCounter++;
                        hintArrowActivated = false;
                        hintArrow.alpha = 255;
                    }
                    
                    if (isFreeModeLocked && buttonCounter == maxListIndexForUnlockMode)
                    {
                        isFreeModeLocked = false;
                    }

                    // Same level-up rule as the gamepad version: speeds are divided while above 5,
                    // the threshold rises by speedChangeIndex and the counter restarts.
                    if (buttonCounter == maxSimonListIndexForSpeedChange)
                    {
                        if (simonArray[0].buttonSpeed > 5)
                        {
                            foreach (SimonButton button in simonArray)
                            {
                                button.buttonSpeed /= speedDivisor;
                            }
                        }
                        maxSimonListIndexForSpeedChange += speedChangeIndex;
                        buttonCounter = 0;

                        blipping = true;
                        beginLevelUp = true;
                    }

                }

                // Release edge on the flag for a button marked as pressed; this is where the pick
                // is compared with the sequence.
                if (IsAcceptablePad(h) && simonArray[i].myPickedFlag[0, h] == false && simonArray[i].myPickedFlag[1, h] && simonArray[i].isPressed)
                {
                    simonArray[i].isPressed = false;

                    if (playercounter < simonsList.Count && playerPick == simonsList[playercounter])
                    {
                        playercounter++;
                        buttonBuffer = 0;
                        movesString = playercounter.ToString();

                        if (blipping == false && beginLevelUp == false && playercounter == simonsList.Count)
                        {
                            movesString = playercounter.ToString();

                            gamer = SignedInGamer.SignedInGamers[controllingPlayer];

                            if (device != null && device.IsConnected && gamer != null)
                            {
                                highestScore = data.Score[0];
                            }
                            buttonBuffer = 0;
                            state = GameState.LodestarWait;
                        }
                        else if (blipping == true || beginLevelUp == true)
                        {
                            buttonBuffer = 0;
                            controllerSounds.PlayCue("vo_levelup");
                            state = GameState.LevelUpTransition;
                        }
                    }
                    else if (playerPick != simonsList[playercounter])
                    {
                        // The save runs before IOOperationException is read so a failed write can
                        // send the game to the warning screen.
                        SaveHighScore();
                        buttonBuffer = 0;
                        playercounter = 0;
                        currentBackgroundSound.Pause();

                        blipping = false;
                        beginLevelUp = false;

                        if (IOOperationException)
                        {
                            // save previous state to keep track of what to do
                            previousState = GameState.GameLost;
                            state = GameState.NoStorageWarningInGameLostIOOperation;
                        }
                        else
                            state = GameState.GameLost;
                    }
                }
            }
        }

        /// <summary>
        /// Handles d-pad entry through a single pickedFlag/previousPickedFlag pair instead of
        /// per-pad rows. The pick is judged on the first frame of the press, not on release, and
        /// there is no buttonBuffer. buttonCounter here is not limited by the sequence length.
        /// </summary>
        void CheckPlayerDPad(int i)
        {
            if (simonArray[i].pickedFlag && simonArray[i].previousPickedFlag == false)
            {
                controllerSounds.PlayCue(simonArray[i].sound);
                playerPick = simonArray[i].number;
                robotMouth.FlipFramesFast(robotMouthTexture);
                buttonCounter++;
                
                if (isFreeModeLocked && buttonCounter == maxListIndexForUnlockMode)
                {
                    isFreeModeLocked = false;
                }

                if (buttonCounter == maxSimonListIndexForSpeedChange)
                {
                    if (simonArray[0].buttonSpeed > 5)
                    {
                        foreach (SimonButton button in simonArray)
                        {
                            button.buttonSpeed /= speedDivisor;
                        }
                    }
                    maxSimonListIndexForSpeedChange += speedChangeIndex;
                    buttonCounter = 0;

                    blipping = true;
                    beginLevelUp = true;
                }

                // A correct pick resets the mouth at once, since this path has no release step to
                // do it.
                if (playercounter < simonsList.Count && playerPick == simonsList[playercounter])
                {
                    robotMouth.frameCounter = 0;
                    robotMouth.textureIndex = 0;
                    robotMouth.texture = robotMouthTexture[0];

                    playercounter++;
                    movesString = playercounter.ToString();
                }
                else if (playerPick != simonsList[playercounter])
                {                    
                    // Saves the score before the IOOperationException test below, as in the other
                    // input paths.
                    SaveHighScore();
                    playercounter = 0;
                    currentBackgroundSound.Pause();

                    blipping = false;
                    beginLevelUp = false;

                    if (IOOperationException)
                    {
                        // save previous state to keep track of what to do
                        previousState = GameState.GameLost;
                        state = GameState.NoStorageWarningInGameLostIOOperation;
                    }
                    else
                        state = GameState.GameLost;
                }

                // After a mismatch, playercounter is 0 and both level-up flags are false. For a
                // non-empty sequence neither branch below fires, so the lost or warning state set
                // above stays.
                if (blipping == false && beginLevelUp == false && playercounter == simonsList.Count)
                {
                    movesString = playercounter.ToString();

                    gamer = SignedInGamer.SignedInGamers[controllingPlayer];

                    if (device != null && device.IsConnected && gamer != null)
                    {
                        highestScore = data.Score[0];
                    }

                    state = GameState.LodestarWait;
                }
                else if (blipping == true || beginLevelUp == true)
                {
                    controllerSounds.PlayCue("vo_levelup");
                    state = GameState.LevelUpTransition;
                }

            }
        }

        /// <summary>
        /// Thumbstick version of CheckPlayerButtonsNew, reading button i's myPickedFlag per pad
        /// with the same press and release edges. It does not test IsAcceptablePad and does not
        /// reset the hint arrow.
        /// </summary>
        void CheckPlayerThumbSticksNew(int i)
        {
            for (int h = 0; h < 4; h++)
            {
                if (simonArray[i].myPickedFlag[0, h])
                {
                    simonArray[i].color = Color.White;
                    robotMouth.FlipFramesFast(robotMouthTexture);
                }

                if (simonArray[i].myPickedFlag[0, h] == false && simonArray[i].myPickedFlag[1, h])
                {
                    robotMouth.frameCounter = 0;
                    robotMouth.textureIndex = 0;
                    robotMouth.texture = robotMouthTexture[0];
                }

                // New stick press on pad h, counted once per release through buttonBuffer.
                if (simonArray[i].myPickedFlag[0, h] && simonArray[i].myPickedFlag[1, h] == false && buttonBuffer < 1)
                {
                    buttonBuffer++;

                    foreach (SimonButton button in simonArray)
                    {
                        if (button.isPressed == false)
                        {
                            simonArray[i].isPressed = true;
                        }
                    }

                    if (buttonCounter < simonsList.Count)
                    {
                        playerPick = simonArray[i].number;
                        controllerSounds.PlayCue(simonArray[i].sound);

                        buttonCounter++;
                    }
                    
                    if (isFreeModeLocked && buttonCounter == maxListIndexForUnlockMode)
                    {
                        isFreeModeLocked = false;
                    }

                    if (buttonCounter == maxSimonListIndexForSpeedChange)
                    {
                        if (simonArray[0].buttonSpeed > 5)
                        {
                            foreach (SimonButton button in simonArray)
                            {
                                button.buttonSpeed /= speedDivisor;
                            }
                        }
                        maxSimonListIndexForSpeedChange += speedChangeIndex;
                        buttonCounter = 0;

                        blipping = true;
                        beginLevelUp = true;
                    }

                }

                // Judged on release, like the button paths; a correct pick on the last sequence
                // entry ends the round unless a level-up is pending.
                if (simonArray[i].myPickedFlag[0, h] == false && simonArray[i].myPickedFlag[1, h] && simonArray[i].isPressed)
                {
                    simonArray[i].isPressed = false;

                    if (playercounter < simonsList.Count && playerPick == simonsList[playercounter])
                    {
                        playercounter++;
                        buttonBuffer = 0;
                        movesString = playercounter.ToString();

                        if (blipping == false && beginLevelUp == false && playercounter == simonsList.Count)
                        {
                            movesString = playercounter.ToString();

                            gamer = SignedInGamer.SignedInGamers[controllingPlayer];

                            if (device != null && device.IsConnected && gamer != null)
                            {
                                highestScore = data.Score[0];
                            }
                            buttonBuffer = 0;
                            state = GameState.LodestarWait;
                        }
                        else if (blipping == true || beginLevelUp == true)
                        {
                            buttonBuffer = 0;
                            controllerSounds.PlayCue("vo_levelup");
                            state = GameState.LevelUpTransition;
                        }
                    }
                    else if (playerPick != simonsList[playercounter])
                    {
                        // A wrong pick saves the score, resets the match position and pauses the
                        // background sound before the state is chosen.
                        SaveHighScore();
                        buttonBuffer = 0;
                        playercounter = 0;
                        currentBackgroundSound.Pause();

                        blipping = false;
                        beginLevelUp = false;

                        if (IOOperationException)
                        {
                            // save previous state to keep track of what to do
                            previousState = GameState.GameLost;
                            state = GameState.NoStorageWarningInGameLostIOOperation;
                        }
                        else
                            state = GameState.GameLost;
                    }
                }
            }
        }

        #endregion

        #region Initalizers
        // pause menu
        void CheckPauseState(GamePadState gamePadState)
        {
            // Pauses on the first frame Start is pressed, comparing with previousGamePadState
            // instead of the myGamePadStates rows, so holding Start does not pause again.
            if (gamePadState.Buttons.Start == ButtonState.Pressed)
            {
                if (previousGamePadState.Buttons.Start == ButtonState.Released)
                {
                    controllerSounds.PlayCue("vo_gamepaused");
                    paused = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// A pad is accepted only if row 0 shows it connected and its reported type is neither kind
        /// of guitar. index is cast to PlayerIndex, so it must be 0 to 3.
        /// </summary>
        bool IsAcceptablePad(int index)
        {
            bool result = false;

            if (myGamePadStates[0, index].IsConnected)
            {
                GamePadCapabilities capabilities = GamePad.GetCapabilities((PlayerIndex)index);

                if (capabilities.GamePadType != GamePadType.Guitar && capabilities.GamePadType != GamePadType.AlternateGuitar)
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
