/*
 * Runs one frame of the game as a state machine. Each call samples all four gamepads and the
 * mouse, then does one of three things: drives the pause menu, drives the exit confirmation, or
 * runs the handler for the current GameState. At the end it stores this frame's input as the
 * previous frame's input. Handlers pass control only by assigning state, previousState and paused.
 * Warning, help and purchase screens save previousState and return to it later. Pausing the
 * background cue acts as a signal: the next state that sees IsPaused swaps in its own song.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Lodestar1000
{
	public partial class Game1 : Game
	{
		/// <summary>
		/// Called once per frame by the framework. Row 0 of myGamePadStates is read as "now" and
		/// row 1 as "last frame" throughout, so a press is detected as row 0 Pressed with row 1
		/// Released. Row 1 is refreshed only at the very end of this method.
		/// </summary>
		protected override void Update(GameTime gameTime)
		{
			// Samples pads 0 to 3 into row 0. Nothing writes row 1 until every handler below has
			// run, so during this frame row 1 still holds last frame's values.
			for (int i = 0; i < 4; i++)
			{
				myGamePadStates[0, i] = GamePad.GetState((PlayerIndex)i);
			}

			// gamePadState follows only controllingPlayer and is paired with previousGamePadState.
			// The StorageSelection handler and the Settings reset option use this single-pad pair
			// instead of the per-pad table.
			gamePadState = GamePad.GetState(controllingPlayer);

			// The mouse state is stored here and copied to previousMouseState at the end of the
			// frame, but no handler in this method reads it.
			mouseState = Mouse.GetState();

			// Forces the pause menu on when the system Guide overlay opens during either turn, so
			// the sequence and the player's input window do not run on underneath it. Nothing here
			// clears paused; only pause menu choices or returning states change it.
			if ((state == GameState.LodestarsTurn && Guide.IsVisible == true) ||
					(state == GameState.PlayerTurn && Guide.IsVisible == true))
			{
				// Once set, the pause branch below takes priority over the state switch from the
				// next check onward in this same frame.
				paused = true;
			}

			// The pause menu is handled only when the exit dialog is closed and no in-game warning
			// or help screen is showing. Those screens clear paused themselves and set it back to
			// true when they return, so the menu reappears with its selection intact.
			if (paused == true && exitMenuIsUp == false &&
				  state != GameState.NoStorageWarningInGame &&
					state != GameState.NoPurchasePowerInGame &&
					state != GameState.HelpScreenInGame)
			{
				// Trial and full versions keep separate button arrays. MenuSelection is given the
				// last valid index so myCurrentIndex stays within the array in use. The extra 2
				// and 3 passed to ButtonHighlightSelect match the slider indices used with
				// UpdateAudioInput elsewhere.
				if (Guide.IsTrialMode == true)
				{
					MenuSelection(pauseMenuButtons_Trial.Length - 1, ref myCurrentIndex);
					ButtonHighlightSelect(pauseMenuButtons_Trial, 2, 3);
				}
				else if (Guide.IsTrialMode == false)
				{
					MenuSelection(pauseMenuButtons.Length - 1, ref myCurrentIndex);
					ButtonHighlightSelect(pauseMenuButtons, 2, 3);
				}

				// Every pad is tested, so any acceptable pad can drive the pause menu. Each A
				// action fires only on the frame A changes from released to pressed, so holding A
				// does not repeat it. Indices 2 and 3 have no A action here.
				for (int i = 0; i < 4; i++)
				{
					if (IsAcceptablePad(i) && myCurrentIndex == 0 &&
						 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
							 myGamePadStates[1, i].Buttons.A == ButtonState.Released)
					{
						// Resume. waitForPause starts a countdown that makes PlayerTurn skip input
						// for 10 frames, so the A press that closed the menu is not also read as a
						// move.
						paused = false;
						waitForPause = true;
					}

					if (IsAcceptablePad(i) && myCurrentIndex == 1 &&
						 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
							 myGamePadStates[1, i].Buttons.A == ButtonState.Released)
					{
						// previousState is saved so HelpScreenInGame can return to this turn. That
						// handler sets paused back to true, so the player lands on the pause menu
						// again.
						previousState = state;
						paused = false;
						state = GameState.HelpScreenInGame;
					}

					if (IsAcceptablePad(i) && myCurrentIndex == 4 &&
							myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
								myGamePadStates[1, i].Buttons.A == ButtonState.Released)
					{
						// Resets the selection before the exit dialog opens. From the next frame,
						// exitMenuIsUp sends control to the exit branch below instead of this
						// menu.
						myCurrentIndex = 0;
						exitMenuIsUp = true;
					}

					if (IsAcceptablePad(i) && myCurrentIndex == 5 &&
							myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
								myGamePadStates[1, i].Buttons.A == ButtonState.Released)
					{
						// The pad that pressed A is treated as the buyer. Gamer.SignedInGamers
						// returns null for a pad with no signed-in profile.
						SignedInGamer buyer = Gamer.SignedInGamers[(PlayerIndex)i];

						// With a signed-in profile that may purchase, the Marketplace opens for
						// that player. Otherwise the game switches to NoPurchasePowerInGame. That
						// screen returns to the saved state with paused set, so the menu comes
						// back afterwards.
						if (buyer != null && buyer.Privileges.AllowPurchaseContent == true)
						{
							if (Guide.IsVisible == false)
							{
								myCurrentIndex = 0;
								Guide.ShowMarketplace(buyer.PlayerIndex);
							}
						}
						else
						{
							if (Guide.IsVisible == false)
							{
								buyer = null;
								previousState = state;
								paused = false;
								state = GameState.NoPurchasePowerInGame;
							}
						}

						// Skips the Back/B test for this pad on the same frame, so a purchase
						// press cannot also close the menu.
						continue;
					}

					// Back or B closes the menu, plays the dismiss cue and resets the selection to
					// 0. waitForPause delays the next turn input in the same way as choosing
					// Resume.
					if ((IsAcceptablePad(i) &&
							 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
								myGamePadStates[1, i].Buttons.Back == ButtonState.Released) ||
							(IsAcceptablePad(i) &&
							 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
								myGamePadStates[1, i].Buttons.B == ButtonState.Released))
					{
						myCurrentIndex = 0;
						paused = false;
						waitForPause = true;
						controllerSounds.PlayCue("menu_dismiss");
					}
				}
			}
			else if (paused == true && exitMenuIsUp == true)
			{
				// resetSelector is forced to 0 on every frame the exit dialog is open, so the
				// Reset screen always opens on its first option later.
				resetSelector = 0;

				ExitSelection(4);
			}
			else if (paused == false && Guide.IsVisible == false)
			{
				// The game advances only when it is not paused and the Guide overlay is hidden.
				// While the Guide is visible, no state handler runs at all.
				switch (state)
				{
					// Title screen. The first acceptable pad holding Start or A becomes the
					// controlling player. This test reads live pad state without edge detection,
					// so it repeats every frame the button is held. GameSaveRequested keeps the
					// storage selector from being opened more than once.
					case (GameState.GetPlayerInput):

						startButtonObj.Pulse();

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
										 GamePad.GetState((PlayerIndex)i).Buttons.Start == ButtonState.Pressed) ||
									(IsAcceptablePad(i) &&
											 GamePad.GetState((PlayerIndex)i).Buttons.A == ButtonState.Pressed))
							{
								// Maps logical gamer One to the pad that pressed, then reads
								// controllingPlayer back from that mapping. Later code that uses
								// controllingPlayer, such as Reset, follows this pad.
								LogicalGamer.SetPlayerIndex(LogicalGamerIndex.One, (PlayerIndex)i);
								controllingPlayer = LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One);
								// A pad with no profile gets a null gamer. In that case the Guide
								// is asked to show sign-in with one pane and without requiring an
								// online account, and playerName keeps its previous value.
								gamer = Gamer.SignedInGamers[controllingPlayer];

								if (gamer != null)
								{
									playerName = gamer.Gamertag;
								}
								else
								{
									if (Guide.IsVisible == false)
									{
										Guide.ShowSignIn(1, false);
									}
								}

								// In trial mode the main menu is rebuilt with five buttons, the
								// last being the buy option used at index 4 in MenuScreen. Each
								// button is placed at the Bottom of the previous one, so they must
								// be built in this order.
								if (Guide.IsTrialMode == true)
								{
									menuButtons = new MenuButton[5];

									menuButtons[0] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_play_0"),
																									Content.Load<Texture2D>("MenuButtons\\button_play_1"),
																									menuButtonVector.X,
																									menuButtonVector.Y,
																									menuRectangle,
																									menuBackground.Width);

									menuButtons[1] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_help_0"),
																									Content.Load<Texture2D>("MenuButtons\\button_help_1"),
																									menuButtonVector.X,
																									menuButtons[0].rectangle.Bottom,
																									menuRectangle,
																									menuBackground.Width);

									menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0"),
																									Content.Load<Texture2D>("MenuButtons\\button_free_1"),
																									menuButtonVector.X,
																									menuButtons[1].rectangle.Bottom,
																									menuRectangle,
																									menuBackground.Width);

									menuButtons[3] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_options_0"),
																									Content.Load<Texture2D>("MenuButtons\\button_options_1"),
																									menuButtonVector.X,
																									menuButtons[2].rectangle.Bottom,
																									menuRectangle,
																									menuBackground.Width);

									menuButtons[4] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_buy_0"),
																									Content.Load<Texture2D>("MenuButtons\\button_buy_1"),
																									menuButtonVector.X,
																									menuButtons[3].rectangle.Bottom,
																									menuRectangle,
																									menuBackground.Width);
								}

								// Starts the storage device selector asynchronously. result is
								// polled on later frames by the check below, and GameSaveRequested
								// marks that a request is outstanding.
								if (Guide.IsVisible == false && GameSaveRequested == false)
								{
									GameSaveRequested = true;
									result = Guide.BeginShowStorageDeviceSelector(controllingPlayer, null, null);
								}
							}
						}

						// Runs once the selector has completed. If the player cancelled,
						// EndShowStorageDeviceSelector gives a null device. device.IsConnected
						// then throws NullReferenceException, and the catch below turns that into
						// the storage warning screen.
						if (GameSaveRequested == true && result.IsCompleted == true)
						{
							device = Guide.EndShowStorageDeviceSelector(result);

							try
							{
								if (device.IsConnected == true)
								{
									// Both loaders receive IOOperationException by ref, and the
									// general catch below reads that flag to decide whether to
									// show the I/O warning.
									data = GameScore.LoadHighScores(ref IOOperationException,
																									ref data,
																									HighScoresFilename,
																									device);

									userData = GameData.LoadGameUserData(ref IOOperationException,
																											 ref userData,
																											 GameDataFilename,
																											 device);

									// highestScore is taken from entry 0 of the loaded score
									// table.
									highestScore = data.Score[0];

									musicVolume = userData.MusicVolumeSetting;
									soundVolume = userData.SoundVolumeSetting;
									isFreeModeLocked = userData.IsFreeModeLocked;

									// A saved locked flag swaps button 2 for the locked textures
									// at the same position, directly under button 1.
									if (isFreeModeLocked == true)
									{
										menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
																										Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
																										menuButtonVector.X,
																										menuButtons[1].rectangle.Bottom,
																										menuRectangle,
																										menuBackground.Width);
									}

									// UpdateAudioInput is run once per pad. This pushes the loaded
									// volumes into the audio categories and the slider buttons.
									// The trial and full pause menus keep their sliders at indices
									// 2 and 3.
									for (int j = 0; j < 4; j++)
									{
										settingsMenuButtons[0].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, j]);
										settingsMenuButtons[1].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, j]);

										if (Guide.IsTrialMode == false)
										{
											pauseMenuButtons[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, j]);
											pauseMenuButtons[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, j]);
										}
										else
										{
											if (Guide.IsTrialMode == true)
											{
												pauseMenuButtons_Trial[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, j]);
												pauseMenuButtons_Trial[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, j]);
											}
										}
									}

									// Only a connected device reaches this point. Clearing
									// showStorageWarning re-enables menu navigation in MenuScreen.
									showStorageWarning = false;
									state = GameState.MenuScreen;
								}
							}
							catch (NullReferenceException)
							{
								// Only a null device (a cancelled selector) leads to the warning
								// screen. If the null reference came from elsewhere while a device
								// exists, the state stays on the title screen.
								if (Guide.IsVisible == false && device == null)
								{
									device = null;
									showStorageWarning = true;
									state = GameState.StorageSelectionWarning;
								}
							}
							catch (Exception)
							{
								// Other failures move to the I/O warning only when a loader
								// flagged an I/O error. Otherwise the title screen stays active,
								// and the player must press again because the finally block clears
								// the request.
								if (Guide.IsVisible == false && IOOperationException == true)
								{
									previousState = state;
									state = GameState.NoStorageWarningInMenuIOOperation;
								}
							}
							finally
							{
								// Always clears the request flag, on success or failure, so a new
								// selector can be started on a later press.
								GameSaveRequested = false;
							}
						}

						break;

					// Shown after the storage selector was cancelled. Option 0 goes back to the
					// title screen to choose storage again. Option 1 continues without storage,
					// using defaults: high score 0, both volumes at 1.0, and the free mode button
					// locked.
					case (GameState.StorageSelectionWarning):

						// The shared main-menu index is used here, which is why both choices reset
						// it to 0 before leaving.
						MenuSelection(storageConfirmationBoxButtons.Length - 1, ref myCurrentIndex);
						ButtonHighlightSelect(storageConfirmationBoxButtons, ref myCurrentIndex);

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myCurrentIndex == 0)
							{
								myCurrentIndex = 0;
								state = GameState.GetPlayerInput;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myCurrentIndex == 1)
							{
								// Clearing showStorageWarning lets MenuScreen process navigation
								// again.
								showStorageWarning = false;

								myCurrentIndex = 0;
								highestScore = 0;
								musicVolume = 1.0f;
								soundVolume = 1.0f;
								menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
																								Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
																								menuButtonVector.X,
																								menuButtons[1].rectangle.Bottom,
																								menuRectangle,
																								menuBackground.Width);

								// Pushes the default volumes into the settings sliders and the
								// audio categories, using this pad's state.
								settingsMenuButtons[0].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
								settingsMenuButtons[1].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);

								if (Guide.IsTrialMode == false)
								{
									pauseMenuButtons[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
									pauseMenuButtons[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
								}
								else
								{
									if (Guide.IsTrialMode == true)
									{
										pauseMenuButtons_Trial[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
										pauseMenuButtons_Trial[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
									}
								}

								state = GameState.MenuScreen;
							}
						}

						break;

					// Acknowledges an I/O failure from the menu; A and B do the same thing, and B
					// also plays the dismiss cue. Clearing device matters: MenuScreen sends the
					// game back to a warning whenever a non-null device reports disconnected.
					case (GameState.NoStorageWarningInMenuIOOperation):

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;
								myCurrentIndex = 0;
								device = null;
								IOOperationException = false;
								state = GameState.MenuScreen;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;
								myCurrentIndex = 0;
								device = null;
								controllerSounds.PlayCue("menu_dismiss");
								IOOperationException = false;
								state = GameState.MenuScreen;
							}
						}

						break;

					// In-game I/O warning. It returns to the interrupted state with paused set to
					// true, so the pause menu is shown rather than play resuming at once.
					case (GameState.NoStorageWarningInGameIOOperation):

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								paused = true;
								state = previousState;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								paused = true;
								controllerSounds.PlayCue("menu_dismiss");
								state = previousState;
							}
						}

						break;

					// The variant for a failure after the game was lost. It returns to the saved
					// state without setting paused.
					case (GameState.NoStorageWarningInGameLostIOOperation):

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								state = previousState;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								controllerSounds.PlayCue("menu_dismiss");
								state = previousState;
							}
						}

						break;

					// Uses its own index, myCurrentStorageIndex, so the main menu selection
					// survives the dialog. Option 0 asks for a new device for the pressing pad.
					// Option 1 and B return without storage.
					case (GameState.NoStorageWarningInMenu):

						MenuSelection(storageConfirmationBoxButtons.Length - 1, ref myCurrentStorageIndex);
						ButtonHighlightSelect(storageConfirmationBoxButtons, ref myCurrentStorageIndex);

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) && myCurrentStorageIndex == 0 &&
								 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								// Signs in the pressing pad's profile, or opens the sign-in Guide
								// if none is signed in.
								gamer = Gamer.SignedInGamers[(PlayerIndex)i];

								if (gamer != null)
								{
									playerName = gamer.Gamertag;
								}
								else
								{
									if (Guide.IsVisible == false)
									{
										Guide.ShowSignIn(1, false);
									}
								}

								if (Guide.IsVisible == false && GameSaveRequested == false)
								{
									device = null;
									GameSaveRequested = true;

									SignedInGamer requestingGamer = Gamer.SignedInGamers[(PlayerIndex)i];
									// The player's PlayerIndex travels as the async state of the
									// request. It is read back when the result is consumed, so the
									// profile that asked is the one checked. This line reads
									// requestingGamer.PlayerIndex, so a pad with no signed-in
									// profile throws here.
									result = Guide.BeginShowStorageDeviceSelector(requestingGamer.PlayerIndex, null, requestingGamer.PlayerIndex);
								}
							}

							// This check is inside the per-pad loop, so the result is consumed by
							// whichever pad index comes first once it is complete. gamer is read
							// for the pad that asked for the selector, kept as the result's state.
							if (GameSaveRequested == true && result.IsCompleted == true)
							{
								device = Guide.EndShowStorageDeviceSelector(result);

								try
								{
									// Casts the async state back to PlayerIndex. Without a
									// signed-in profile on that pad, gamer is null and the plain
									// return path is taken.
									gamer = Gamer.SignedInGamers[(PlayerIndex)result.AsyncState];

									// Loads scores and settings only for a connected device with a
									// signed-in profile. Either way, the game returns to the state
									// that raised the warning.
									if (device.IsConnected == true && gamer != null)
									{
										data = GameScore.LoadHighScores(ref IOOperationException,
																										ref data,
																										HighScoresFilename,
																										device);

										userData = GameData.LoadGameUserData(ref IOOperationException,
																												 ref userData,
																												 GameDataFilename,
																												 device);

										highestScore = data.Score[0];

										musicVolume = userData.MusicVolumeSetting;
										soundVolume = userData.SoundVolumeSetting;
										isFreeModeLocked = userData.IsFreeModeLocked;

										if (isFreeModeLocked == true)
										{
											menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
																											Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
																											menuButtonVector.X,
																											menuButtons[1].rectangle.Bottom,
																											menuRectangle,
																											menuBackground.Width);
										}

										settingsMenuButtons[0].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
										settingsMenuButtons[1].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);

										if (Guide.IsTrialMode == false)
										{
											pauseMenuButtons[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
											pauseMenuButtons[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
										}
										else
										{
											if (Guide.IsTrialMode == true)
											{
												pauseMenuButtons_Trial[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
												pauseMenuButtons_Trial[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
											}
										}

										myCurrentStorageIndex = 0;
										state = previousState;
									}
									else
									{
										myCurrentStorageIndex = 0;
										state = previousState;
									}
								}
								catch (NullReferenceException)
								{
									// A cancelled selector (null device) keeps this warning open
									// with the first option selected.
									if (Guide.IsVisible == false && device == null)
									{
										device = null;
										myCurrentStorageIndex = 0;
										state = GameState.NoStorageWarningInMenu;
									}
								}
								catch (Exception)
								{
									// As on the title screen, only a flagged I/O failure changes
									// state. The request flag is still cleared by the finally
									// block.
									if (Guide.IsVisible == false && IOOperationException == true)
									{
										previousState = state;
										state = GameState.NoStorageWarningInMenuIOOperation;
									}
								}
								finally
								{
									GameSaveRequested = false;
								}
							}

							// Gives up on storage. Clearing device stops the disconnected check in
							// the previous state from raising this warning again straight away.
							if (IsAcceptablePad(i) && myCurrentStorageIndex == 1 &&
								 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								state = previousState;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								controllerSounds.PlayCue("menu_dismiss");
								state = previousState;
							}
						}

						break;

					// Acknowledges a storage disconnection during play. It returns to the
					// interrupted state in the paused state, so the pause menu is on screen.
					case (GameState.NoStorageWarningInGame):

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								paused = true;
								state = previousState;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								myCurrentStorageIndex = 0;

								device = null;
								paused = true;
								controllerSounds.PlayCue("menu_dismiss");
								state = previousState;
							}
						}

						break;

					// Shown when the buy option is chosen without a profile that may purchase.
					// Both exits return to the menu with index 4 (the buy button) selected. A
					// opens sign-in with online accounts required, so the player can switch to a
					// profile that can buy.
					case (GameState.NoPurchasePowerInMenu):

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
											myGamePadStates[1, i].Buttons.B == ButtonState.Released) ||
									(IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.B == ButtonState.Released))
							{
								gamer = null;
								myCurrentIndex = 4;
								controllerSounds.PlayCue("menu_dismiss");
								state = GameState.MenuScreen;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentIndex = 4;

								if (Guide.IsVisible == false)
								{
									Guide.ShowSignIn(1, true);
								}

								state = GameState.MenuScreen;
							}
						}

						break;

					// In-game counterpart. It returns to the saved turn with paused true and index
					// 5 selected in the pause menu. The A path changes state only if the Guide is
					// not already open, so the press is retried on a later frame.
					case (GameState.NoPurchasePowerInGame):

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
											myGamePadStates[1, i].Buttons.B == ButtonState.Released) ||
									(IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.B == ButtonState.Released))
							{
								gamer = null;
								paused = true;
								myCurrentIndex = 5;
								controllerSounds.PlayCue("menu_dismiss");
								state = previousState;
							}

							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
											myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								myCurrentIndex = 5;

								if (Guide.IsVisible == false)
								{
									paused = true;
									Guide.ShowSignIn(1, true);
									state = previousState;
								}
							}
						}

						break;

					/*	MenuScreen state serves as the main menu screen.
						Listed options are Play (default), Help and Settings.
						The screen is active until the player signals to play;
						then the play mode becomes enabled.
					 */
					case (GameState.MenuScreen):

						// The menu draws whichever game background the index currently points to.
						// GameLost resets that index to 0.
						gameBackground = inGameBackground[gameBackgroundIndex];

						// A device that was chosen but is now disconnected opens a warning. If the
						// last I/O operation failed, the I/O variant is used.
						if (IOOperationException == false && device != null &&
							 device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}
						else if (IOOperationException == true && device != null &&
										 device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenuIOOperation;
						}

						if (isFreeModeLocked == false)
						{
							// Runs on every menu frame while free mode is unlocked. It replaces
							// button 2 with the unlocked textures, so a locked button from an
							// earlier storage load switches back as soon as isFreeModeLocked
							// becomes false.
							menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0"),
																							Content.Load<Texture2D>("MenuButtons\\button_free_1"),
																							menuButtonVector.X,
																							menuButtons[1].rectangle.Bottom,
																							menuRectangle,
																							menuBackground.Width);

						}

						// After a purchase, Guide.IsTrialMode reads false, so the menu is rebuilt
						// without the trial layout and the selection reset. gamePurchased is not
						// set in this method.
						if (Guide.IsTrialMode == false && gamePurchased == false)
						{
							CreateNonTrialMenuButtons();
							myCurrentIndex = 0;
						}

						/*	Plays the menu song, and ensures that the menu song
							is played one time only.  
						 */
						if (currentBackgroundSound == null)
						{
							currentBackgroundSound = backgroundSounds.GetCue(menuSong);
							currentBackgroundSound.Play();
						}
						else if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(menuSong);
							currentBackgroundSound.Play();
						}

						/*	First segment of the Lodestar's entry into the game.
							Serves simply to introduce the characters and get them 
							into their starting positions.  
						 */
						if (_robotBody.rectangle.X > graphics.PreferredBackBufferWidth / 2)
						{
							_robotLeftEye.texture = robotEyeTexture[3];
							_robotRightEye.texture = robotEyeTexture[3];
							_robotLeftArm.texture = robotArmTexture[12];
							_robotRightArm.texture = robotArmTexture[12];

							// The counter step depends on the back-buffer width: 0.07 per frame at
							// a width of 620, and 0.007 at any other width.
							if (graphics.PreferredBackBufferWidth == 620)
							{
								robotSpeedCounter += 0.07f;
							}
							else
							{
								robotSpeedCounter += 0.007f;
							}

							// Speed eases down as (counter - 3)^2 while it stays above 1, then
							// clamps to 1. Example at 0.07 per frame from mySpeed 15: frame 1
							// gives 8.58, frame 20 gives 2.56, and frame 29 (counter 2.03) gives
							// 0.94. The next frame sets 1.0, which stays for the rest of the walk.
							if (mySpeed > 1.0f)
							{
								mySpeed = (float)Math.Pow((double)robotSpeedCounter - 3, 2);
							}
							else
							{
								mySpeed = 1.0f;
							}

							_robotBody.EnterFromLeft(mySpeed,
																			 _robotBody,
																			 _controllerPanel,
																			 _robotMouth,
																			 _robotLeftEye,
																			 _robotRightEye,
																			 _robotLeg,
																			 _robotRightArm,
																			 _robotLeftArm);

							_robotLeg.FlipFramesFast(_robotLegTexture);
						}
						else if (_robotBody.rectangle.X <= graphics.PreferredBackBufferWidth / 2)
						{
							// Once in place, counter drives a timeline. At frame 20 the hello
							// voice plays. The mouth moves from 20 to 49 and closes at 50.
							// Blinking runs from 100. Below 300 the eyes are set back to frame 0
							// after the blink in the same frame, and the left arm waves.
							robotSpeedCounter = 0;
							counter++;

							if (counter >= 100)
							{
								_robotLeftEye.EyeBlink(robotEyeBlinkTexture);
								_robotRightEye.EyeBlink(robotEyeBlinkTexture);
								_robotRightArm.texture = robotArmTexture[12];
								_robotLeftArm.texture = robotArmTexture[12];
								_robotLeg.texture = _robotLegTexture[0];
							}

							if (counter == 20)
							{
								controllerSounds.PlayCue("vo_hello");
							}

							if (counter >= 20 && counter < 50)
							{
								_robotMouth.FlipBackForth(3, robotMouthTexture);
							}

							if (counter == 50)
							{
								_robotMouth.texture = robotMouthTexture[0];
							}

							if (counter < 300)
							{
								_robotLeftEye.texture = robotEyeTexture[0];
								_robotRightEye.texture = robotEyeTexture[0];
								_robotLeg.texture = _robotLegTexture[0];

								_robotLeftArm.PartialWave(ref myMenuStartIndex, robotArmTexture);
							}
						}

						// Hides every game button while the menu is shown.
						for (int i = 0; i < simonArray.Length; i++)
						{
							simonArray[i].color = Color.Transparent;
						}

						// Navigation is frozen while the storage warning flag is set, though
						// highlighting below still follows the current index.
						if (showStorageWarning == false)
						{
							MenuSelection(menuButtons.Length - 1, ref myCurrentIndex);
						}

						for (int i = 0; i < menuButtons.Length; i++)
						{
							if (myCurrentIndex == i)
							{
								menuButtons[i].texture = menuButtons[i].selectedTexture;
							}
							else
							{
								menuButtons[i].texture = menuButtons[i].normalTexture;
							}
						}

						// After resuming from pause, the menu ignores input for 20 frames. The
						// break skips every selection check below until the countdown ends.
						if (waitForPause == true)
						{
							pauseDelayCounter++;

							if (pauseDelayCounter == 20)
							{
								waitForPause = false;
								pauseDelayCounter = 0;
							}

							break;
						}

						if (waitForPause == false)
						{
							for (int i = 0; i < 4; i++)
							{
								/*	If the player chooses to play, then the play 
									mode is enabled, and the game begins.
								 */
								if (IsAcceptablePad(i) && myCurrentIndex == 0 &&
									 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										 myGamePadStates[1, i].Buttons.A == ButtonState.Released)
								{
									// Resets the intro counters and restores mySpeed to 15, so the
									// next walk-in starts fast again. Pausing the menu cue is what
									// lets GetFirstNumber detect it and switch to the game song.
									counter = 0;
									changeCounter = 0;
									robotSpeedCounter = 0;
									mySpeed = 15.0f;

									currentBackgroundSound.Pause();


									// Both the trial and full pause sliders are synced with the
									// current volumes, whichever mode is active.
									pauseMenuButtons[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
									pauseMenuButtons[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
									pauseMenuButtons_Trial[2].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
									pauseMenuButtons_Trial[3].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);


									state = GameState.TransitionToPlay;
								}

								/*	If the player picks "How To Play," then a set of
									help screens is displayed.
								 */
								if (IsAcceptablePad(i) && myCurrentIndex == 1 &&
									 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
								{
									// This check does not test the previous A state, so it fires
									// on any frame A is held at index 1.
									controllerSounds.PlayCue("vo_howtoplay");
									state = GameState.HelpScreen;
								}

								/*	This starts the game in Free Mode. */
								if (IsAcceptablePad(i) && myCurrentIndex == 2 &&
									 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										 myGamePadStates[1, i].Buttons.A == ButtonState.Released)
								{
									// Free mode starts only when unlocked. It resets the eye
									// animations and shows the last controller panel frame, then
									// raises the arms before play. A locked choice opens the
									// PrematureUnlock screen instead.
									if (isFreeModeLocked == false)
									{
										robotLeftEye.frameCounter = 0;
										robotRightEye.frameCounter = 0;

										currentBackgroundSound.Pause();
										counter = 0;

										controllerPanel.texture =
											robotControllerTexture[robotControllerTexture.Length - 1];

										state = GameState.LodestarArmRaiseFree;
									}
									else if (isFreeModeLocked == true)
									{
										state = GameState.PrematureUnlock;
									}
								}

								/*	This area checks to see if the player wants to go into
									the settings section of the game. 
								 */
								if (IsAcceptablePad(i) && myCurrentIndex == 3 &&
									 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
								{
									myCurrentIndex = 0;
									controllerSounds.PlayCue("vo_options");
									state = GameState.Settings;
								}

								/*	GameState.ExitGame represents the major exit screen.
									If the player chooses to exit the game, then a confirmation
									dialog opens up.  
								 */
								if ((IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.Back == ButtonState.Released))
								{
									myCurrentIndex = 0;
									controllerSounds.PlayCue("vo_gameexit");
									state = GameState.ExitGame;
								}

								// The buy button exists only in the trial layout, so index 4
								// triggers a purchase only in trial mode. The purchase checks
								// match the pause menu version, but here the game returns to the
								// main menu.
								if (Guide.IsTrialMode == true && IsAcceptablePad(i) && myCurrentIndex == 4 &&
									 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										 myGamePadStates[1, i].Buttons.A == ButtonState.Released)
								{
									SignedInGamer buyer = Gamer.SignedInGamers[(PlayerIndex)i];

									if (buyer != null && buyer.Privileges.AllowPurchaseContent == true)
									{
										if (Guide.IsVisible == false)
										{
											Guide.ShowMarketplace(buyer.PlayerIndex);
										}
									}
									else
									{
										if (Guide.IsVisible == false)
										{
											buyer = null;
											state = GameState.NoPurchasePowerInMenu;
										}
									}
								}
							}
						}

						break;

					/*	HelpScreen state provides some helpful information about the 
						game and gives strategies and hints as to how to play the game.  */
					case (GameState.HelpScreen):

						// Leaves help for the storage warning if the chosen device has been
						// removed. The warning returns here afterwards.
						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								controllerSounds.PlayCue("menu_dismiss");
								state = GameState.MenuScreen;
							}
						}

						break;

					case (GameState.HelpScreenInGame):

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								controllerSounds.PlayCue("menu_dismiss");
								paused = true;
								state = previousState;
							}
						}

						break;

					/* Sometimes, the player may attempt to unlock full
						game play before he has completed all of the 
						trial level
					*/
					case (GameState.PrematureUnlock):

						// The same disconnection check as the help screen. B returns to the main
						// menu.
						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}


						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								controllerSounds.PlayCue("menu_dismiss");
								state = GameState.MenuScreen;
							}
						}

						break;

					case (GameState.TransitionToPlay):

						// The intro robot walks off screen at speed 8 while its mouth, leg, eyes
						// and left arm animate. The game starts once its X reaches the back-buffer
						// width.
						_robotMouth.FlipBackForth(3, robotMouthTexture);

						_robotLeg.FlipFramesFast(_robotLegTexture);

						_robotLeftEye.texture = robotEyeTexture[1];
						_robotRightEye.texture = robotEyeTexture[1];
						_robotLeftArm.texture = robotArmTexture[robotArmTexture.Length - 1];

						_robotBody.LeaveScreen(8,
																	 _robotBody,
																	 _controllerPanel,
																	 _robotMouth,
																	 _robotLeftEye,
																	 _robotRightEye,
																	 _robotLeg,
																	 _robotRightArm,
																	 _robotLeftArm);

						if (_robotBody.rectangle.X >= graphics.PreferredBackBufferWidth)
						{
							state = GameState.GetFirstNumber;
						}

						break;

					case (GameState.GetFirstNumber):

						// The menu cue was paused when Play was chosen. Here it is replaced by the
						// game song, and the current track's global variable is set to 1.0 so that
						// track layer is audible.
						if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Pause();

							audio.SetGlobalVariable(inGameTracks[trackIndex], 1.0f);
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(gameSong);
							currentBackgroundSound.Play();
						}

						// Waits 10 frames, then adds one value from 0 to 3; Random.Next excludes
						// its upper bound. This happens only if the list has fewer than five
						// entries. The round label is Count - 1, so a one-entry list shows round
						// 0.
						changeCounter++;

						if (changeCounter == 10)
						{
							changeCounter = 0;

							if (simonsList.Count < 5)
							{
								simonsList.Add(randomNumber.Next(0, 4));

								sectionCounter++;
							}

							score.roundString = (simonsList.Count - 1).ToString();

							playercounter = 0;
							state = GameState.LodestarArmRaise;
						}

						break;

					// Appends one value per visit. Its range depends on the current controller
					// section: 0 to 3 for buttons, 4 to 7 for the right stick, 8 to 11 for the
					// DPad, and 12 to 15 for the left stick. The ranges index into simonArray.
					case (GameState.GetNextNumber):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						if (controllerSectionFlag == ControllerSection.One_Button)
						{
							simonsList.Add(randomNumber.Next(0, 4));

							foreach (int item in simonsList)
							{
								// Writes the whole sequence to the debug output each time a value
								// is added.
								System.Diagnostics.Debug.WriteLine("k is: " + item.ToString());
							}

							// After maxSectionCount additions in a section, the counter resets and
							// the next section begins. After the left stick section it wraps back
							// to buttons.
							sectionCounter++;
							if (sectionCounter == maxSectionCount)
							{
								sectionCounter = 0;
								controllerSectionFlag = ControllerSection.Two_RightThumbStick;
							}
						}
						else if (controllerSectionFlag == ControllerSection.Two_RightThumbStick)
						{
							simonsList.Add(randomNumber.Next(4, 8));

							foreach (int item in simonsList)
							{
								System.Diagnostics.Debug.WriteLine("k is: " + item.ToString());
							}

							sectionCounter++;
							if (sectionCounter == maxSectionCount)
							{
								sectionCounter = 0;
								controllerSectionFlag = ControllerSection.Three_DPad;
							}
						}
						else if (controllerSectionFlag == ControllerSection.Three_DPad)
						{
							simonsList.Add(randomNumber.Next(8, 12));

							foreach (int item in simonsList)
							{
								System.Diagnostics.Debug.WriteLine("k is: " + item.ToString());
							}

							sectionCounter++;
							if (sectionCounter == maxSectionCount)
							{
								sectionCounter = 0;
								controllerSectionFlag = ControllerSection.Four_LeftThumbstick;
							}
						}
						else if (controllerSectionFlag == ControllerSection.Four_LeftThumbstick)
						{
							simonsList.Add(randomNumber.Next(12, 16));

							foreach (int item in simonsList)
							{
								System.Diagnostics.Debug.WriteLine("k is: " + item.ToString());
							}

							sectionCounter++;
							if (sectionCounter == maxSectionCount)
							{
								sectionCounter = 0;
								controllerSectionFlag = ControllerSection.One_Button;
							}
						}

						// The round label is refreshed, and both frame counters restart so the
						// demonstration begins cleanly. The state switch to LodestarsTurn comes
						// after the disconnection check above, so it replaces any warning state
						// set there.
						score.roundString = (simonsList.Count - 1).ToString();

						counter = 0;
						playercounter = 0;
						state = GameState.LodestarsTurn;

						break;

					case (GameState.LodestarArmRaiseFree):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// Both arms step back frame by frame until the left arm reaches texture
						// index 0, which ends the raise.
						robotLeftArm.FlipFramesSlowReturn(robotArmTexture);
						robotRightArm.FlipFramesSlowReturn(robotArmTexture);

						if (robotLeftArm.textureIndex == 0)
						{
							state = GameState.FreeMode;
						}

						break;

					case (GameState.LodestarArmRaise):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						robotLeftArm.FlipFramesSlowReturn(robotArmTexture);
						robotRightArm.FlipFramesSlowReturn(robotArmTexture);

						// When the arms are down, the "get ready" warning and voice start the
						// countdown.
						if (robotLeftArm.textureIndex == 0)
						{
							watchButtonWarningIsUp = true;
							controllerSounds.PlayCue("vo_getready");
							state = GameState.GetReady;
						}

						break;

					case (GameState.GetReady):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// readyCounter timeline: the mouth animates on frames 1 to 69. At 70 the
						// mouth closes and both eyes switch to frame 2. At 80 the counter resets,
						// the flip sound plays and the controller flip begins.
						readyCounter++;

						if (readyCounter < 70)
						{
							robotMouth.FlipFramesSlow(robotMouthTexture);
						}

						if (readyCounter == 70)
						{
							robotMouth.texture = robotMouthTexture[0];
							robotRightEye.texture = robotEyeTexture[2];
							robotLeftEye.texture = robotEyeTexture[2];
						}

						if (readyCounter == 80)
						{
							readyCounter = 0;
							controllerSounds.PlayCue("robot_flip3");
							state = GameState.ControllerFlip;
						}

						break;

					case (GameState.ControllerFlip):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// The controller panel animates forward for 90 frames. Its frame counter
						// is then cleared and the demonstration starts.
						readyCounter++;

						controllerPanel.FlipFramesSlowForward(robotControllerTexture);

						if (readyCounter == 90)
						{
							controllerPanel.frameCounter = 0;
							readyCounter = 0;
							watchButtonWarningIsUp = false;
							state = GameState.LodestarsTurn;
						}

						break;

					case (GameState.LodestarsTurn):

						for (int i = 0; i < 4; i++)
						{
							// Pause input is checked for every pad during the demonstration.
							CheckPauseState(myGamePadStates[0, i]);
						}

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// mainGameIndex picks the sequence entry being shown, and its value
						// selects the simonArray button.
						int buttonNumber = simonsList[mainGameIndex];

						changeCounter++;

						robotLeftEye.texture = robotEyeTexture[2];
						robotRightEye.texture = robotEyeTexture[2];

						if (changeCounter == 1)
						{
							foreach (SimonButton item in simonArray)
							{
								item.color = Color.Transparent;
							}
						}

						// With s as the button's buttonSpeed: the sound plays at frame s, the
						// button is lit from s to s+9 and hidden at s+10. If more entries remain,
						// the counter resets at s+10 and the next entry starts.
						if (changeCounter == simonArray[buttonNumber].buttonSpeed)
						{
							controllerSounds.PlayCue(simonArray[buttonNumber].sound);
						}

						if (changeCounter >= simonArray[buttonNumber].buttonSpeed &&
							 changeCounter < simonArray[buttonNumber].buttonSpeed + 10)
						{
							simonArray[buttonNumber].color = Color.White;
							robotMouth.FlipFramesFast(robotMouthTexture);
						}

						if (changeCounter == simonArray[buttonNumber].buttonSpeed + 10)
						{
							simonArray[buttonNumber].color = Color.Transparent;
						}

						// For the last entry only, the counter keeps running. The mouth closes
						// from s+10 to s+19, and at s+23 control passes to the player. Example:
						// with s = 20, the last entry lights on frames 20 to 29 and PlayerTurn
						// starts at frame 43.
						if (changeCounter >= simonArray[buttonNumber].buttonSpeed + 10 &&
							 changeCounter < simonArray[buttonNumber].buttonSpeed + 20)
						{
							robotMouth.FlipFramesFastReturn(robotMouthTexture);
						}

						if (changeCounter == simonArray[buttonNumber].buttonSpeed + 10)
						{
							robotMouth.frameCounter = 0;
							robotMouth.textureIndex = 0;
							robotMouth.texture = robotMouthTexture[0];
							buttonCounter = 0;

							if (mainGameIndex < simonsList.Count - 1)
							{
								changeCounter = 0;
								mainGameIndex++;
								state = GameState.LodestarsTurn;
							}
						}

						if (mainGameIndex >= simonsList.Count - 1)
						{
							if (changeCounter == simonArray[buttonNumber].buttonSpeed + 23)
							{
								changeCounter = 0;

								// On a one-entry sequence, the hint arrow shows the texture for
								// that first button.
								if (simonsList.Count == 1)
								{
									hintArrow.texture = hintArrowTexture[simonsList[0]];
									hintArrowActivated = true;
								}

								// The index is reset so the player's input is checked against the
								// sequence from its first entry.
								mainGameIndex = 0;
								state = GameState.PlayerTurn;
							}
						}

						break;

					case (GameState.PlayerTurn):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						if (hintArrowActivated == true)
						{
							hintArrow.PulseFast();
						}

						// After resuming from pause, player input is ignored for 10 frames, so the
						// closing A press is not read as a move.
						if (waitForPause == true)
						{
							pauseDelayCounter++;

							if (pauseDelayCounter == 10)
							{
								waitForPause = false;
								pauseDelayCounter = 0;
							}

							break;
						}

						if (waitForPause == false)
						{
							for (int i = 0; i < 4; i++)
							{
								CheckPauseState(myGamePadStates[0, i]);
							}

							robotLeftEye.texture = robotEyeTexture[0];
							robotRightEye.texture = robotEyeTexture[0];

							// Each button keeps per-pad flags. Row 0 is this frame's pick and row
							// 1 is last frame's. Row 1 is copied only after the Check call, so
							// that call can compare the two. Indices 0 to 3 are read as buttons, 8
							// to 11 as the DPad, and 4 to 7 and 12 to 15 as thumbsticks. Because
							// the DPad branch is tested first, 8 to 11 never reach the thumbstick
							// branch.
							for (int i = 0; i < simonArray.Length; i++)
							{
								simonArray[i].color = Color.Transparent;

								/*	Code responsible for checking the face buttons and the
									X, Y buttons on the gamepad 
								 */
								if (i >= 0 && i < 4)
								{
									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[0, j] =
											simonArray[i].GetButtonState(IsAcceptablePad(j),
																										 myGamePadStates[0, j],
																										 myGamePadStates[1, j]);
									}

									CheckPlayerButtonsNew(i);

									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[1, j] = simonArray[i].myPickedFlag[0, j];
									}
								}

								/*	Code responsible for checking the DPad buttons 
								 */
								else if (i >= 8 && i < 12)
								{
									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[0, j] =
											simonArray[i].GetDPadState(IsAcceptablePad(j),
																								 myGamePadStates[0, j],
																								 myGamePadStates[1, j]);
									}

									CheckPlayerButtonsNew(i);

									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[1, j] = simonArray[i].myPickedFlag[0, j];
									}
								}

								/*	Code responsible for checking the left and right thumbsticks 
								 */
								else if ((i >= 4 && i < 8) || (i >= 8 && i < 16))
								{
									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[0, j] =
											simonArray[i].GetThumbstickState(IsAcceptablePad(j),
																											 myGamePadStates[0, j].ThumbSticks.Left,
																							         myGamePadStates[0, j].ThumbSticks.Right,
																											 myGamePadStates[0, j]);
									}

									CheckPlayerThumbSticksNew(i);

									for (int j = 0; j < 4; j++)
									{
										simonArray[i].myPickedFlag[1, j] = simonArray[i].myPickedFlag[0, j];
									}
								}
							}
						}

						break;

					case (GameState.LodestarWait):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// Pauses for 30 frames before the next value is added.
						lodestarWaitingCounter++;

						if (lodestarWaitingCounter == 30)
						{
							lodestarWaitingCounter = 0;
							state = GameState.GetNextNumber;
						}

						break;

					case (GameState.LevelUpTransition):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// Hides every button during the level-up animation.
						for (int i = 0; i < simonArray.Length; i++)
						{
							simonArray[i].color = Color.Transparent;
						}

						if (blipping == true)
						{
							// While blipping, both arms wave every second frame. The mouth flaps
							// for the first 34 frames and then holds closed. BlipUpwardsFade
							// receives blipping by ref, which can end this phase.
							armLevelWaveCounter++;
							mouthLevelCounter++;

							if (armLevelWaveCounter == 2)
							{
								armLevelWaveCounter = 0;
								robotLeftArm.LevelWave(ref myLevelStartIndex, robotArmTexture);
								robotRightArm.LevelWave(ref myLevelStartIndex, robotArmTexture);
							}

							levelObject.BlipUpwardsFade(ref blipping, ref beginLevelUp);

							if (mouthLevelCounter < 35)
							{
								robotMouth.FlipFramesSlow(robotMouthTexture);
							}
							else if (mouthLevelCounter >= 35)
							{
								robotMouth.texture = robotMouthTexture[0];
								robotMouth.textureIndex = 0;
							}
						}
						else if (blipping == false)
						{
							/*	This portion of the code switches to the next background
								track each time the player advances a level, until the
								last track is reached.
							 */
							audio.SetGlobalVariable(inGameTracks[trackIndex], 0.0f);

							// Moves to the next track layer only while one remains, so the last
							// track keeps playing on later levels.
							if (trackIndex < inGameTracks.Length - 1)
							{
								trackIndex++;
							}

							audio.SetGlobalVariable(inGameTracks[trackIndex], 1.0f);

							// Resets arm and mouth animation state, including myLevelStartIndex,
							// so the next level-up wave starts from the same frame.
							mouthLevelCounter = 0;
							robotLeftArm.isWaved = false;
							robotRightArm.isWaved = false;
							myLevelStartIndex = 2;
							robotRightArm.frameCounter = 0;
							robotLeftArm.frameCounter = 0;
							robotMouth.texture = robotMouthTexture[0];
							robotMouth.textureIndex = 0;

							// The background advances each level and wraps to 0 after the last
							// one.
							if (gameBackgroundIndex < inGameBackground.Length - 1)
							{
								gameBackgroundIndex++;
							}
							else
							{
								gameBackgroundIndex = 0;
							}

							gameBackground = inGameBackground[gameBackgroundIndex];
							state = GameState.GetNextNumber;
						}

						break;

					case (GameState.GameLost):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// The game cue is swapped for the losing song and game-over voice once.
						// Playing the new cue makes IsPaused false, so this does not repeat.
						if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(lostSong);
							currentBackgroundSound.Play();
							controllerSounds.PlayCue("vo_gameover");
						}

						// This block runs on every lost frame. It mutes the current track layer,
						// sets trackIndex back to 0 and resets the turn counters for a new game.
						audio.SetGlobalVariable(inGameTracks[trackIndex], 0.0f);
						trackIndex = 0;

						myCurrentIndex = 0;
						changeCounter = 0;
						buttonCounter = 0;
						playercounter = 0;
						robotSpeedCounter = 0;

						/* If the player should lose on the turn where the 
							speed change occured, then maxSimonListIndexForSpeedChange
							must be set back to speedChangeIndex for the next game.
						 */
						maxSimonListIndexForSpeedChange = speedChangeIndex;

						foreach (SimonButton item in simonArray)
						{
							// Every button returns to its slow speed, and the sequence restarts in
							// the button section.
							item.buttonSpeed = item.slowSpeed;
						}

						sectionCounter = 0;
						controllerSectionFlag = ControllerSection.One_Button;

						// lostCounter timeline: frames 1 to 99 flip the eyes. From 100 the panel,
						// eyes and mouth turn red and the arms flap. At 350 everything resets and
						// the game returns to the menu.
						lostCounter++;

						robotMouth.FlipFramesFast(robotMouthTexture);

						if (lostCounter > 0 && lostCounter < 100)
						{
							robotLeftEye.FlipBackForth(5, robotEyeTexture);
							robotRightEye.FlipBackForth(5, robotEyeTexture);
						}
						else
						{
							controllerPanel.texture = losingControllerTexture;
							robotLeftEye.textureIndex = 0;
							robotRightEye.textureIndex = 0;
							robotLeftEye.texture = robotEyeTexture[0];
							robotRightEye.texture = robotEyeTexture[0];

							robotLeftEye.color = Color.Red;
							robotRightEye.color = Color.Red;
							robotMouth.color = Color.Red;
							controllerPanel.color = Color.Red;

							robotLeftArm.FlipBackForth(3, robotArmTexture);
							robotRightArm.FlipBackForth(3, robotArmTexture);
						}

						if (lostCounter == 350)
						{
							// A fresh Random and an empty list start the next game. Pausing the
							// cue lets MenuScreen switch back to the menu song.
							randomNumber = new Random();
							simonsList = new List<int>();

							currentBackgroundSound.Pause();

							lostCounter = 0;
							robotLeftEye.color = Color.White;
							robotRightEye.color = Color.White;
							robotMouth.color = Color.White;
							controllerPanel.color = Color.White;
							controllerPanel.textureIndex = 0;

							controllerPanel.texture = robotControllerTexture[0];
							robotLeftArm.textureIndex = robotArmTexture.Length - 1;
							robotRightArm.textureIndex = robotArmTexture.Length - 1;
							robotLeftArm.texture = robotArmTexture[12];
							robotRightArm.texture = robotArmTexture[12];
							robotMouth.texture = robotMouthTexture[0];
							_robotMouth.texture = robotMouthTexture[0];
							_robotLeg.textureIndex = 0;
							_robotLeg.frameCounter = 0;

							robotLeftEye.texture = robotEyeTexture[0];
							robotRightEye.texture = robotEyeTexture[0];

							_robotLeftEye.texture = robotEyeTexture[0];
							_robotRightEye.texture = robotEyeTexture[0];

							_robotLeftArm.isWaved = false;
							_robotLeftArm.wavesCount = 0;
							_robotLeftArm.waveCompleted = false;
							_robotLeftArm.stop = false;
							_robotLeftArm.frameCounter = 0;
							// The intro robot's fields are reset and its parts moved off screen,
							// so the menu's walk-in and wave replay from the start.
							myMenuStartIndex = 12;

							for (int i = 0; i < 4; i++)
							{
								settingsMenuButtons[0].UpdateAudioInput(ref musicVolume, musicCategory, myGamePadStates[0, i]);
								settingsMenuButtons[1].UpdateAudioInput(ref soundVolume, soundCategory, myGamePadStates[0, i]);
							}

							_robotBody.SetToOffscreen(graphics.PreferredBackBufferWidth,
																				_robotBody,
																				_robotLeftEye,
																				_robotRightEye,
																				_robotLeg,
																				_controllerPanel,
																				_robotMouth,
																				_robotRightArm,
																				_robotLeftArm);

							gameBackgroundIndex = 0;

							// Clearing the I/O flag means MenuScreen sends a later disconnection
							// to the plain storage warning, not the I/O variant.
							IOOperationException = false;
							state = GameState.MenuScreen;
						}

						break;

					case (GameState.FreeMode):

						// The paused menu cue is replaced by the free mode song once.
						if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(freeSong);
							currentBackgroundSound.Play();
						}

						robotLeftEye.EyeBlink(robotEyeBlinkTexture);
						robotRightEye.EyeBlink(robotEyeBlinkTexture);

						for (int i = 0; i < 4; i++)
						{
							CheckPauseState(myGamePadStates[0, i]);

							// Back leaves free mode as soon as it is held, without edge detection.
							// It resets the same intro and robot state as after a lost game and
							// returns to the menu.
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].IsButtonDown(Buttons.Back))
							{
								currentBackgroundSound.Pause();

								robotLeftEye.textureIndex = 0;
								robotRightEye.textureIndex = 0;
								robotLeftEye.texture = robotEyeTexture[0];
								robotRightEye.texture = robotEyeTexture[0];

								robotLeftArm.textureIndex = robotArmTexture.Length - 1;
								robotRightArm.textureIndex = robotArmTexture.Length - 1;
								robotLeftArm.texture = robotArmTexture[12];
								robotRightArm.texture = robotArmTexture[12];
								robotMouth.texture = robotMouthTexture[0];
								_robotMouth.texture = robotMouthTexture[0];

								_robotBody.SetToOffscreen(graphics.PreferredBackBufferWidth,
																					_robotBody,
																					_robotLeftEye,
																					_robotRightEye,
																					_robotLeg,
																					_controllerPanel,
																					_robotMouth,
																					_robotRightArm,
																					_robotLeftArm);

								_robotLeftEye.texture = robotEyeTexture[0];
								_robotRightEye.texture = robotEyeTexture[0];
								_robotLeg.textureIndex = 0;
								_robotLeg.frameCounter = 0;
								_robotLeftArm.isWaved = false;
								_robotLeftArm.wavesCount = 0;
								_robotLeftArm.waveCompleted = false;
								_robotLeftArm.stop = false;
								_robotLeftArm.frameCounter = 0;
								myMenuStartIndex = 12;

								robotSpeedCounter = 0;
								mySpeed = 15.0f;
								state = GameState.MenuScreen;
							}
						}

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInGame;
						}

						// mySpeed is kept at 15 every free mode frame, so the walk-in after
						// leaving starts fast.
						mySpeed = 15.0f;

						for (int i = 0; i < simonArray.Length; i++)
						{
							simonArray[i].color = Color.Transparent;

							/*	If the DPad or X/Y buttons, are pressed, then the robot's
								mouth flaps, the button's appearance gets brighter,
								and the corresponding sound is played.    
							 */
							if ((i >= 0 && i < 4) || (i >= 8 && i < 12))
							{
								// Buttons and DPad light while held, with the mouth flapping. The
								// sound plays only on the frame the press starts, and the mouth
								// resets on the frame the button is released.
								for (int j = 0; j < 4; j++)
								{
									if (IsAcceptablePad(j) &&
											myGamePadStates[0, j].IsButtonDown(simonArray[i].button))
									{
										simonArray[i].color = Color.White;
										robotMouth.FlipFramesFast(robotMouthTexture);
									}

									if (IsAcceptablePad(j) &&
											myGamePadStates[0, j].IsButtonDown(simonArray[i].button) &&
											myGamePadStates[1, j].IsButtonUp(simonArray[i].button))
									{
										controllerSounds.PlayCue(simonArray[i].sound);
									}

									if (IsAcceptablePad(j) &&
											myGamePadStates[0, j].IsButtonUp(simonArray[i].button) &&
											myGamePadStates[1, j].IsButtonDown(simonArray[i].button))
									{
										robotMouth.frameCounter = 0;
										robotMouth.textureIndex = 0;
										robotMouth.texture = robotMouthTexture[0];
									}
								}
							}

							/*	If the thumbstick is moved, the button's appearance gets brighter,
								the corresponding sound is played, and the robot's mouth flaps 

								Note that the robot's mouth flaps whenever a blue thumbstick ball
								is moved; however, the conditions for detecting thumbstick 
								movement are looser than those for the colored buttons.
							 */
							else if ((i >= 4 && i < 8) || (i >= 12 && i < 16))
							{
								// Thumbsticks use the flag rows the same way: row 0 is the current
								// pick and row 1 the previous one. The sound plays on a
								// false-to-true change and the mouth resets on true-to-false. Row
								// 1 is updated after each button's checks.
								for (int j = 0; j < 4; j++)
								{
									simonArray[i].myPickedFlag[0, j] = simonArray[i].GetThumbstickState(IsAcceptablePad(j),
																																											myGamePadStates[0, j].ThumbSticks.Left,
																																											myGamePadStates[0, j].ThumbSticks.Right,
																																											myGamePadStates[0, j]);
								}

								for (int j = 0; j < 4; j++)
								{
									if (simonArray[i].myPickedFlag[0, j] == true)
									{
										simonArray[i].color = Color.White;
										robotMouth.FlipFramesFast(robotMouthTexture);
									}

									if (simonArray[i].myPickedFlag[0, j] == true &&
										simonArray[i].myPickedFlag[1, j] == false)
									{
										controllerSounds.PlayCue(simonArray[i].sound);
									}

									if (simonArray[i].myPickedFlag[0, j] == false &&
										simonArray[i].myPickedFlag[1, j] == true)
									{
										robotMouth.frameCounter = 0;
										robotMouth.textureIndex = 0;
										robotMouth.texture = robotMouthTexture[0];
									}
								}

								for (int j = 0; j < 4; j++)
								{
									simonArray[i].myPickedFlag[1, j] = simonArray[i].myPickedFlag[0, j];
								}
							}
						}

						break;

					case (GameState.Settings):

						if (IOOperationException == false && device != null &&
							 device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}
						else if (IOOperationException == true && device != null &&
										 device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenuIOOperation;
						}

						// Coming from Credits or a paused game cue, the menu song is restarted.
						if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(menuSong);
							currentBackgroundSound.Play();
						}

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
									 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										 myGamePadStates[1, i].Buttons.B == ButtonState.Released) ||

									(IsAcceptablePad(i) &&
									 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
										 myGamePadStates[1, i].Buttons.Back == ButtonState.Released))
							{
								// Leaving settings saves user data, then goes to the menu with
								// index 3 (the settings button) selected. If the save flagged an
								// I/O failure, the game shows the I/O warning instead.
								myCurrentIndex = 3;
								SaveUserData();
								controllerSounds.PlayCue("menu_dismiss");

								if (IOOperationException == true)
								{
									state = GameState.NoStorageWarningInMenuIOOperation;
								}
								else
								{
									state = GameState.MenuScreen;
								}
							}

							// The Reset option's edge test uses previousGamePadState, which tracks
							// only the controlling pad, not the pressing pad's previous state.
							if (IsAcceptablePad(i) && myCurrentIndex == 2 &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										previousGamePadState.Buttons.A == ButtonState.Released)
							{
								myCurrentIndex = 0;
								state = GameState.Reset;
							}

							if (IsAcceptablePad(i) && myCurrentIndex == 3 &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
							{
								// Pausing the cue lets Credits detect it and start the credits
								// song.
								currentBackgroundSound.Pause();
								state = GameState.Credits;
							}
						}

						// Navigation runs after the input checks, so a selection change takes
						// effect for input on the next frame.
						MenuSelection(settingsMenuButtons.Length - 1, ref myCurrentIndex);
						ButtonHighlightSelect(settingsMenuButtons, 0, 1);

						break;

					case (GameState.Reset):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}

						// Uses resetSelector rather than the main index, so Settings keeps its
						// selection at 2 when the game returns.
						MenuSelection(resetMenuButtons.Length - 1, ref resetSelector);
						ButtonHighlightSelect(resetMenuButtons, ref resetSelector);

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
											myGamePadStates[1, i].Buttons.B == ButtonState.Released) ||

									(IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.Back == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.B == ButtonState.Released))
							{
								myCurrentIndex = 2;
								SaveUserData();
								controllerSounds.PlayCue("menu_dismiss");

								if (IOOperationException == true)
								{
									state = GameState.NoStorageWarningInMenuIOOperation;
								}
								else
								{
									state = GameState.Settings;
								}
							}

							// Option 0 (cancel) or B returns to Settings without touching scores.
							if ((IsAcceptablePad(i) && resetSelector == 0 &&
										 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.A == ButtonState.Released) ||
									(IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed))
							{
								state = GameState.Settings;
							}


							// Confirms the reset. This test checks neither IsAcceptablePad nor the
							// previous state of A.
							if (resetSelector == 1 && myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
							{
								gamer = Gamer.SignedInGamers[controllingPlayer];

								// Only with a connected device and a signed-in controlling player
								// is the table reloaded. It is then rewritten and saved. Otherwise
								// only the displayed high score is zeroed.
								if (device != null && device.IsConnected == true && gamer != null)
								{
									data = GameScore.LoadHighScores(ref IOOperationException,
																									ref data,
																									HighScoresFilename,
																									device);

									// Five entries are overwritten with fixed default names and
									// zero scores, so data must hold at least five entries.
									data.PlayerName[0] = "Morgan";
									data.Score[0] = 0;

									data.PlayerName[1] = "Survivalist";
									data.Score[1] = 0;

									data.PlayerName[2] = "RootFest";
									data.Score[2] = 0;

									data.PlayerName[3] = "BadRadish";
									data.Score[3] = 0;

									data.PlayerName[4] = "SecretLettuce";
									data.Score[4] = 0;

									highestScore = data.Score[0];

									GameScore.SaveHighScores(ref IOOperationException,
																					 ref data,
																					 HighScoresFilename,
																					 device);
								}
								else
								{
									highestScore = 0;
								}

								resetSelector = 0;

								// If there is no storage device, then no warning is given
								if (IOOperationException == true)
								{
									state = GameState.NoStorageWarningInMenuIOOperation;
								}
								else
								{
									state = GameState.ResetConfirmed;

								}
							}
						}

						break;

					case (GameState.ResetConfirmed):

						// Confirmation screen: A or B, pressed this frame, returns to Settings.
						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}

						for (int i = 0; i < 4; i++)
						{
							if ((IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.A == ButtonState.Released) ||
									(IsAcceptablePad(i) &&
										 myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
											 myGamePadStates[1, i].Buttons.B == ButtonState.Released))
							{
								state = GameState.Settings;
							}
						}

						break;

					case (GameState.ExitGame):

						if (device != null && device.IsConnected == false)
						{
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}

						// Shares myCurrentIndex with the main menu; that index was set to 0 when
						// this screen opened.
						MenuSelection(exitGameMenuButtons.Length - 1, ref myCurrentIndex);
						ButtonHighlightSelect(exitGameMenuButtons, ref myCurrentIndex);

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i) &&
									myGamePadStates[0, i].Buttons.B == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.B == ButtonState.Released)
							{
								// Both ways back to the menu reset the eyes to frame 0; B also
								// plays the dismiss cue.
								robotLeftEye.textureIndex = 0;
								robotRightEye.textureIndex = 0;
								robotLeftEye.texture = robotEyeTexture[0];
								robotRightEye.texture = robotEyeTexture[0];
								controllerSounds.PlayCue("menu_dismiss");
								state = GameState.MenuScreen;
							}

							if (IsAcceptablePad(i) && myCurrentIndex == 0 &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed &&
										myGamePadStates[1, i].Buttons.A == ButtonState.Released)
							{
								robotLeftEye.textureIndex = 0;
								robotRightEye.textureIndex = 0;
								robotLeftEye.texture = robotEyeTexture[0];
								robotRightEye.texture = robotEyeTexture[0];
								state = GameState.MenuScreen;
							}

							if (IsAcceptablePad(i) && myCurrentIndex == 1 &&
									myGamePadStates[0, i].Buttons.A == ButtonState.Pressed)
							{
								// User data is saved before the framework is told to exit.
								SaveUserData();
								Exit();
							}
						}

						break;

					case (GameState.Credits):

						if (currentBackgroundSound.IsPaused)
						{
							currentBackgroundSound.Stop(AudioStopOptions.Immediate);
							currentBackgroundSound = backgroundSounds.GetCue(creditSong);
							currentBackgroundSound.Play();
						}


						// Removing storage pauses the credits song and opens the menu storage
						// warning.
						if (device != null && device.IsConnected == false)
						{
							currentBackgroundSound.Pause();
							previousState = state;
							state = GameState.NoStorageWarningInMenu;
						}

						for (int i = 0; i < 4; i++)
						{
							if (IsAcceptablePad(i))
							{
								// B held on any acceptable pad returns to Settings. Pausing the
								// cue lets Settings restart the menu song.
								if (myGamePadStates[0, i].IsButtonDown(Buttons.B))
								{
									currentBackgroundSound.Pause();
									state = GameState.Settings;
								}
							}
						}

						break;

					case (GameState.StorageSelection):

						// This screen reads only the controlling pad through gamePadState and
						// previousGamePadState.
						if (gamePadState.Buttons.A == ButtonState.Pressed &&
								previousGamePadState.Buttons.A == ButtonState.Released)
						{
							if (Guide.IsVisible == false && GameSaveRequested == false)
							{
								GameSaveRequested = true;
								result = Guide.BeginShowStorageDeviceSelector(controllingPlayer, null, null);
							}
						}

						if (gamePadState.Buttons.B == ButtonState.Pressed &&
								previousGamePadState.Buttons.B == ButtonState.Released)
						{
							if (Guide.IsVisible == false)
							{
								device = null;
								// The B path starts a selector that reports through the GetDevice
								// callback with this string as its state, instead of through
								// result.
								stateobj = "GetDevice for Player One";

								Guide.BeginShowStorageDeviceSelector(controllingPlayer,
																										 new AsyncCallback(GetDevice),
																										 stateobj);
							}
						}

						// Loads scores and settings as on the title screen. A null or disconnected
						// device leaves the state unchanged. The request flag is cleared in both
						// cases so A can retry.
						if (GameSaveRequested == true && result.IsCompleted == true)
						{
							device = Guide.EndShowStorageDeviceSelector(result);

							if (device != null && device.IsConnected == true)
							{
								data = GameScore.LoadHighScores(ref IOOperationException,
																								ref data,
																								HighScoresFilename,
																								device);

								userData = GameData.LoadGameUserData(ref IOOperationException,
																										 ref userData,
																										 GameDataFilename,
																										 device);

								highestScore = data.Score[0];

								musicVolume = userData.MusicVolumeSetting;
								soundVolume = userData.SoundVolumeSetting;
								isFreeModeLocked = userData.IsFreeModeLocked;

								if (isFreeModeLocked == true)
								{
									menuButtons[2] = new MenuButton(Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
																									Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
																									menuButtonVector.X,
																									menuButtons[1].rectangle.Bottom,
																									menuRectangle,
																									menuBackground.Width);
								}

								settingsMenuButtons[0].UpdateAudioInput(ref musicVolume, musicCategory, gamePadState);
								settingsMenuButtons[1].UpdateAudioInput(ref soundVolume, soundCategory, gamePadState);

								pauseMenuButtons[2].UpdateAudioInput(ref musicVolume, musicCategory, gamePadState);
								pauseMenuButtons[3].UpdateAudioInput(ref soundVolume, soundCategory, gamePadState);

								pauseMenuButtons_Trial[2].UpdateAudioInput(ref musicVolume, musicCategory, gamePadState);
								pauseMenuButtons_Trial[3].UpdateAudioInput(ref soundVolume, soundCategory, gamePadState);

								if (Guide.IsTrialMode == false && gamePurchased == false)
								{
									CreateNonTrialMenuButtons();
									myCurrentIndex = 0;
								}

								state = GameState.MenuScreen;
							}

							GameSaveRequested = false;
						}

						break;

					case (GameState.InitialStrum):

						changeCounter++;

						// Sweeps the buttons from autoCounter down to 0. Each step lights one
						// button on frames 4 to 7 of an 8-frame cycle. Starting at 15, a sweep
						// covers 16 buttons in 128 frames.
						if (changeCounter >= 4 && changeCounter < 8)
						{
							simonArray[autoCounter].color = Color.White;
						}

						if (changeCounter == 8)
						{
							simonArray[autoCounter].color = Color.Transparent;
						}

						if (changeCounter == 8)
						{
							changeCounter = 0;

							if (autoCounter > 0)
							{
								simonArray[autoCounter].color = Color.Transparent;
								autoCounter--;
								state = GameState.InitialStrum;
							}
							else
							{
								// At the end of a sweep autoCounter goes back to 15. If the left
								// arm is at texture index 0 the countdown starts; otherwise
								// another sweep runs.
								autoCounter = 15;
								simonArray[autoCounter].color = Color.Transparent;
								changeCounter = 0;

								if (robotLeftArm.textureIndex == 0)
								{
									controllerSounds.PlayCue("vo_getready");
									state = GameState.GetReady;
								}
							}
						}

						break;
				}
			}

			// Stored last, so every handler above compared against the previous frame. Moving this
			// earlier would make every pressed-this-frame test fail.
			previousMouseState = mouseState;
			previousGamePadState = gamePadState;

			// Copies this frame's pad states into row 1. On the next Update, row 1 holds these
			// values while row 0 is refilled.
			myGamePadStates[1, 0] = myGamePadStates[0, 0];
			myGamePadStates[1, 1] = myGamePadStates[0, 1];
			myGamePadStates[1, 2] = myGamePadStates[0, 2];
			myGamePadStates[1, 3] = myGamePadStates[0, 3];

			// The XACT audio engine must be updated each frame to process cues and the global
			// variable changes made above.
			audio.Update();

			base.Update(gameTime);
		}
	}
}
