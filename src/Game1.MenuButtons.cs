/*
 * Builds the main menu's four buttons, each from a normal and an alternate texture loaded through
 * the content manager, stacked vertically so each button starts at the previous button's bottom
 * edge. Both builders lay out the same buttons. The first resets the menu selection to the first
 * button, and the second marks the game as purchased. When free mode is locked, the third button
 * is rebuilt with locked textures after the normal one has been made. Both read shared fields (the
 * button position vector, the menu rectangle and the background width), which must be set before
 * either method runs.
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
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Builds the initial array of menu buttons
        /// </summary>
        private void CreateInitialNonTrialMenuButtons()
        {
            // Index order sets vertical order: play, help, free, options, top to bottom.
            menuButtons = new MenuButton[4];
            menuButtons[0] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_play_0"),
                Content.Load<Texture2D>("MenuButtons\\button_play_1"),
                menuButtonVector.X, menuButtonVector.Y,
                menuRectangle, menuBackground.Width);
            // The Y position comes from the previous button's rectangle bottom, so buttons must be
            // built in index order. For example, if button 0 starts at Y 100 and its rectangle is
            // 50 tall, this button starts at 150.
            menuButtons[1] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_help_0"),
                Content.Load<Texture2D>("MenuButtons\\button_help_1"),
                menuButtonVector.X, menuButtons[0].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            menuButtons[2] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_free_0"),
                Content.Load<Texture2D>("MenuButtons\\button_free_1"),
                menuButtonVector.X, menuButtons[1].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            menuButtons[3] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_options_0"),
                Content.Load<Texture2D>("MenuButtons\\button_options_1"),
                menuButtonVector.X, menuButtons[2].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            if (isFreeModeLocked)
            {
                // Replaces the unlocked free-mode button at the same Y position. The options
                // button was already placed from the unlocked button's bottom and is not moved.
                menuButtons[2] = new MenuButton(
                    Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
                    Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
                    menuButtonVector.X, menuButtons[1].rectangle.Bottom,
                    menuRectangle, menuBackground.Width);
            }
            // Puts the selection back on the first button, play, whenever the menu is first built.
            myCurrentIndex = 0;
        }

        /// <summary>
        /// Builds the NEW array of menu buttons assuming that the game has been purchased
        /// </summary>
        private void CreateNonTrialMenuButtons()
        {
            // Same layout as the initial builder, but this one leaves the current selection index
            // unchanged.
            menuButtons = new MenuButton[4];
            menuButtons[0] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_play_0"),
                Content.Load<Texture2D>("MenuButtons\\button_play_1"),
                menuButtonVector.X, menuButtonVector.Y,
                menuRectangle, menuBackground.Width);
            menuButtons[1] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_help_0"),
                Content.Load<Texture2D>("MenuButtons\\button_help_1"),
                menuButtonVector.X, menuButtons[0].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            menuButtons[2] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_free_0"),
                Content.Load<Texture2D>("MenuButtons\\button_free_1"),
                menuButtonVector.X, menuButtons[1].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            menuButtons[3] = new MenuButton(
                Content.Load<Texture2D>("MenuButtons\\button_options_0"),
                Content.Load<Texture2D>("MenuButtons\\button_options_1"),
                menuButtonVector.X, menuButtons[2].rectangle.Bottom,
                menuRectangle, menuBackground.Width);
            // The lock check still applies here, so buying the game does not by itself unlock free
            // mode in the menu.
            if (isFreeModeLocked)
            {
                menuButtons[2] = new MenuButton(
                    Content.Load<Texture2D>("MenuButtons\\button_free_0_locked"),
                    Content.Load<Texture2D>("MenuButtons\\button_free_1_locked"),
                    menuButtonVector.X, menuButtons[1].rectangle.Bottom,
                    menuRectangle, menuBackground.Width);
            }
            // The purchased flag is set only after the rebuilt buttons are in place.
            gamePurchased = true;
        }

        /// <summary>
        /// Unload your graphics content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
    }
}
