/*
 * Holds one menu button's textures, position and size, with the size scaled by the ratio between
 * the menu background and the viewport. The three constructors build a plain button, a lockable
 * button that starts showing its locked art, and a volume button that also carries a percentage
 * string drawn beside it. ButtonTextureToggle picks normal or selected art from buttonSelected.
 * UpdateAudioInput nudges a volume from gamepad input, refreshes the string and writes the volume
 * to an AudioCategory.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Lodestar1000
{
    class MenuButton
    {
        public Texture2D texture;

        public Texture2D selectedTexture;

        public Texture2D normalTexture;

        /// <summary>
        /// The lockable constructor fills the Unlocked and Locked pairs, but ButtonTextureToggle
        /// reads only normalTexture and selectedTexture, so showing different art means pointing
        /// those two at the other pair.
        /// </summary>
        public Texture2D selectedTextureUnlocked;

        public Texture2D normalTextureUnlocked;

        public Texture2D selectedTextureLocked;

        public Texture2D normalTextureLocked;

        public Rectangle rectangle;

        //Using a float for the postion so I can tween the position, convert to an int for the rectangle
        public float xPosition;

        public float yPosition;

        public int buttonWidth;

        public int buttonHeight;

        public Color color;

        public Color normalGameFontColor = Color.Gray;

        public Color selectedGameFontColor = Color.White;

        public Color gameFontColor;

        public bool buttonSelected;

        public string volumeString;

        public Vector2 volumeStringPosition;

        public MenuButton(Texture2D loadedTexture, Texture2D loadedSelectedTexture, float loadedXPosition, float loadedYPosition, Rectangle menuViewport, int menuBackgroundWidth)
        {
            normalTexture = loadedTexture;
            selectedTexture = loadedSelectedTexture;

            texture = normalTexture;
            xPosition = loadedXPosition;
            yPosition = loadedYPosition;

            gameFontColor = normalGameFontColor;

            color = Color.White;

            // Scales the texture by the ratio that stretches the background to the viewport: a
            // 300x100 texture, a 1280-wide viewport and a 1920-wide background give 300*1280/1920
            // = 200 wide, and 100*200/300 truncates to 66 high.
            buttonWidth = (loadedTexture.Width * menuViewport.Width) / menuBackgroundWidth;
            buttonHeight = (loadedTexture.Height * buttonWidth) / loadedTexture.Width;

            rectangle = new Rectangle((int)xPosition, (int)yPosition, buttonWidth, buttonHeight);
        }

        public MenuButton(Texture2D loadedTexture, Texture2D loadedSelectedTexture, Texture2D loadedTextureLocked, Texture2D loadedSelectedTextureLocked, float loadedXPosition, float loadedYPosition, Rectangle menuViewport, int menuBackgroundWidth)
        {
            normalTextureLocked = loadedTextureLocked;
            selectedTextureLocked = loadedSelectedTextureLocked;

            normalTextureUnlocked = loadedTexture;
            selectedTextureUnlocked = loadedSelectedTexture;

            // Starts in the locked state, yet the size below is taken from the unlocked texture,
            // so the locked art is drawn into a box sized for the unlocked art.
            normalTexture = normalTextureLocked;
            selectedTexture = selectedTextureLocked;

            texture = normalTextureLocked;

            xPosition = loadedXPosition;
            yPosition = loadedYPosition;

            gameFontColor = normalGameFontColor;

            color = Color.White;

            buttonWidth = (loadedTexture.Width * menuViewport.Width) / menuBackgroundWidth;
            buttonHeight = (loadedTexture.Height * buttonWidth) / loadedTexture.Width;

            rectangle = new Rectangle((int)loadedXPosition, (int)loadedYPosition, buttonWidth, buttonHeight);
        }

        public MenuButton(Texture2D loadedTexture, Texture2D loadedSelectedTexture, float loadedXPosition, float loadedYPosition, Rectangle referenceRectangle, int referenceTextureWidth, 
            SpriteFont gameFont)
        {
            normalTexture = loadedTexture;
            selectedTexture = loadedSelectedTexture;
            
            texture = normalTexture;
            xPosition = loadedXPosition;
            yPosition = loadedYPosition;

            gameFontColor = normalGameFontColor;

            color = Color.White;

            buttonWidth = (loadedTexture.Width * referenceRectangle.Width) / referenceTextureWidth;
            buttonHeight = (loadedTexture.Height * buttonWidth) / loadedTexture.Width;

            rectangle = new Rectangle((int)xPosition, (int)yPosition, buttonWidth, buttonHeight);

            buttonSelected = false;

            volumeString = "100%";

            // Placed at the button's right edge and vertically centered using the measured height
            // of "100%"; this position is not recomputed when volumeString later changes.
            volumeStringPosition = new Vector2(rectangle.Right, rectangle.Center.Y - gameFont.MeasureString(volumeString).Y / 2);
        }

        public void ButtonTextureToggle()
        {
            // buttonSelected is false unless set, so a new button shows its normal art until
            // something selects it.
            if (buttonSelected)
            {
                texture = selectedTexture;
            }
            else if (!buttonSelected)
            {
                texture = normalTexture;
            }
        }

        /// <summary>
        /// Each call moves the volume by 0.002 while the d-pad or left stick (past half deflection)
        /// points right or left, clamped to 0 through 2; going from 0 to 1 takes 500 calls. Input
        /// in both directions adds and then subtracts, leaving the value unchanged unless a bound
        /// clipped it.
        /// </summary>
        public void UpdateAudioInput(ref float myVolume, AudioCategory myCategory, GamePadState gamePadState)
        {
            if (gamePadState.DPad.Right == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X > 0.5)
            {
                myVolume = MathHelper.Clamp(myVolume + 0.002f, 0.0f, 2.0f);
            }

            if (gamePadState.DPad.Left == ButtonState.Pressed || gamePadState.ThumbSticks.Left.X < -0.5)
            {
                myVolume = MathHelper.Clamp(myVolume - 0.002f, 0.0f, 2.0f);
            }

            UpdateAudioValue(ref myVolume);

            // The volume is written to the category on every call, even when no input changed it.
            myCategory.SetVolume(myVolume);
        }
        public void UpdateAudioValue(ref float myVolume)
        {
            // The cast truncates: 1.0 gives "100%" and 2.0 gives "200%", while a float landing
            // just below a whole percent shows the lower number.
            volumeString = string.Format("{0}%", (int)(myVolume * 100));
        }
    }
}
