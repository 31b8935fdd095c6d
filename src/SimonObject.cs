/*
 * Represents one robot sprite, a texture in a rectangle sized from a reference image or a parent
 * part, and drives its per-frame animation. Callers invoke one method per update. The pulse
 * methods fade alpha out and in, the flip and wave methods step through a texture array, and the
 * move methods shift the rectangles of the parts passed in, which may be other objects. All frame
 * animations share frameCounter and textureIndex, so switching between them carries on from where
 * the last one stopped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Lodestar1000
{
	class SimonObject
	{
		public Rectangle rectangle;
		public Texture2D texture;
		public SimonObject parent;
		public Color color = Color.White;
		public int objectWidth;
		public int objectHeight;
		public int xOrigin;
		public int yOrigin;
		public byte alpha;
		private int masterCounter;
		private int moveCounter;
		private int framePace = 5;  
		private Random rand = new Random();
		private int randomSpan = 5;
		private int increment = 1;
		public int textureIndex;
		public bool isWaved = false;
		public int frameCounter = 0;
		private int slowFlipSpeed = 3;
		private int fastFlipSpeed = 1;
		public int wavesCount = 0;
		public bool waveCompleted = false;
		public bool stop = false;
		private bool blinked = false;
		private int blinkInterval;
		private int blinkCounter = 0;
		private bool reachedHiAlpha = true;

		private Random random = new Random();

		public SimonObject(Texture2D loadedTexture, Texture2D referenceTexture, Rectangle referenceRectangle)
		{
			texture = loadedTexture;
			// Keeps this texture at the reference art's pixel scale. For example, a reference
			// rectangle 400 wide, a reference texture 800 wide and a 100x60 texture give width 50
			// and height 30. The part is centred on the reference and sits on its bottom edge.
			objectWidth = (referenceRectangle.Width * texture.Width) / referenceTexture.Width;
			objectHeight = (texture.Height * objectWidth) / texture.Width;
			xOrigin = referenceRectangle.Center.X - objectWidth / 2;
			yOrigin = referenceRectangle.Bottom - objectHeight;
			rectangle = new Rectangle(xOrigin, yOrigin, objectWidth, objectHeight);
			alpha = 255;
		} // End SimonObject Constructor 1

		public SimonObject(Texture2D loadedTexture, Texture2D referenceTexture, Rectangle referenceRectangle, int scale)
		{
			texture = loadedTexture;
			// Uses the same scaling, then reduces it by scale as a percentage, and lifts the part
			// so its bottom sits 0.875 of its height above the reference's bottom.
			objectWidth = (((referenceRectangle.Width * texture.Width) / referenceTexture.Width) * scale) / 100;
			objectHeight = (texture.Height * objectWidth) / texture.Width;
			xOrigin = referenceRectangle.Center.X - objectWidth / 2;
			yOrigin = (int)(referenceRectangle.Bottom - objectHeight * 1.875f);
			rectangle = new Rectangle(xOrigin, yOrigin, objectWidth, objectHeight);
		}  // End SimonObject Constructor 2

		public SimonObject(Texture2D loadedTexture, SimonObject parentObject, int xParentPosition, int yParentPosition)
		{
			parent = parentObject;
			texture = loadedTexture;
			// Matches the parent's on-screen scale, but the position comes straight from the
			// arguments.
			objectWidth = (parent.rectangle.Width * texture.Width) / parent.texture.Width;
			objectHeight = (texture.Height * objectWidth) / texture.Width;
			xOrigin = xParentPosition;
			yOrigin = yParentPosition;
			rectangle = new Rectangle(xOrigin, yOrigin, objectWidth, objectHeight);
		} // End SimonObject Constructor 3

		public SimonObject(SimonObject parentObject, int width, int height, int xParentPosition, int yParentPosition, int startTextureIndex, params Texture2D[] loadedTexture)
		{
			parent = parentObject;
			texture = loadedTexture[startTextureIndex];
			objectWidth = width;
			objectHeight = height;
			xOrigin = xParentPosition;
			yOrigin = yParentPosition;
			rectangle = new Rectangle(xOrigin, yOrigin, objectWidth, objectHeight);
		} // End SimonObject Constructor 4

		public void Pulse()
		{
			// Alpha falls 5 per call from 255 to 55, then rises back, 40 calls each way. The turn
			// tests exact equality, so alpha must be a multiple of 5 between 55 and 255.
			if (reachedHiAlpha)
			{
				alpha -= 5;
				if (alpha == 55)
				{
					reachedHiAlpha = false;
				}
			}
			else if (!reachedHiAlpha)
			{
				alpha += 5;
				if (alpha == 255)
				{
					reachedHiAlpha = true;
				}
			}
		} // End Pulse

		public void PulseFast()
		{
			if (reachedHiAlpha)
			{
				// 255 is 15 steps of 17, so this fades fully out and in over 15 calls each way;
				// alpha must be a multiple of 17.
				alpha -= 17;
				if (alpha == 0)
				{
					reachedHiAlpha = false;
				}
			}
			else if (!reachedHiAlpha)
			{
				alpha += 17;
				if (alpha == 255)
				{
					reachedHiAlpha = true;
				}
			}
		} // End PulseFast

		public void Pulse2()
		{
			if (reachedHiAlpha)
			{
				// Clamping keeps the byte from wrapping. Fading in by 10 takes 20 calls, against
				// 40 calls for fading out.
				alpha = (byte)MathHelper.Clamp(alpha - 5, 0, 255);
				if (alpha == 55)
				{
					reachedHiAlpha = false;
				}
			}
			else if (!reachedHiAlpha)
			{
				alpha = (byte)MathHelper.Clamp(alpha + 10, 0, 255);
				if (alpha == 255)
				{
					reachedHiAlpha = true;
				}
			}

		}

		public void EnterFromLeft(float speed, params SimonObject[] robotParts)
		{
			foreach (SimonObject part in robotParts)
			{
				// Uses this object's increment, which MoveAround flips, so the direction depends
				// on the sway in progress. With increment 1 and speed 4, each part moves 4 pixels
				// left.
				part.rectangle.X -= (int)(increment * speed);
			}
		} // End EnterFromLeft

		/// <summary>
		/// The caller holds startIndex, and this method steps it every three calls: up from 1 to
		/// 12, where isWaved is set, then back down to 1. It holds there because isWaved is never
		/// cleared.
		/// </summary>
		public void LevelWave(ref int startIndex, params Texture2D[] armTextures)
		{
			textureIndex = startIndex;
			texture = armTextures[textureIndex];
			frameCounter += 1;
			if (textureIndex == 12)
			{
				isWaved = true;
			}
			if (isWaved && textureIndex > 1)
			{
				if (frameCounter == slowFlipSpeed)
				{
					frameCounter = 0;
					startIndex--;
				}
			}
			else if (!isWaved && textureIndex >= 1)
			{
				if (frameCounter == slowFlipSpeed)
				{
					frameCounter = 0;
					startIndex++;
				}
			}
		} // End LevelWave

		/// <summary>
		/// Swings startIndex down to 0 and back up to half the array length, counting each arrival
		/// at 0. On the third arrival it sets waveCompleted, then steps the index up to 12 and sets
		/// stop, after which the frame no longer changes.
		/// </summary>
		public void PartialWave(ref int startIndex, params Texture2D[] armTextures)  // Short wave, 3 times.
		{
			textureIndex = startIndex;
			texture = armTextures[Math.Abs(textureIndex)];
			frameCounter += 1;
			if (!waveCompleted) // Complete Wave takes place.
			{
				if (!isWaved && startIndex > 0) // Ascension
				{
					if (frameCounter == slowFlipSpeed)
					{
						frameCounter = 0;
						startIndex--;
					}
				}
				else if (!isWaved && startIndex == 0)
				{
					wavesCount++;
					isWaved = true;
				}

				if (isWaved && startIndex < 12) // Descension
				{
					if (wavesCount == 3)
					{
						frameCounter = 0;
						waveCompleted = true;
					}
					if (frameCounter == slowFlipSpeed)
					{
						frameCounter = 0;
						startIndex++;
						if (startIndex == armTextures.Length / 2)
						{
							isWaved = false;
						}
						else if (startIndex == 0)
						{
							isWaved = true;
						}
					}
				}
			}
			else if (waveCompleted && !stop)
			{
				if (frameCounter == slowFlipSpeed)
				{
					frameCounter = 0;
					startIndex += 1;
					if (startIndex == 12)
					{
						frameCounter = 0;
						stop = true;
					}
				}
			}
		} // End PartialWave

		public void CompleteWave(params Texture2D[] armTextures)
		{
			// Plays the frames forward and back using the sign of textureIndex, which is negated
			// on reaching the last index or 0; Math.Abs then reads it back. With four textures the
			// frames run 0,1,2,3,2,1,0,1, each held for three calls.
			frameCounter += 1;
			texture = armTextures[Math.Abs(textureIndex)];
			if (frameCounter == slowFlipSpeed)
			{
				textureIndex += 1;
				frameCounter = 0;
				if (textureIndex == armTextures.Length - 1)
				{
					textureIndex *= -1;
				}
				else if (textureIndex == 0)
				{
					textureIndex *= -1;
				}
			}
		} // End CompleteWave

		/// <summary>
		/// Plays the frames forward, and at the last one picks a pause of 20 to 99 and turns back.
		/// At frame 0, each flip period calls BlinkWait, so the pause lasts that many periods of
		/// three calls.
		/// </summary>
		public void EyeBlink(params Texture2D[] robotTextures)
		{
			frameCounter += 1;
			texture = robotTextures[Math.Abs(textureIndex)];
			if (frameCounter == slowFlipSpeed)
			{
				frameCounter = 0;
				if (textureIndex == robotTextures.Length - 1)
				{
					blinkInterval = random.Next(20, 100);
					blinkCounter = 0;
					textureIndex *= -1;
					blinked = true; // reset blink;
				}
				if (!blinked)
				{
					textureIndex++;
				}
				else if (blinked && Math.Abs(textureIndex) > 0)
				{
					textureIndex++;
				}
				else if (blinked && textureIndex == 0)
				{
					textureIndex = 0;
					BlinkWait();
				}
			}
		} // End EyeBlink

		/// <summary>
		/// Counts waits until the count equals blinkInterval, then clears blinked so EyeBlink plays
		/// forward again.
		/// </summary>
		public void BlinkWait()
		{
			blinkCounter += 1;
			if (blinkCounter == blinkInterval)
			{
				blinked = false;
			}
		} // End BlinkWait

		/// <summary>
		/// Each call moves every part by increment, and every five calls count one tick. After
		/// randomSpan ticks (first 5, then 5 to 19) the sign flips, so the first sway is 25 pixels
		/// over 25 calls.
		/// </summary>
		public void MoveAround(params SimonObject[] robotParts)
		{
			masterCounter += 1;
			if (masterCounter == framePace)
			{
				moveCounter += 1;
				masterCounter = 0;
			}
			foreach (SimonObject part in robotParts)
			{
				part.rectangle.X += increment;
			}
			if (moveCounter == randomSpan)
			{
				increment *= -1;
				randomSpan = rand.Next(5, 20);
				moveCounter = 0;
			}
		} // End MoveAround

		public void LeaveScreen(int speed, params SimonObject[] robotParts)
		{
			foreach (SimonObject part in robotParts)
			{
				part.rectangle.X += speed;
			}
		} // End LeaveScreen

		public void ReturnToOrigin(params SimonObject[] robotParts)
		{
			foreach (SimonObject part in robotParts)
			{
				part.rectangle.X = part.xOrigin;
				part.rectangle.Y = part.yOrigin;
			}
		} // End ReturnToOrigin

		public void SetToOffscreen(int rectangleWidth, params SimonObject[] robotParts)
		{
			foreach (SimonObject part in robotParts)
			{
				// For example, origin 100 and width 800 place the part at 700.
				part.rectangle.X = part.xOrigin + (rectangleWidth * 75) / 100;
				part.rectangle.Y = part.yOrigin;
			}
		} // End SetToOffscreen

		/// <summary>
		/// Needs a non-negative textureIndex, which the ping-pong methods may leave negative. On
		/// wrap the index is set to 0 and then raised to 1, so with four textures the frames run
		/// 0,1,2,3,1,2,3.
		/// </summary>
		public void FlipFramesSlow(params Texture2D[] robotTextures)
		{
			frameCounter += 1;
			texture = robotTextures[textureIndex];
			if (frameCounter == slowFlipSpeed)
			{
				frameCounter = 0;
				if (textureIndex == robotTextures.Length - 1)
				{
					textureIndex = 0;
				}
				textureIndex += 1;
			}
		} // End FlipFramesSlow

		public void FlipFramesSlowForward(params Texture2D[] robotTextures)
		{
			// Advances every five calls and holds the last frame once it is reached.
			texture = robotTextures[textureIndex];
			frameCounter += 1;
			if (textureIndex < robotTextures.Length - 1)
			{
				if (frameCounter == 5)
				{
					textureIndex += 1;
					frameCounter = 0;
				}
			}
		} // End FlipFramesSlowForward

		/// <summary>
		/// Runs the same ping-pong as CompleteWave, with the period given by the caller.
		/// </summary>
		public void FlipBackForth(int myFlipspeed, params Texture2D[] robotTextures)
		{
			frameCounter += 1;
			texture = robotTextures[Math.Abs(textureIndex)];
			if (frameCounter == myFlipspeed)
			{
				textureIndex += 1;
				frameCounter = 0;
				if (textureIndex == robotTextures.Length - 1)
				{
					textureIndex *= -1;
				}
				else if (textureIndex == 0)
				{
					textureIndex *= -1;
				}

			}
		} // End FlipBackForth

		/// <summary>
		/// Steps back one frame every three calls and holds at frame 0.
		/// </summary>
		public void FlipFramesSlowReturn(params Texture2D[] robotTextures)
		{
			texture = robotTextures[textureIndex];
			if (textureIndex >= 0)
			{
				frameCounter += 1;
				if (textureIndex != 0)
				{
					if (frameCounter == slowFlipSpeed)
					{
						frameCounter = 0;
						textureIndex -= 1;
					}
				}
			}
		} // End FlipFramesSlowReturn

		/// <summary>
		/// fastFlipSpeed is 1, so the frame changes on every call.
		/// </summary>
		public void FlipFramesFast(params Texture2D[] robotTextures)
		{
			frameCounter += 1;
			texture = robotTextures[textureIndex];
			if (frameCounter == fastFlipSpeed)
			{
				frameCounter = 0;
				if (textureIndex == robotTextures.Length - 1)
				{
					textureIndex = 0;
				}
				textureIndex += 1;
			}
		} // End FlipFramesFast

		/// <summary>
		/// Steps back one frame per call until it reaches frame 0.
		/// </summary>
		public void FlipFramesFastReturn(params Texture2D[] robotTextures)
		{
			texture = robotTextures[textureIndex];
			if (textureIndex > 0)
			{
				frameCounter += 1;
				if (frameCounter == fastFlipSpeed)
				{
					frameCounter = 0;
					textureIndex -= 1;
				}
			}
		} // End FlipFramesFastReturn

	} // End Class

} // End Namespace
