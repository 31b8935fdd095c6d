/*
 * Builds a hint graphic on SimonObject, scaled by the reference rectangle's width against the
 * reference texture's width and keeping its own aspect ratio.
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
    class HintObject : SimonObject
    {
        public HintObject(Texture2D loadedTexture, Texture2D referenceTexture, Rectangle referenceRectangle) : base(loadedTexture, referenceTexture, referenceRectangle)
        {
            texture = loadedTexture;

            objectWidth = (referenceRectangle.Width * texture.Width) / referenceTexture.Width;
            objectHeight = (texture.Height * objectWidth) / texture.Width;

            xOrigin = (referenceRectangle.Center.X - objectWidth / 2);
            // Centered horizontally but bottom-aligned: the hint's bottom edge matches
            // referenceRectangle.Bottom, so a taller hint extends upward.
            yOrigin = (referenceRectangle.Bottom - objectHeight);

            rectangle = new Rectangle(xOrigin, yOrigin, objectWidth, objectHeight);
            alpha = 255;
        }
    }
}
