/*
 * Enumerates four logical gamer indexes, One through Four, valued 0 to 3; an unassigned field
 * holds One.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Lodestar1000
{
    public enum LogicalGamerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
