#region Using Statements
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO.IsolatedStorage;
#endregion

namespace Lodestar1000
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Game
    {
        protected override void LoadContent()
        {
            // This needs GraphicsDevice, which already exists by the time LoadContent runs.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            creditsBackground = Content.Load<Texture2D>(@"Backgrounds/credits_background");
            gameFont = Content.Load<SpriteFont>(@"Fonts/Commodore");
            menuFont = Content.Load<SpriteFont>(@"Fonts/CommodoreMenu");
            alertFont = Content.Load<SpriteFont>(@"Fonts/CommodoreAlert");
            
            getPlayerInputBackground = Content.Load<Texture2D>(@"Backgrounds/mainmenu_pressstart");
            startButton = Content.Load<Texture2D>(@"MenuButtons/press_start");

            // This is a percentage. At 100, the menu rectangle spans the full viewport width. The
            // same value is passed to every DialogBox.
            int maximumRectangleSize = 100;
            // XACT files are read by path rather than through the content manager. The paths
            // therefore include the Content folder, and the engine must exist before its wave and
            // sound banks.
            audio = new AudioEngine(@"Content\Sounds\PokeSounds13.xgs");
            controllerWaves = new WaveBank(audio, @"Content\Sounds\Buttons.xwb");
            backgroundWaves = new WaveBank(audio, @"Content\Sounds\Music.xwb");
            controllerSounds = new SoundBank(audio, @"Content\Sounds\Buttons.xsb");
            backgroundSounds = new SoundBank(audio, @"Content\Sounds\Music.xsb");

            // These category names must match categories defined in the XACT project loaded above.
            musicCategory = audio.GetCategory("Music");
            soundCategory = audio.GetCategory("Default");
            

            menuBackground = Content.Load<Texture2D>(@"Backgrounds/mainmenu_background7");

            // Menu width is maximumRectangleSize percent of the viewport width. Height then
            // follows the background's aspect ratio, multiplying before dividing so integer
            // division keeps precision. For example, a 1280-wide viewport and a 1920x1080
            // background give 1280 * 100 / 100 = 1280 and 1080 * 1280 / 1920 = 720.
            menuRectangleWidth = graphics.GraphicsDevice.Viewport.Width * maximumRectangleSize / 100;
            menuRectangleHeight = (menuBackground.Height * menuRectangleWidth) / menuBackground.Width;


            // These offsets centre the menu rectangle in the viewport. A 1280x720 viewport with a
            // 1280x720 rectangle gives offsets of 0 and 0. If the background is taller than the
            // viewport allows, menuYOffset goes negative.
            menuXOffset = (graphics.GraphicsDevice.Viewport.Width - menuRectangleWidth) / 2;
            menuYOffset = (graphics.GraphicsDevice.Viewport.Height - menuRectangleHeight) / 2;

            menuRectangle = new Rectangle(menuXOffset, menuYOffset, menuRectangleWidth, menuRectangleHeight);
            menuButtonVector = new Vector2(0, menuYOffset);
            CreateInitialNonTrialMenuButtons();
            startButtonObj = new SimonObject(startButton, menuBackground, menuRectangle);
            // This adjusts the rectangle the constructor computed, so it has to run after it. The
            // button moves up by 20% of the menu height, for example 720 * 20 / 100 = 144 pixels.
            startButtonObj.rectangle.Y = startButtonObj.rectangle.Y - (20 * menuRectangleHeight / 100);

            instructionBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/helpmenu"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            prematureUnlockBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/freeplaylocked"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            noPuchasePowerSigninBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/purchaseerror"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            settingsBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/options_background_main"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            // Each following button is placed at the previous button's yPosition plus its
            // buttonHeight. They must therefore be built in index order. The first one sits 30% of
            // the settings box height below the box's top.
            settingsMenuButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_1"),
                settingsBox.xPosition, settingsBox.yPosition + (settingsBox.rectangle.Height * 30 / 100), menuRectangle, menuBackground.Width, menuFont);

            settingsMenuButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_1"),
                settingsBox.xPosition, settingsMenuButtons[0].yPosition + settingsMenuButtons[0].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            settingsMenuButtons[2] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_reset_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_reset_1"),
                settingsBox.xPosition, settingsMenuButtons[1].yPosition + settingsMenuButtons[1].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            settingsMenuButtons[3] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_credits_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_credits_1"),
                settingsBox.xPosition, settingsMenuButtons[2].yPosition + settingsMenuButtons[2].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            // This runs after construction and overrides the x passed in, centring each button on
            // the settings box. For example, a centre of 640 and a width of 400 give X = 640 - 200
            // = 440.
            foreach (var menuButton in settingsMenuButtons)
            {
                menuButton.rectangle.X = settingsBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }

            // Only the music and sound buttons get a volume string position. Its x is Right minus
            // 22% of Right, which is 78% of the Right coordinate. For example, Right = 840 gives
            // 840 - 18480 / 100 = 656. Its y is 10% of the button height below its top.
            settingsMenuButtons[0].volumeStringPosition = new Vector2(settingsMenuButtons[0].rectangle.Right - (settingsMenuButtons[0].rectangle.Right * 22 / 100), settingsMenuButtons[0].rectangle.Top + (settingsMenuButtons[0].rectangle.Height * 10 / 100));
            settingsMenuButtons[1].volumeStringPosition = new Vector2(settingsMenuButtons[1].rectangle.Right - (settingsMenuButtons[1].rectangle.Right * 22 / 100), settingsMenuButtons[1].rectangle.Top + (settingsMenuButtons[1].rectangle.Height * 10 / 100));

            // The reset confirmation is sized from the settings box and its texture, not from the
            // menu rectangle.
            resetConfirmation = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/resetscoresuccess"),
                settingsBox.rectangle, settingsBox.texture.Width, maximumRectangleSize);
     
            pauseBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/options_background_paused"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            pauseMenuButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_resume_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_resume_1"),
                pauseBox.xPosition, pauseBox.yPosition + (settingsBox.rectangle.Height * 35 / 100), menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_help_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_help_1"),
                pauseBox.xPosition, pauseMenuButtons[0].yPosition + pauseMenuButtons[0].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons[2] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_1"),
                pauseBox.xPosition, pauseMenuButtons[1].yPosition + pauseMenuButtons[1].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons[3] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_1"),
                pauseBox.xPosition, pauseMenuButtons[2].yPosition + pauseMenuButtons[2].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons[4] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_quit_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_quit_1"),
                pauseBox.xPosition, pauseMenuButtons[3].yPosition + pauseMenuButtons[3].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            // The pause buttons are centred on settingsBox's centre, not pauseBox's.
            foreach (var menuButton in pauseMenuButtons)
            {
                menuButton.rectangle.X = settingsBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }
            pauseMenuButtons[2].volumeStringPosition = new Vector2(pauseMenuButtons[2].rectangle.Right - (pauseMenuButtons[2].rectangle.Right * 22 / 100), pauseMenuButtons[2].rectangle.Top + (pauseMenuButtons[2].rectangle.Height * 10 / 100));
            pauseMenuButtons[3].volumeStringPosition = new Vector2(pauseMenuButtons[3].rectangle.Right - (pauseMenuButtons[3].rectangle.Right * 22 / 100), pauseMenuButtons[3].rectangle.Top + (pauseMenuButtons[3].rectangle.Height * 10 / 100));
            
            // The trial pause buttons and every dialog below sized from pauseBox take their
            // positions from this pauseBox.
            pauseBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/options_background_paused"),
                menuRectangle, menuBackground.Width, maximumRectangleSize);

            // The trial pause list starts at 25% of the settings box height instead of 35%. It
            // holds six buttons, ending with buy after quit.
            pauseMenuButtons_Trial[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_resume_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_resume_1"),
                pauseBox.xPosition, pauseBox.yPosition + (settingsBox.rectangle.Height * 25 / 100), menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons_Trial[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_help_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_help_1"),
                pauseBox.xPosition, pauseMenuButtons_Trial[0].yPosition + pauseMenuButtons_Trial[0].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons_Trial[2] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_music_1"),
                pauseBox.xPosition, pauseMenuButtons_Trial[1].yPosition + pauseMenuButtons_Trial[1].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons_Trial[3] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_sound_1"),
                pauseBox.xPosition, pauseMenuButtons_Trial[2].yPosition + pauseMenuButtons_Trial[2].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons_Trial[4] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_quit_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_quit_1"),
                pauseBox.xPosition, pauseMenuButtons_Trial[3].yPosition + pauseMenuButtons_Trial[3].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            pauseMenuButtons_Trial[5] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_buy_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_buy_1"),
                pauseBox.xPosition, pauseMenuButtons_Trial[4].yPosition + pauseMenuButtons_Trial[4].buttonHeight, menuRectangle, menuBackground.Width, menuFont);

            foreach (var menuButton in pauseMenuButtons_Trial)
            {
                menuButton.rectangle.X = settingsBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }
            pauseMenuButtons_Trial[2].volumeStringPosition = new Vector2(pauseMenuButtons_Trial[2].rectangle.Right - (pauseMenuButtons_Trial[2].rectangle.Right * 22 / 100), pauseMenuButtons_Trial[2].rectangle.Top + (pauseMenuButtons_Trial[2].rectangle.Height * 10 / 100));
            pauseMenuButtons_Trial[3].volumeStringPosition = new Vector2(pauseMenuButtons_Trial[3].rectangle.Right - (pauseMenuButtons_Trial[3].rectangle.Right * 22 / 100), pauseMenuButtons_Trial[3].rectangle.Top + (pauseMenuButtons_Trial[3].rectangle.Height * 10 / 100));
            

            // This is sized from pauseBox's rectangle and texture width, so pauseBox must already
            // exist. The exit buttons are built without a font argument.
            exitBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/quitverify"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            exitMenuButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_1"),
                exitBox.rectangle.Left, exitBox.rectangle.Top + 40 * exitBox.rectangle.Height / 100 , menuRectangle, menuBackground.Width);

            exitMenuButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_1"),
                exitBox.rectangle.Left, exitMenuButtons[0].yPosition + exitMenuButtons[0].buttonHeight, menuRectangle, menuBackground.Width);

            exitGameBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/quitgame"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            exitGameMenuButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_1"),
                exitGameBox.rectangle.Left, exitGameBox.rectangle.Top + 40 * exitGameBox.rectangle.Height / 100, menuRectangle, menuBackground.Width);

            exitGameMenuButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_1"),
                exitGameBox.rectangle.Left, exitGameMenuButtons[0].yPosition + exitGameMenuButtons[0].buttonHeight, menuRectangle, menuBackground.Width);

            // Each yes/no pair is centred on its own dialog's centre, not on the settings box.
            foreach (var menuButton in exitMenuButtons)
            {
                menuButton.rectangle.X = exitBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }
            foreach (var menuButton in exitGameMenuButtons)
            {
                menuButton.rectangle.X = exitGameBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }
            storageConfirmationBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/nogamesaving_main"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            // The storage button's top is 5/7 of the way down the dialog. For example, a height of
            // 700 gives 700 * 5 / 7 = 500 below the top.
            storageConfirmationBoxButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_storage_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_storage_1"),
                storageConfirmationBox.rectangle.Left, storageConfirmationBox.rectangle.Top + storageConfirmationBox.rectangle.Height * 5 / 7, menuRectangle, menuBackground.Width);

            storageConfirmationBoxButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_continue_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_continue_1"),
                storageConfirmationBox.rectangle.Left, storageConfirmationBoxButtons[0].yPosition + storageConfirmationBoxButtons[0].buttonHeight, menuRectangle, menuBackground.Width);

            foreach (var menuButton in storageConfirmationBoxButtons)
            {
                menuButton.rectangle.X = storageConfirmationBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }

            storageWarningBoxInGame = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/nogamesaving_ingame"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            storageWarningInMenuDuringIOOperation = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/nogamesave_critical"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            resetScoreBox = new DialogBox(Content.Load<Texture2D>(@"DialogBoxes/resetscore"),
                pauseBox.rectangle, pauseBox.texture.Width, maximumRectangleSize);

            // The reset buttons start halfway down the reset dialog, measured from its yPosition.
            resetMenuButtons[0] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_no_1"),
                resetScoreBox.rectangle.Left, resetScoreBox.yPosition + resetScoreBox.rectangle.Height / 2, menuRectangle, menuBackground.Width);

            resetMenuButtons[1] = new MenuButton(Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_0"),
                Content.Load<Texture2D>(@"MenuButtons/Settings/options_button_yes_1"),
                resetScoreBox.rectangle.Left, resetMenuButtons[0].yPosition + resetMenuButtons[0].buttonHeight, menuRectangle, menuBackground.Width);

            foreach (var menuButton in resetMenuButtons)
            {
                menuButton.rectangle.X = resetScoreBox.rectangle.Center.X - menuButton.rectangle.Width / 2;
            }

            // Asset names are numbered from 1 while the array is 0-based, hence i - 1. The array's
            // length sets how many backgrounds must exist as content.
            for (int i = 1; i <= inGameBackground.Length; i++)
            {
                inGameBackground[i - 1] = Content.Load<Texture2D>(String.Format(@"Backgrounds/ingame_background_{0}", i));
            }
            // gameBackgroundIndex must be within inGameBackground's bounds. This has to be set
            // before robotBody, which is sized against gameBackground.
            gameBackground = inGameBackground[gameBackgroundIndex];

            // The game viewport uses exactly the same rectangle as the menu.
            gameViewPortRectangleWidth = menuRectangleWidth;
            gameViewPortRectangleHeight = menuRectangleHeight;
            gameXOffset = menuXOffset;
            gameYOffset = menuYOffset;

            gameViewPortRectangle = new Rectangle(gameXOffset, gameYOffset, gameViewPortRectangleWidth, gameViewPortRectangleHeight);


            freeModeBackground = Content.Load<Texture2D>(@"Backgrounds/freemode_background");

            robotBody = new SimonObject(Content.Load<Texture2D>(@"RobotParts/robot_body2"), 
                gameBackground, gameViewPortRectangle);
            levelUp = Content.Load<Texture2D>(@"RobotParts/levelup");
            // The level-up image is drawn at its native size, centred horizontally on the robot
            // body and aligned with its top.
            levelUpRect = new Rectangle(robotBody.rectangle.Center.X - levelUp.Width / 2, robotBody.rectangle.Top, levelUp.Width, levelUp.Height);
            levelObject = new LevelUp(levelUp, levelUpRect);
            
            controllerPanel = new SimonObject(Content.Load<Texture2D>(@"SimonButtons/controller_base4"), 
                robotBody.texture, robotBody.rectangle);
            glowingControllerPanel = new SimonObject(Content.Load<Texture2D>(@"SimonButtons/controller_base_highlight"),
                robotBody.texture, robotBody.rectangle);
          
            // The controller flipbook holds 12 frames named 1 to 12. Frame 0 of the array is shown
            // first.
            robotControllerTexture = new Texture2D[12];
            for (int i = 1; i <= robotControllerTexture.Length; i++)
            {
                robotControllerTexture[i - 1] = Content.Load<Texture2D>(String.Format(@"RobotParts/ControllerFlipbook/robot_panel_{0}", i));
            }
            controllerPanel.texture = robotControllerTexture[0];

            for (int i = 1; i <= hintArrowTexture.Length; i++)
            {
                hintArrowTexture[i - 1] = Content.Load<Texture2D>(String.Format(@"SimonButtons/HintArrows/controller_ButtonsHint{0}", i));
            }

            hintArrow = new HintObject(hintArrowTexture[0], robotBody.texture, robotBody.rectangle);

            // Mouth, eye, arm and leg frames are named from 0, unlike the flipbook and hint
            // arrows.
            robotMouthTexture = new Texture2D[7];
            for (int i = 0; i < robotMouthTexture.Length; i++)
            {
                robotMouthTexture[i] = Content.Load<Texture2D>(String.Format(@"RobotParts/Mouth/robot_mouth{0}", i));
            }
            // Each part is scaled by the ratio of drawn body width to body texture width, and
            // height keeps the part's own aspect ratio. For example, a 600-wide body texture drawn
            // 300 wide turns a 120x40 mouth into 60x30 with height 60 * 40 / 120 = 20.
            int width = robotMouthTexture[0].Width * robotBody.objectWidth / robotBody.texture.Width;
            int height = width * robotMouthTexture[0].Height / robotMouthTexture[0].Width;

            int x = robotBody.rectangle.Center.X - width / 2;
            // 346 is a y offset in body-texture pixels, scaled to the drawn body height. For
            // example, a drawn height of 400 over a texture height of 800 places the mouth top 400
            // * 346 / 800 = 173 pixels below the body's top.
            int y = robotBody.rectangle.Top + robotBody.rectangle.Height * 346 / robotBody.texture.Height;

            robotMouth = new SimonObject(robotBody, width, height,
                x, y, 0, robotMouthTexture);

            robotEyeTexture = new Texture2D[5];
            robotEyeBlinkTexture = new Texture2D[5];

            for (int i = 0; i < robotEyeTexture.Length; i++)
            {
                robotEyeTexture[i] = Content.Load<Texture2D>(String.Format(@"RobotParts/Eyes/robot_eye{0}", i));
            }
            for (int i = 0; i < robotEyeBlinkTexture.Length; i++)
            {
                robotEyeBlinkTexture[i] = Content.Load<Texture2D>(String.Format(@"RobotParts/Eyes/robot_eye_blink{0}", i));
            }

            width = robotEyeTexture[0].Width * robotBody.objectWidth / robotBody.texture.Width;
            height = width * robotEyeTexture[0].Height / robotEyeTexture[0].Width;

            // Eyes sit 120 texture pixels in from each side, scaled like the mouth. The right eye
            // subtracts its own width so that its right edge, not its left, is the mirrored inset.
            int x1 = robotBody.rectangle.Left + robotBody.rectangle.Width * 120 / robotBody.texture.Width;
            int y1 = robotBody.rectangle.Top + robotBody.rectangle.Height * 96 / robotBody.texture.Height;

            int x2 = robotBody.rectangle.Right - (width + robotBody.rectangle.Width * 120 / robotBody.texture.Width);
            int y2 = y1;

            robotRightEye = new SimonObject(robotBody, width, height, x2, y2, 0, robotEyeTexture);
            robotLeftEye = new SimonObject(robotBody, width, height, x1, y1, 0, robotEyeTexture);

            robotArmTexture = new Texture2D[13];
            for (int i = 0; i < robotArmTexture.Length; i++)
            {
                robotArmTexture[i] = Content.Load<Texture2D>(String.Format(@"RobotParts/Arms/robot_armset{0}", i));
            }

            width = robotArmTexture[0].Width * robotBody.objectWidth / robotBody.texture.Width;
            height = width * robotArmTexture[0].Height / robotArmTexture[0].Width;

            // The right arm starts 72 scaled texture pixels inside the body's right edge. The left
            // arm ends 72 pixels inside the left edge, hence the subtraction of its width. Both
            // start 24 pixels above the body's top.
            int x3 = robotBody.rectangle.Right - 72 * robotBody.rectangle.Width / robotBody.texture.Width;
            int y3 = robotBody.rectangle.Top - 24 * robotBody.rectangle.Height / robotBody.texture.Height;

            int x4 = robotBody.rectangle.Left - width + 72 * robotBody.rectangle.Width / robotBody.texture.Width;
            int y4 = y3;


            // The game robot's arms start on the last of the 13 arm frames, while the menu robot's
            // arms start on frame 0.
            robotRightArm = new SimonObject(robotBody, width, height, x3, y3, robotArmTexture.Length - 1, robotArmTexture);
            robotLeftArm = new SimonObject(robotBody, width, height, x4, y4, robotArmTexture.Length - 1, robotArmTexture);
            robotLeftArm.textureIndex = robotArmTexture.Length - 1;
            robotRightArm.textureIndex = robotArmTexture.Length - 1;

            // The menu robot reuses the game robot's textures but is placed against the menu
            // rectangle. Every part position below is recomputed against _robotBody with the same
            // formulas as above.
            _robotBody = new SimonObject(robotBody.texture, menuBackground, menuRectangle, 25);
            _controllerPanel = new SimonObject(controllerPanel.texture, _robotBody.texture, _robotBody.rectangle);

            width = robotMouthTexture[0].Width * _robotBody.objectWidth / _robotBody.texture.Width;
            height = width * robotMouthTexture[0].Height / robotMouthTexture[0].Width;

            x = _robotBody.rectangle.Center.X - width / 2;
            y = _robotBody.rectangle.Top + _robotBody.rectangle.Height * 346 / _robotBody.texture.Height;

            _robotMouth = new SimonObject(_robotBody, width, height,
                x, y, 0, robotMouthTexture);

            width = robotEyeTexture[0].Width * _robotBody.objectWidth / _robotBody.texture.Width;
            height = width * robotEyeTexture[0].Height / robotEyeTexture[0].Width;

            x1 = _robotBody.rectangle.Left + _robotBody.rectangle.Width * 120 / _robotBody.texture.Width;
            y1 = _robotBody.rectangle.Top + _robotBody.rectangle.Height * 96 / _robotBody.texture.Height;

            x2 = _robotBody.rectangle.Right - (width + _robotBody.rectangle.Width * 120 / _robotBody.texture.Width);
            y2 = y1;

            _robotRightEye = new SimonObject(_robotBody, width, height, x2, y2, 0, robotEyeTexture);
            _robotLeftEye = new SimonObject(_robotBody, width, height, x1, y1, 0, robotEyeTexture);


            // Only the menu robot has legs. They are centred on the body and start 20% of the body
            // height above its bottom.
            _robotLegTexture = new Texture2D[12];
            for (int i = 0; i < _robotLegTexture.Length; i++)
            {
                _robotLegTexture[i] = Content.Load<Texture2D>(String.Format(@"RobotParts/Legs/robot_legset{0}", i));
            }

            width = _robotLegTexture[0].Width * _robotBody.objectWidth / _robotBody.texture.Width;
            height = width * _robotLegTexture[0].Height / _robotLegTexture[0].Width;

            x = _robotBody.rectangle.Center.X - width / 2;
            int y5 = _robotBody.rectangle.Bottom - _robotBody.rectangle.Height * 20 / 100;


            _robotLeg = new SimonObject(_robotBody, width, height, x, y5, 0, _robotLegTexture);

            width = robotArmTexture[0].Width * _robotBody.objectWidth / _robotBody.texture.Width;
            height = width * robotArmTexture[0].Height / robotArmTexture[0].Width;

             x3 = _robotBody.rectangle.Right - 72 * _robotBody.rectangle.Width / _robotBody.texture.Width;
             y3 = _robotBody.rectangle.Top - 24 * _robotBody.rectangle.Height / _robotBody.texture.Height;

             x4 = _robotBody.rectangle.Left - width + 72 * _robotBody.rectangle.Width / _robotBody.texture.Width;
             y4 = y3;

            _robotRightArm = new SimonObject(_robotBody, width, height, x3, y3, 0, robotArmTexture);
            _robotLeftArm = new SimonObject(_robotBody, width, height, x4, y4, 0, robotArmTexture);

            // The body and all seven menu robot parts are passed here together with the game
            // viewport width. A new part added to this robot has to be added to this array as
            // well.
            _robotBody.SetToOffscreen(gameViewPortRectangleWidth, new SimonObject[] { _robotBody, _robotLeftEye, 
                _robotRightEye, _robotLeg, _controllerPanel, _robotMouth, _robotRightArm, _robotLeftArm });
            
            var scoreTexture = Content.Load<Texture2D>(@"Backgrounds/ScoreRectangle");
            score = new Score(scoreTexture, gameBackground, gameViewPortRectangle, gameViewPortRectangleHeight, gameViewPortRectangleWidth, gameXOffset, gameYOffset);
           // The index argument equals the array slot. Slots run in groups of four in up, right,
           // down, left order: face buttons, right stick, D-pad, then left stick. The texture
           // suffixes 1 to 4 follow the same order.
           simonArray[0]= new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_Buttons1"), 0, 0, 0, Buttons.Y, SimonButton.SimonsButtons.ButtonUp, "ButtonHi");
           simonArray[1] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_Buttons2"), 0, 0, 1, Buttons.B, SimonButton.SimonsButtons.ButtonRight, "ButtonRight");
           simonArray[2] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_Buttons3"), 0, 0, 2, Buttons.A, SimonButton.SimonsButtons.ButtonDown, "ButtonLo");
           simonArray[3] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_Buttons4"), 0, 0, 3, Buttons.X, SimonButton.SimonsButtons.ButtonLeft, "ButtonLeft");
           simonArray[4] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_RightStick1"), 0, 0, 4, Buttons.RightThumbstickUp, SimonButton.SimonsThumbsticks.RightStickUp, "RightStickHi");
            simonArray[5] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_RightStick2"),0, 0, 5, Buttons.RightThumbstickRight, SimonButton.SimonsThumbsticks.RightStickRight, "RightStickRight");
            simonArray[6] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_RightStick3"), 0, 0, 6, Buttons.RightThumbstickDown, SimonButton.SimonsThumbsticks.RightStickDown, "RightStickLo");
            simonArray[7] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_RightStick4"), 0, 0, 7, Buttons.RightThumbstickLeft, SimonButton.SimonsThumbsticks.RightStickLeft, "RightStickLeft");
            simonArray[8] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_DPad1"), 0, 0, 8, Buttons.DPadUp, SimonButton.SimonsDPad.DPadUp, "DPadHi");
            simonArray[9] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_DPad2"), 0, 0, 9, Buttons.DPadRight, SimonButton.SimonsDPad.DPadRight, "DPadRight");
            simonArray[10] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_DPad3"), 0, 0, 10, Buttons.DPadDown, SimonButton.SimonsDPad.DPadDown, "DPadLo");
             simonArray[11] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_DPad4"), 0, 0, 11, Buttons.DPadLeft, SimonButton.SimonsDPad.DPadLeft, "DPadLeft");
             simonArray[12] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_LeftStick1"), 0, 0, 12, Buttons.LeftThumbstickUp, SimonButton.SimonsThumbsticks.LeftStickUp, "LeftStickHi");
             simonArray[13] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_LeftStick2"), 0, 0, 13, Buttons.LeftThumbstickRight, SimonButton.SimonsThumbsticks.LeftStickRight, "LeftStickRight");
             simonArray[14] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_LeftStick3"), 0, 0, 14, Buttons.LeftThumbstickDown, SimonButton.SimonsThumbsticks.LeftStickDown, "LeftStickLo");
             simonArray[15] = new SimonButton(Content.Load<Texture2D>(@"SimonButtons/controller_LeftStick4"), 0, 0, 15, Buttons.LeftThumbstickLeft, SimonButton.SimonsThumbsticks.LeftStickLeft, "LeftStickLeft");
             losingControllerTexture = Content.Load<Texture2D>(@"SimonButtons/controller_gameover");
         }
    }
}
