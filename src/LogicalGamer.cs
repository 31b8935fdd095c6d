/*
 * Keeps one process-wide table that maps logical gamer slots to controller indices; GetPlayerIndex
 * reads it and SetPlayerIndex rewrites it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Lodestar1000
{
	/// <summary>
	/// Maps logical gamer indices to controller player indices.
	/// </summary>
	public static class LogicalGamer
	{
		/// <summary>
		/// Starts as an identity mapping. Readonly fixes only the array reference, so
		/// SetPlayerIndex can still change entries, and every caller sees the change.
		/// </summary>
		private static readonly PlayerIndex[] playerIndices = { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

		public static PlayerIndex GetPlayerIndex(LogicalGamerIndex index)
		{
			return playerIndices[(int)index];
		}

		public static void SetPlayerIndex(LogicalGamerIndex gamerIndex, PlayerIndex playerIndex)
		{
			playerIndices[(int)gamerIndex] = playerIndex;
		}
	}
}
