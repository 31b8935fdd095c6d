/*
 * A sprite that rises one pixel per call and, after 100 calls, returns to its start and clears the
 * caller's flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lodestar1000
{
	class LevelUp
	{
		public Texture2D texture;
		public Rectangle rectangle;
		public Color color;
		public int positionX;
		public int positionY;
		private int alpha;
		private int blipCounter = 0;

		public LevelUp(Texture2D loadedTexture, Rectangle loadedRectangle)
		{
			this.texture = loadedTexture;
			this.rectangle = loadedRectangle;
			this.positionX = loadedRectangle.X;
			this.positionY = loadedRectangle.Y;
			alpha = 225;
			this.color = new Color(Color.White, alpha);
		} // End LevelUp

		/// <summary>
		/// Call once per frame while blipping. For example, a start Y of 300 reaches 200 on the
		/// hundredth call; then both ref flags go false and the counters reset for the next level.
		/// </summary>
		public void BlipUpwardsFade(ref bool blipping, ref bool beginLevelUp)
		{
			blipCounter += 1;
			rectangle.Y -= 1;
			alpha -= 1;
			if (blipCounter == 100)
			{
				blipping = false;
				beginLevelUp = false;
				rectangle.Y = positionY;
				alpha = 225;
				blipCounter = 0;
			}
		} // End BlipUpwardsFade

	} // End Class

} // End Namespace
