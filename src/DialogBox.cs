/*
 * Sizes a dialog texture by the same ratio a reference texture was scaled into a reference
 * rectangle, keeps the texture's aspect ratio, and centers the result on that rectangle.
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
    class DialogBox
    {
        public Texture2D texture;

        public Rectangle rectangle;

        public float xPosition;

        public float yPosition;

        public int boxWidth;

        public int boxHeight;

        public Color color = Color.White;

        public DialogBox(Texture2D loadedTexture, Rectangle referenceRectangle, int referenceTextureWidth, int scale)
        {
            texture = loadedTexture;

            // With a 400x200 texture, an 800-wide rectangle and a 1600-wide reference texture, the
            // box is 800*400/1600 = 200 wide and 200*200/400 = 100 high.
            boxWidth = (referenceRectangle.Width * loadedTexture.Width) / referenceTextureWidth;
            boxHeight = (boxWidth * texture.Height) / texture.Width;

            // boxWidth / 2 is integer division, so an odd width rounds the offset down; a 200x100
            // box centered on (400,300) starts at (300,250).
            xPosition = referenceRectangle.Center.X - boxWidth / 2;
            yPosition = referenceRectangle.Center.Y - boxHeight / 2;

            rectangle = new Rectangle((int)xPosition, (int)yPosition, boxWidth, boxHeight);
        }
    }
}
