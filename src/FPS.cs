/*
 * Draws a frames-per-second counter as a game component. Draw counts each frame, and Update moves
 * that count into frameRate each time a second of game time has passed. The figure is drawn as
 * white text over a one-pixel black shadow.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Lodestar1000
{
    public class FPS : DrawableGameComponent
    {
        private int frameRate = 0;
        private int frameCounter = 0;
        private TimeSpan elapsedTime = TimeSpan.Zero;

        ContentManager content;
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;

        public FPS(Game game) : base(game)
        {
            content = new ContentManager(game.Services);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            spriteFont = content.Load <SpriteFont> ("Content\\Fonts\\Arial");
        }

        protected override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second instead of zeroing keeps the leftover time, so the next
                // window starts from the remainder rather than dropping it.
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Counted in Draw rather than Update, so frameRate reports frames actually drawn.
            frameCounter++;

            string fps = string.Format("fps: {0}", frameRate);

            spriteBatch.Begin();
            // The black copy, one pixel down and right, is drawn first so the white text drawn
            // after it sits on top.
            spriteBatch.DrawString(spriteFont, fps, new Vector2(33, 33), Color.Black);
            spriteBatch.DrawString(spriteFont, fps, new Vector2(32, 32), Color.White);
            spriteBatch.End();

        }            
    } 
}
