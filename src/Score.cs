/*
 * Lays out five boxes for one texture inside a reference rectangle, scaling the texture by the
 * ratio of that rectangle's width to a reference texture's width, then derives a text anchor point
 * from each box. The upper left and right boxes use the caller's offsets plus a fixed 20-pixel
 * margin; the middle and lower boxes are placed by percentages of the reference width. The vectors
 * read the finished rectangles, so they must be computed after them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lodestar1000
{
    class Score
    {
        public Rectangle upperLeftRectangle;
        public Rectangle upperMiddleRectangle;
        public Rectangle upperRightRectangle;
        public Rectangle lowerLeftRectangle;
        public Rectangle lowerRightRectangle;
        public Vector2 highScreenLeftVector;
        public Vector2 highScreenMiddleVector;
        public Vector2 highScreenRightVector;
        public Vector2 lowScreenLeftVector;
        public Vector2 lowScreenRightVector;
        public Texture2D texture;

        public string roundString;
        public Score(Texture2D loadedTexture, Texture2D referenceTexture, Rectangle referenceRectangle, int viewPortHeight, int viewPortWidth, int xOffset, int yOffset)
        {
            texture = loadedTexture;

            // Integer math multiplies before dividing to keep precision: reference width 800,
            // texture width 100, reference texture width 400 gives 200.
            int rectangleWidth = referenceRectangle.Width * texture.Width / referenceTexture.Width;
            // Height keeps the texture's aspect ratio: a 100x50 texture at width 200 gives 100.
            int rectangleHeight = (texture.Height * rectangleWidth) / (texture.Width);

            int xOffsetAbs = 20;
            int yOffsetAbs = xOffsetAbs;

            int fontHorizontalCenterAbs = 15;

            upperLeftRectangle = new Rectangle(xOffset + xOffsetAbs, yOffset + yOffsetAbs, rectangleWidth, rectangleHeight);
            // X is 30% of the reference width, not offset by the reference rectangle's left edge.
            upperMiddleRectangle = new Rectangle(((referenceRectangle.Width * 30) / 100),
                                                            referenceRectangle.Top,
                                                            rectangleWidth, rectangleHeight);
            upperRightRectangle = new Rectangle(referenceRectangle.Right - xOffsetAbs - rectangleWidth - xOffset, yOffset + yOffsetAbs, rectangleWidth, rectangleHeight);
            // Both lower boxes sit two box heights above the reference bottom, inset 5% of the
            // reference width from their side.
            lowerLeftRectangle = new Rectangle((referenceRectangle.Width * 5) / 100, referenceRectangle.Bottom - (2 * rectangleHeight), rectangleWidth, rectangleHeight);
            lowerRightRectangle = new Rectangle(referenceRectangle.Right - rectangleWidth - ((referenceRectangle.Width * 5) / 100), referenceRectangle.Bottom - (2 * rectangleHeight), rectangleWidth, rectangleHeight);
            
            // The upper side anchors sit 15 pixels left of their box center.
            highScreenLeftVector = new Vector2(upperLeftRectangle.Center.X - fontHorizontalCenterAbs, upperLeftRectangle.Center.Y);
            highScreenMiddleVector = new Vector2(upperMiddleRectangle.Left, upperMiddleRectangle.Center.Y);
            highScreenRightVector = new Vector2(upperRightRectangle.Center.X - fontHorizontalCenterAbs, upperRightRectangle.Center.Y);
            lowScreenLeftVector = new Vector2(lowerLeftRectangle.Center.X, lowerLeftRectangle.Center.Y);
            // With width 200, this anchor lies 136 pixels left of the box center.
            lowScreenRightVector = new Vector2(lowerRightRectangle.Center.X - ((rectangleWidth * 68) / 100), lowerRightRectangle.Center.Y);
            
            
            roundString = "one";

        }
    }
}
