/*
 * Declares the game's phase and controller-section enums and draws the robot from its part
 * sprites, either in their own colors or all tinted gray behind a grayed background. Both draw
 * methods only queue sprites on the shared spriteBatch, so they must run between its Begin and End
 * calls. Parts are layered in call order: body, controller panel, mouth, eyes, then arms.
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
        /// <summary>
        /// Lists every phase the game can be in, from the intro and storage prompts through menus
        /// and the two turns to exit. Nothing in this enum limits which phase may follow which.
        /// </summary>
        public enum GameState
        {
            IntroScreen,
            GetPlayerInput,
            StorageSelection,
            StorageSelectionWarning,
            NoStorageWarningInMenu,
            NoStorageWarningInMenuIOOperation,
            NoStorageWarningInGame,
            NoStorageWarningInGameIOOperation,
            NoStorageWarningInGameLostIOOperation,
            NoPurchasePowerInMenu,
            NoPurchasePowerInGame,
            MenuScreen,
            HelpScreen,
            HelpScreenInGame,
            PrematureUnlock,
            TransitionToPlay,
            InitialStrum,
            ControllerFlip,
            GetReady,
            LodestarArmRaise,
            LodestarArmRaiseFree,
            GetFirstNumber,
            LodestarsTurn,
            PlayerTurn,
            LodestarWait,
            GetNextNumber,
            LevelUpTransition,
            GameLost,
            FreeMode,
            Settings,
            Reset,
            ResetConfirmed,
            Credits,
            ExitGame

        } // End GameState

        /// <summary>
        /// Names four controller sections, ordered one to four by the prefixes on the member names.
        /// </summary>
        private enum ControllerSection
        {
            One_Button,
            Two_RightThumbStick,
            Three_DPad,
            Four_LeftThumbstick

        } // End ControllerSection

        private void DrawRobot()
        {
            spriteBatch.Draw(robotBody.texture, robotBody.rectangle, robotBody.color);
            spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, controllerPanel.color);
            spriteBatch.Draw(robotMouth.texture, robotMouth.rectangle, robotMouth.color);
            spriteBatch.Draw(robotLeftEye.texture, robotLeftEye.rectangle, robotLeftEye.color);
            spriteBatch.Draw(robotRightEye.texture, robotRightEye.rectangle, robotRightEye.color);
            spriteBatch.Draw(robotRightArm.texture, robotRightArm.rectangle, robotRightArm.color);
            // The left arm needs the full overload so it can be mirrored; a null source rectangle
            // draws the whole texture, and rotation 0 with a zero origin keeps it inside its
            // rectangle.
            spriteBatch.Draw(robotLeftArm.texture, robotLeftArm.rectangle, null, robotLeftArm.color, 0, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0);
        }

        private void DrawRobotPausedGrayness(Texture2D currentBackground)
        {
            // Color.Gray multiplies every texel, which darkens the scene; the background is queued
            // first so it stays under the robot.
            spriteBatch.Draw(currentBackground, gameViewPortRectangle, Color.Gray);
            spriteBatch.Draw(robotBody.texture, robotBody.rectangle, Color.Gray);
            spriteBatch.Draw(controllerPanel.texture, controllerPanel.rectangle, Color.Gray);
            spriteBatch.Draw(robotMouth.texture, robotMouth.rectangle, Color.Gray);
            spriteBatch.Draw(robotLeftEye.texture, robotLeftEye.rectangle, Color.Gray);
            spriteBatch.Draw(robotRightEye.texture, robotRightEye.rectangle, Color.Gray);
            spriteBatch.Draw(robotRightArm.texture, robotRightArm.rectangle, Color.Gray);
            spriteBatch.Draw(robotLeftArm.texture, robotLeftArm.rectangle, null, Color.Gray, 0, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0);
            // All 16 entries of simonArray are drawn on the controller panel's rectangle, so each
            // must exist, and each texture is stretched to the panel's size.
            for (int i = 0; i < 16; i++)
            {
                spriteBatch.Draw(simonArray[i].texture, controllerPanel.rectangle, Color.Gray);
            }
        }

    } // End Class

} // End Namespace
