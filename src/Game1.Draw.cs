/*
 * Renders one frame of the game by overriding the XNA Draw method, choosing what to draw from the
 * current GameState value held in state. Everything goes through a single SpriteBatch that is
 * begun at the top and ended at the bottom. A series of independent if blocks each paint one
 * state's background, robot, button panel, score text and dialog boxes. Overlays that do not
 * depend on a single state are drawn after the state blocks: the pause box, the storage
 * confirmation box and the "WATCH THE BUTTONS" alert. Because the batch is deferred, the order of
 * these blocks and calls decides which sprites appear on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Lodestar1000
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        //handles all graphics calls
        protected override void Draw(GameTime gameTime)
        {            
            // The screen is cleared to black first, so any area that the backgrounds do not cover
            // stays black for this frame.
            graphics.GraphicsDevice.Clear(Color.Black);
            // Deferred sort mode keeps sprites in the order of the Draw calls, so each later call
            // paints over earlier ones, and the whole layering in this method depends on call
            // order. AlphaBlend lets transparent parts of textures, such as the stacked panel
            // layers, show what is underneath.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //Important vector for score scaling
            float SCALE_X = (float)menuRectangle.Width / (float)menuBackground.Width;
            // The ratio of the on-screen menu rectangle to the menu background texture's native
            // size scales every DrawString below, so text shrinks or grows with the screen. For
            // example, a 1280-wide rectangle over a 1920-wide texture gives SCALE_X = 1280 / 1920,
            // about 0.667, and text is drawn at two thirds of its font size horizontally.
            float SCALE_Y = (float)menuRectangle.Height / (float)menuBackground.Height;
            Vector2 textScalingVector = new Vector2(SCALE_X, SCALE_Y);
            // A zero origin means each text position vector below marks the top-left corner of the
            // string, and scaling is applied from that corner.
            Vector2 textOrigin = new Vector2(0, 0);

            //STATE GETPLAYERINPUT
            if (state == GameState.GetPlayerInput)
            {
                // In the input-gathering state, the start button's tint is built from its color
                // with its own alpha value replaced, so changing startButtonObj.alpha fades the
                // button.
                spriteBatch.Draw(getPlayerInputBackground, menuRectangle, Color.White);
        
                  //draw start button
                        spriteBatch.Draw(startButtonObj.texture, startButtonObj.rectangle,
                            new Color(startButtonObj.color, startButtonObj.alpha));

                // The storage confirmation box and its buttons are drawn on top of the start
                // screen only while showStorageWarning is set. Each button uses its own color, so
                // selection highlighting comes from whatever sets mb.color.
                if (showStorageWarning == true)
                {
                    spriteBatch.Draw(storageConfirmationBox.texture, storageConfirmationBox.rectangle, Color.White);
                    foreach (MenuButton mb in storageConfirmationBoxButtons)
                    {
                        spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                    }


                }
            }

            //STATE STORAGESELECTIONWARNING
            if (state == GameState.StorageSelectionWarning)
            {
                // This state shows the same start button and storage box as the input state, but
                // over a gray-tinted menu background. A Gray tint multiplies the texture's colors
                // and darkens them, which pushes the background behind the dialog.
                spriteBatch.Draw(menuBackground, menuRectangle, Color.Gray);
  
                  //draw start button
                        spriteBatch.Draw(startButtonObj.texture, startButtonObj.rectangle, 
                            new Color (startButtonObj.color, startButtonObj.alpha));

                spriteBatch.Draw(storageConfirmationBox.texture, storageConfirmationBox.rectangle, Color.White );
                foreach (MenuButton mb in storageConfirmationBoxButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                }
         
            }

            //STATE MENUSCREEN
            if (state == GameState.MenuScreen)
            {

              
                //draw the score and the menu background, grayed out if the guide is visible
                if (!Guide.IsVisible)
                {
                    // When the system guide overlay is not showing, the menu background and high
                    // score are drawn at full brightness. The else branch below draws the same
                    // items in gray while the guide is up, so the menu looks inactive.
                    spriteBatch.Draw(menuBackground, menuRectangle, Color.White);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(),
                        score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                }
                else if (Guide.IsVisible)
                {
                    spriteBatch.Draw(menuBackground, menuRectangle, Color.Gray);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(),
                        score.lowScreenRightVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                }

                //draw the menu buttons
                foreach (MenuButton mb in menuButtons)
                {
                    // Guide.IsVisible is read again for each button, so every button follows the
                    // same full-color or gray rule as the background above.
                    if (!Guide.IsVisible)
                    {

                        spriteBatch.Draw(mb.texture, mb.rectangle, Color.White);
                    }
                    else if (Guide.IsVisible)
                    {
                        spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                    }

                }

         
                //draw the first menu robot
                spriteBatch.Draw(_robotLeg.texture, _robotLeg.rectangle, _robotLeg.color);

                // The robot parts are layered in a fixed order: the leg goes under the body, then
                // the controller panel, mouth, eyes and arms on top. Reordering these calls
                // changes which part covers which. Each part supplies its own tint through its
                // color field.
                spriteBatch.Draw(_robotBody.texture, _robotBody.rectangle, _robotBody.color);

                spriteBatch.Draw(_controllerPanel.texture, _controllerPanel.rectangle, _controllerPanel.color);

                spriteBatch.Draw(_robotMouth.texture, _robotMouth.rectangle, _robotMouth.color);

                spriteBatch.Draw(_robotLeftEye.texture, _robotLeftEye.rectangle, _robotLeftEye.color);

                spriteBatch.Draw(_robotRightEye.texture, _robotRightEye.rectangle, _robotRightEye.color);

                spriteBatch.Draw(_robotRightArm.texture, _robotRightArm.rectangle, _robotRightArm.color);

                // The left arm uses the longer Draw overload only to mirror the texture
                // horizontally. A null source rectangle means the whole texture, with no rotation,
                // a top-left origin and layer depth 0, which deferred mode ignores for ordering.
                spriteBatch.Draw(_robotLeftArm.texture, _robotLeftArm.rectangle, null,
                    _robotLeftArm.color, 0.0f, new Vector2(0,0), SpriteEffects.FlipHorizontally, 0.0f);

            

            }

            //STATE HELPSCREEN
            if (state == GameState.HelpScreen)
            {
                // The help screen grays out the menu background and menu buttons, then draws the
                // instruction box untinted last so it sits on top at full brightness.
                spriteBatch.Draw(menuBackground, menuRectangle, Color.Gray );
                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                    spriteBatch.Draw(instructionBox.texture, instructionBox.rectangle, Color.White);
      
            }

            //STATE PREMATUREUNLOCK
            if (state == GameState.PrematureUnlock)
            {
                // The premature-unlock message uses the same pattern as the help screen: gray menu
                // and buttons underneath, and prematureUnlockBox in full color on top.
                spriteBatch.Draw(menuBackground, menuRectangle, Color.Gray);
                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                spriteBatch.Draw(prematureUnlockBox.texture, prematureUnlockBox.rectangle, Color.White);

            }

            //STATE TRANSITIONTOPLAY
            if (state == GameState.TransitionToPlay)
            {
                // The transition to play shows the menu background and robot without menu buttons
                // or the high score. Each robot part still takes its own color, so anything that
                // changes those colors during the transition shows up here.
                spriteBatch.Draw(menuBackground, menuRectangle, Color.White);

                //draw the first menu robot
                spriteBatch.Draw(_robotLeg.texture, _robotLeg.rectangle, _robotLeg.color);

                spriteBatch.Draw(_robotBody.texture, _robotBody.rectangle, _robotBody.color);

                spriteBatch.Draw(_controllerPanel.texture, _controllerPanel.rectangle, _controllerPanel.color);

                spriteBatch.Draw(_robotMouth.texture, _robotMouth.rectangle, _robotMouth.color);

                spriteBatch.Draw(_robotLeftEye.texture, _robotLeftEye.rectangle, _robotLeftEye.color);

                spriteBatch.Draw(_robotRightEye.texture, _robotRightEye.rectangle, _robotRightEye.color);

                spriteBatch.Draw(_robotRightArm.texture, _robotRightArm.rectangle, _robotRightArm.color);

                spriteBatch.Draw(_robotLeftArm.texture, _robotLeftArm.rectangle, null,
                    _robotLeftArm.color, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);

               
            }

            ////
            //DRAWING STATES DURING GAMEPLAY
            ////

            //STATE INITIALSTRUM
            if (state == GameState.InitialStrum)
            {
                // Gameplay states draw gameBackground into gameViewPortRectangle instead of
                // menuRectangle. DrawRobot presumably draws the in-game robot, and it comes before
                // the button panel so the panel layers sit over it.
                spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                DrawRobot();

                // This loop runs from index 15 down to 0, so higher indices are painted first,
                // under lower ones. Other states draw 0 through 15 in ascending order.
                // simonArray must hold at least 16 entries.
                for (int i = 15; i >= 0; i--)
                {
                    // Every simonArray entry is stretched over the same controllerPanel.rectangle,
                    // so the 16 entries are full-panel layers stacked on one spot. AlphaBlend lets
                    // transparent regions of each layer show the ones beneath, and each entry's
                    // color field sets its tint.
                    spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                }
               

            }

            //STATE GETFIRSTNUMBER
            if (state == GameState.GetFirstNumber)
            {
                // While the first number is chosen, only the background and robot appear: no
                // button panel and no score text.
                spriteBatch.Draw(gameBackground, gameViewPortRectangle, Color.White);

                DrawRobot();

            }

            //STATE RAISEARMONE
            if (state == GameState.LodestarArmRaise ||
                state == GameState.LodestarArmRaiseFree)
            {
                // Both arm-raise states draw the robot the same way and differ only in the
                // backdrop: the normal game background, or freeModeBackground for the free-play
                // variant.
                if (state == GameState.LodestarArmRaise)
                {
                    spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);
                }
                else
                {
                    spriteBatch.Draw(freeModeBackground, gameViewPortRectangle,
                            Color.White);
                }


                //Draw the robot
               DrawRobot();

               
            }


            //STATE CONTROLLERFLIP
            if (state == GameState.ControllerFlip)
            {

                spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                // During play the current round text is drawn at the lower left and the all-time
                // high score at the lower right. Both positions come from the score object and
                // both use the shared text scale.
                spriteBatch.DrawString(gameFont, score.roundString,
                    score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                spriteBatch.DrawString(gameFont, highestScore.ToString(),
                    score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                DrawRobot();

                 //draw the SIMON panel, which contains all the individual push buttons
                for (int i = 0; i < 16; i++)
                {
                    // The button panel is drawn from index 0 up to 15, so a higher index covers a
                    // lower one wherever both layers are opaque.
                    spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                }


                //draw the level
                if (blipping == true)
                {
                    // The level indicator is drawn only while blipping is true, so toggling that
                    // flag from frame to frame makes it flash. It is drawn after the panel, so it
                    // appears on top of it.
                    spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
                }



               

            }

             //STATES GETNEXTNUMBER AND GETREADY COMBINED, GET NEXT NUMBER, BECAUSE THE GRAPHICS ARE THE SAME
            if (state == GameState.GetNextNumber ||
                state == GameState.GetReady)
            {
                // GetNextNumber and GetReady share one block, so any visual change here affects
                // both states.
                spriteBatch.Draw(gameBackground, gameViewPortRectangle, Color.White);

                spriteBatch.DrawString(gameFont, score.roundString,
                    score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                spriteBatch.DrawString(gameFont, highestScore.ToString(), 
                    score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                DrawRobot();

                for (int i = 0; i < 16; i++)
                {
                    spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                }


                //draw the level
                if (blipping == true)
                {
                    spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
                }
            }

            //STATE LODESTARSTURN
            if (state == GameState.LodestarsTurn )
            {
               

                // While paused, the full-color scene is replaced entirely by
                // DrawRobotPausedGrayness. The pause box itself is added later, in the shared
                // paused block near the end of this method.
                if (!paused)
                {
                    spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                    DrawRobot();

                    for (int i = 0; i < 16; i++)
                    {
                        spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                    }

                    spriteBatch.DrawString(gameFont, score.roundString,
                        score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(), 
                        score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                }
                else
                {
                        // The background texture is passed in so that the paused rendering matches
                        // the state: gameBackground here, freeModeBackground in free mode.
                        DrawRobotPausedGrayness(gameBackground);

                }

                //draw the level
                if (blipping == true)
                {
                    // This check sits outside the paused if/else, so the level indicator can still
                    // flash over the grayed paused scene.
                    spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
                }
                
            }

            //STATES PLAYERTURN AND LODESTARWAIT COMBINED, FOR PLAYERS TURN, BECAUSE THEIR GRAPHICS ARE THE SAME
            if (state == GameState.PlayerTurn ||
                state == GameState.LodestarWait)
            {
                
                if (!paused)
                {
                    spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                    DrawRobot();

                    for (int i = 0; i < 16; i++)
                    {
                        spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                    }

                    spriteBatch.DrawString(gameFont, score.roundString,
                        score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(),
                        score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                    // The hint arrow appears only during the player's turn or the wait state, and
                    // only while not paused. Like the start button, its tint combines its color
                    // with a separate alpha value, so the arrow can fade.
                    if (hintArrowActivated == true)
                    {
                        //draw the hint stuff
                    spriteBatch.Draw(hintArrow.texture, hintArrow.rectangle,
                        new Color(hintArrow.color, hintArrow.alpha));
                    }

                }
                else
                {
                    
                        
                        // Paused player-turn frames reuse the same grayed rendering as Lodestar's
                        // turn. The hint arrow is not drawn in this branch.
                        DrawRobotPausedGrayness(gameBackground);

                    
                }


                
                
            } 

            //STATE LEVELUP
            if (state == GameState.LevelUpTransition)
            {
                // The level-up transition draws the full play scene with both scores and the
                // panel, plus the flashing level indicator on top.
                spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                spriteBatch.DrawString(gameFont, score.roundString,
                    score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                spriteBatch.DrawString(gameFont, highestScore.ToString(),
                    score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                DrawRobot();

                for (int i = 0; i < 16; i++)
                {
                    spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                }

                //draw level blip
                if (blipping == true)
                {
                    spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
                }


            }

            //STATE GAMELOST
            if (state == GameState.GameLost)
            {

                spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.White);

                spriteBatch.DrawString(gameFont, score.roundString,
                    score.lowScreenLeftVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                spriteBatch.DrawString(gameFont, highestScore.ToString(), 
                    score.lowScreenRightVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                // With a zero origin, highScreenMiddleVector is the top-left corner of the "GAME
                // OVER" text, not its center. No button panel is drawn in this state.
                spriteBatch.DrawString(gameFont, "GAME OVER",
                    score.highScreenMiddleVector, Color.White, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                DrawRobot();


            }

            //STATE FREEMODE
            if (state == GameState.FreeMode)
            {

                // Free mode draws the panel without any score text, over freeModeBackground. When
                // paused, it falls back to the grayed rendering with the free-mode backdrop.
                if (!paused)
                {
                    spriteBatch.Draw(freeModeBackground, gameViewPortRectangle,
                            Color.White);
      
                    DrawRobot();

                    for (int i = 0; i < 16; i++)
                    {
                        spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, simonArray[i].color);
                    }

                }
                else
                {
                    
                        DrawRobotPausedGrayness(freeModeBackground);
                    
                }



            }

            //STATE SETTINGS
            if (state == GameState.Settings)
            {
                // The settings dialog grays out the menu and its buttons, then draws settingsBox
                // and its slider buttons at their own colors on top.
                spriteBatch.Draw(menuBackground, menuRectangle,
                    Color.Gray);

                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                spriteBatch.Draw(settingsBox.texture, settingsBox.rectangle, Color.White);

                //draw the slider buttons
                foreach (MenuButton mb in settingsMenuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                }

                //draw the volume strings in settings
                spriteBatch.DrawString(menuFont, settingsMenuButtons[0].volumeString,
                        settingsMenuButtons[0].volumeStringPosition, settingsMenuButtons[0].gameFontColor,
                            0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                // The first two entries of settingsMenuButtons carry volume strings, so that list
                // needs at least two entries. The strings are drawn after the buttons, so they
                // appear over them, in menuFont, each with its own position and color.
                spriteBatch.DrawString(menuFont, settingsMenuButtons[1].volumeString,
                        settingsMenuButtons[1].volumeStringPosition, settingsMenuButtons[1].gameFontColor,
                            0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);


            }

            //STATE RESET
            if (state == GameState.Reset)
            {
                spriteBatch.Draw(menuBackground, menuRectangle,
                    Color.Gray);

                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                // In the reset dialog, both the score box and its buttons take their own colors,
                // so they can show highlights while the menu behind them is gray.
                spriteBatch.Draw(resetScoreBox.texture, resetScoreBox.rectangle, resetScoreBox.color);
                foreach (MenuButton mb in resetMenuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                }

            }

            //STATE RESETCONFIRMED
            if (state == GameState.ResetConfirmed)
            {
                spriteBatch.Draw(menuBackground, menuRectangle,
                    Color.Gray);

                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                // After confirmation, the reset box and its buttons are also grayed, and
                // resetConfirmation is drawn last so it is the only bright element.
                spriteBatch.Draw(resetScoreBox.texture, resetScoreBox.rectangle, Color.Gray);
                foreach (MenuButton mb in resetMenuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                //DRAW THE CONFIRMED BOX
                spriteBatch.Draw(resetConfirmation.texture, resetConfirmation.rectangle, resetConfirmation.color);
                

            }

            //STATE CREDITS
            if (state == GameState.Credits)
            {
                // The credits screen is only creditsBackground stretched over the menu rectangle:
                // no buttons, score or robot.
                spriteBatch.Draw(creditsBackground, menuRectangle,
                Color.White);
 

            }

            //STATE EXIT GAME
            if (state == GameState.ExitGame)
            {
                // The exit confirmation follows the dialog pattern used elsewhere: gray menu and
                // buttons, exitGameBox untinted on top, and its buttons with their own colors.
                spriteBatch.Draw(menuBackground, menuRectangle,
                    Color.Gray);

                foreach (MenuButton mb in menuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
                }

                spriteBatch.Draw(exitGameBox.texture, exitGameBox.rectangle, Color.White);
                foreach (MenuButton mb in exitGameMenuButtons)
                {
                    spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                }

            }

            //PAUSED FOR ALL GAME STATES
            if (paused)
            {
                         // This block runs after every state block and checks only paused, not
                         // state. Whenever paused is set, the pause box lands on top of whatever
                         // the state drew.
                         spriteBatch.Draw(pauseBox.texture, pauseBox.rectangle, pauseBox.color);

       
                               // The full and trial builds show different pause button lists,
                               // chosen each frame from Guide.IsTrialMode. Only one of the two
                               // lists is drawn.
                               if (!Guide.IsTrialMode)
                               {
                                   foreach (MenuButton mb in pauseMenuButtons)
                                   {
                                       spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                                   }
                               }
                               else if (Guide.IsTrialMode == true)
                               {
                                   foreach (MenuButton mb in pauseMenuButtons_Trial)
                                   {
                                       spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                                   }
                               }

                               //draw the volume text strings in pause
                               if (!Guide.IsTrialMode)
                               {
                                   // Entries 2 and 3 of the selected pause list carry the two
                                   // volume strings, so each of pauseMenuButtons and
                                   // pauseMenuButtons_Trial needs at least four entries whenever
                                   // it can be shown. The strings are drawn after the buttons so
                                   // they appear over them.
                                   spriteBatch.DrawString(menuFont, pauseMenuButtons[2].volumeString,
                        pauseMenuButtons[2].volumeStringPosition, pauseMenuButtons[2].gameFontColor,
                            0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                                   spriteBatch.DrawString(menuFont, pauseMenuButtons[3].volumeString,
                                           pauseMenuButtons[3].volumeStringPosition, pauseMenuButtons[3].gameFontColor,
                                               0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                               }
                               else if (Guide.IsTrialMode == true)
                               {
                                   spriteBatch.DrawString(menuFont, pauseMenuButtons_Trial[2].volumeString,
                        pauseMenuButtons_Trial[2].volumeStringPosition, pauseMenuButtons_Trial[2].gameFontColor,
                            0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                                   spriteBatch.DrawString(menuFont, pauseMenuButtons_Trial[3].volumeString,
                                           pauseMenuButtons_Trial[3].volumeStringPosition, pauseMenuButtons_Trial[3].gameFontColor,
                                               0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
                               }

               

                //DRAW THE EXIT MENU/BUTTONS IF NECESSARY
                if (exitMenuIsUp)
                {
                    // The exit box is checked only inside the paused block, so exitMenuIsUp has no
                    // visible effect unless the game is also paused. It is drawn after the pause
                    // buttons and covers them.
                    spriteBatch.Draw(exitBox.texture, exitBox.rectangle, exitBox.color);
                    foreach (MenuButton mb in exitMenuButtons)
                    {
                        spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
                    }
                }
            }

            //STATE HELP SCREEN IN GAME
            if (state == GameState.HelpScreenInGame)
            {
                //draw a gray background and a drawn robot with no animation
                spriteBatch.Draw(gameBackground, gameViewPortRectangle,
                            Color.Gray);

                //Draw the robot
                DrawRobotPausedGrayness(gameBackground);

                // The in-game help screen grays the controller panel as a single texture instead
                // of the 16 simonArray layers, along with gray score text.
                spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, Color.Gray);    
                 spriteBatch.DrawString(gameFont, score.roundString,
                     score.lowScreenLeftVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                 spriteBatch.DrawString(gameFont, highestScore.ToString(),
                     score.lowScreenRightVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                 if (blipping == true)
                 {
                     //draw the level
                     spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
                 }
                 // The instruction box goes last, above the grayed scene and the level indicator.
                 spriteBatch.Draw(instructionBox.texture, instructionBox.rectangle, Color.White);

            }

               //STATE NOSTORAGEWARNINGINMENU
             if (state == GameState.NoStorageWarningInMenu)
            {
                // In the storage-warning state, previousState decides the backdrop: the credits
                // background if the warning came from the credits screen, otherwise the full menu
                // scene. The whole backdrop is tinted HotPink so it stands apart from the
                // gray-tinted dialogs.
                if (previousState == GameState.Credits)
                {
                    spriteBatch.Draw(creditsBackground, menuRectangle, Color.HotPink);

                }
                else
                {
                    spriteBatch.Draw(menuBackground, menuRectangle, Color.HotPink);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(),
                        score.lowScreenRightVector, Color.HotPink, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                    //draw the menu buttons
                    foreach (MenuButton mb in menuButtons)
                    {
                        spriteBatch.Draw(mb.texture, mb.rectangle, Color.HotPink);
                    }


                    //draw the first menu robot
                    spriteBatch.Draw(_robotLeg.texture, _robotLeg.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotBody.texture, _robotBody.rectangle, Color.HotPink);

                    spriteBatch.Draw(_controllerPanel.texture, _controllerPanel.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotMouth.texture, _robotMouth.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotLeftEye.texture, _robotLeftEye.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotRightEye.texture, _robotRightEye.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotRightArm.texture, _robotRightArm.rectangle, Color.HotPink);

                    spriteBatch.Draw(_robotLeftArm.texture, _robotLeftArm.rectangle, null,
                        Color.HotPink, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
                }

                // The storage confirmation box and its buttons are drawn over either backdrop. The
                // buttons use their own colors.
                spriteBatch.Draw(storageConfirmationBox.texture, storageConfirmationBox.rectangle, Color.White);
                foreach (MenuButton mb in storageConfirmationBoxButtons)
                {
                   spriteBatch.Draw(mb.texture,mb.rectangle,mb.color);
                        
                 }
            }

             //STATE NOSTORAGEWARNINGINMENUIOOPERATION
        if (state == GameState.NoStorageWarningInMenuIOOperation)
        {
                // This variant for a storage loss during a read or write uses the same backdrop
                // choice as the state above, tinted Firebrick instead of HotPink.
                if (previousState == GameState.Credits)
                {
                    spriteBatch.Draw(creditsBackground, menuRectangle, Color.Firebrick);

                }
                else
                {
                    spriteBatch.Draw(menuBackground, menuRectangle, Color.Firebrick);

                    spriteBatch.DrawString(gameFont, highestScore.ToString(),
                        score.lowScreenRightVector, Color.Firebrick, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

                    //draw the menu buttons
                    foreach (MenuButton mb in menuButtons)
                    {
                        spriteBatch.Draw(mb.texture, mb.rectangle, Color.Firebrick);
                    }


                    //draw the first menu robot
                    spriteBatch.Draw(_robotLeg.texture, _robotLeg.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotBody.texture, _robotBody.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_controllerPanel.texture, _controllerPanel.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotMouth.texture, _robotMouth.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotLeftEye.texture, _robotLeftEye.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotRightEye.texture, _robotRightEye.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotRightArm.texture, _robotRightArm.rectangle, Color.Firebrick);

                    spriteBatch.Draw(_robotLeftArm.texture, _robotLeftArm.rectangle, null,
                        Color.Firebrick, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
                }
                // Here a single message box is drawn with no buttons, unlike the HotPink state,
                // which shows the confirmation box with its buttons.
                spriteBatch.Draw(storageWarningInMenuDuringIOOperation.texture, storageWarningInMenuDuringIOOperation.rectangle, Color.White);

      
         }

            //STATE NOSTORAGEWARNINGINGAME
        if (state == GameState.NoStorageWarningInGame)
        {
            // The background is grayed, but DrawRobot is called instead of the paused variant. The
            // controller panel keeps its own color, unlike the gray panel in the help and purchase
            // screens.
            spriteBatch.Draw(gameBackground, gameViewPortRectangle, Color.Gray);
            DrawRobot();
            spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, controllerPanel.color);
            spriteBatch.DrawString(gameFont, score.roundString,
                     score.lowScreenLeftVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(gameFont, highestScore.ToString(),
                score.lowScreenRightVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

             if (blipping == true)
             {
                 //draw the level
                 spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
             }

            spriteBatch.Draw(storageWarningBoxInGame.texture, storageWarningBoxInGame.rectangle, Color.White);
       
      

      
        }

        //STATE NOSTORAGEWARNINGINGAMEIOOPERATION
        if (state == GameState.NoStorageWarningInGameIOOperation ||
            state == GameState.NoStorageWarningInGameLostIOOperation)
        {
            // Two in-game storage states share this LimeGreen-tinted rendering, which also tints
            // the level indicator. The message box is the same
            // storageWarningInMenuDuringIOOperation texture used by the menu variant.
            spriteBatch.Draw(gameBackground, gameViewPortRectangle, Color.LimeGreen);
            DrawRobot();
            spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, controllerPanel.color);
            spriteBatch.DrawString(gameFont, score.roundString,
                score.lowScreenLeftVector, Color.LimeGreen, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(gameFont, highestScore.ToString(),
                score.lowScreenRightVector, Color.LimeGreen, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            if (blipping == true)
            {
                //draw the level
                spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.LimeGreen);
            }

            spriteBatch.Draw(storageWarningInMenuDuringIOOperation.texture, storageWarningInMenuDuringIOOperation.rectangle, Color.White);



        }


        //STATE NOPURCHASEPOWERINMENU
        if (state == GameState.NoPurchasePowerInMenu)
        {
            // When a purchase cannot be made from the menu, the full menu scene, including the
            // robot, is grayed out, and the sign-in box is drawn untinted on top.
            spriteBatch.Draw(menuBackground, menuRectangle, Color.Gray);

            spriteBatch.DrawString(gameFont, highestScore.ToString(),
                score.lowScreenRightVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            //draw the menu buttons
            foreach (MenuButton mb in menuButtons)
            {
                spriteBatch.Draw(mb.texture, mb.rectangle, Color.Gray);
            }


            //draw the first menu robot
            spriteBatch.Draw(_robotLeg.texture, _robotLeg.rectangle, Color.Gray);

            spriteBatch.Draw(_robotBody.texture, _robotBody.rectangle, Color.Gray);

            spriteBatch.Draw(_controllerPanel.texture, _controllerPanel.rectangle, Color.Gray);

            spriteBatch.Draw(_robotMouth.texture, _robotMouth.rectangle, Color.Gray);

            spriteBatch.Draw(_robotLeftEye.texture, _robotLeftEye.rectangle, Color.Gray);

            spriteBatch.Draw(_robotRightEye.texture, _robotRightEye.rectangle, Color.Gray);

            spriteBatch.Draw(_robotRightArm.texture, _robotRightArm.rectangle, Color.Gray);

            spriteBatch.Draw(_robotLeftArm.texture, _robotLeftArm.rectangle, null,
                Color.Gray, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);


            // noPuchasePowerSigninBox is also used by the in-game purchase state below.
            spriteBatch.Draw(noPuchasePowerSigninBox.texture,noPuchasePowerSigninBox.rectangle, Color.White);
        }
        

        //STATE NOPURCHASEPOWERINGAME
            if (state == GameState.NoPurchasePowerInGame)
        {
            // The in-game purchase message uses the paused robot rendering and a gray panel, with
            // the same sign-in box drawn last.
            spriteBatch.Draw(gameBackground, gameViewPortRectangle, Color.Gray);
            DrawRobotPausedGrayness(gameBackground);
            spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, Color.Gray);
            spriteBatch.DrawString(gameFont, score.roundString,
                score.lowScreenLeftVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            spriteBatch.DrawString(gameFont, highestScore.ToString(),
                score.lowScreenRightVector, Color.Gray, 0.0f, textOrigin, textScalingVector, SpriteEffects.None, 0.0f);

            if (blipping == true)
            {
                //draw the level
                spriteBatch.Draw(levelObject.texture, levelObject.rectangle, Color.White);
            }

            spriteBatch.Draw(noPuchasePowerSigninBox.texture, noPuchasePowerSigninBox.rectangle, Color.White);



        }



           //DRAW THE STORAGE CONFIRMATION BOX IF NECESSARY
        if (showStorageWarning == true)
        {
            // This check follows the paused block and all the state blocks, so a raised storage
            // confirmation covers the pause menu and any state scene. In GetPlayerInput the same
            // box is also drawn earlier, within that state's block.
            spriteBatch.Draw(storageConfirmationBox.texture, storageConfirmationBox.rectangle, Color.White);
            foreach (MenuButton mb in storageConfirmationBoxButtons)
            {
                spriteBatch.Draw(mb.texture, mb.rectangle, mb.color);
            }
        }
     

        //DRAW THE WATCH THE BUTTONS ALERT IF NECESSARY
            if (watchButtonWarningIsUp)
            {
                // The alert is drawn near the end of the method, so it appears above every state
                // scene and overlay except nothing drawn after it.
                string watchButtonWarning = "WATCH THE BUTTONS";
                float alertWidth = alertFont.MeasureString(watchButtonWarning).X;
                // The x position subtracts half the measured string width from the menu's center x
                // to center the text. For example, a center of 640 and a measured width of 300
                // give x = 490. The y position is the bottom edge of score.upperMiddleRectangle,
                // which places the text just below that area.
                Vector2 alertVector = new Vector2(menuRectangle.Center.X - (alertWidth/2),
                    score.upperMiddleRectangle.Bottom);
                spriteBatch.DrawString(alertFont, watchButtonWarning, alertVector, Color.White, 0.0f,
                       textOrigin, textScalingVector, SpriteEffects.None, 0.0f);
            }


        // End submits the deferred batch, so nothing appears until this call. Every Begin in this
        // method must be matched here before the next frame's Begin.
        spriteBatch.End();
        // The base Draw call lets the framework draw any registered drawable components after the
        // batch above has been submitted.
        base.Draw(gameTime);
        }
    }
}
