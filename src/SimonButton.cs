/*
 * Represents one prompt in a Simon-style game, bound through its constructor to a single gamepad
 * input: a face button, a d-pad direction or a thumbstick direction. Each button starts
 * Transparent at slowSpeed. GetButtonState, GetDPadState and GetThumbstickState each clear
 * pickedFlag and test the current GamePadState against one stored direction field. On a match they
 * set pickedFlag and turn the color White, then return the flag. Each method reads only its own
 * direction field, so the caller must use the method that matches how the button was built.
 */
#region Using Statements
using System;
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
    class SimonButton
    {
        /// <summary>
        /// SimonsButtons and SimonsDPad list their directions in different orders, so Right is 1 in
        /// one enum and 2 in the other; their integer values don't line up across enums.
        /// </summary>
        public enum SimonsButtons { ButtonUp, ButtonRight, ButtonDown, ButtonLeft };

        public enum SimonsDPad { DPadUp, DPadDown, DPadRight, DPadLeft };

        /// <summary>
        /// Left-stick directions take values 0 to 3 and right-stick directions 4 to 7; LeftStickUp
        /// is the value of an unset field.
        /// </summary>
        public enum SimonsThumbsticks { LeftStickUp, LeftStickDown, LeftStickRight, LeftStickLeft, RightStickUp, RightStickDown, RightStickRight, RightStickLeft };

        public Vector2 position;

        public Texture2D texture;

        public Color color;

        public int number;

        public Buttons button;

        public SimonsThumbsticks myThumbstickDirection;

        public SimonsDPad myDPadDirection;

        public SimonsButtons myButtonDirection;

        /// <summary>
        /// Reset to false at the start of every Get*State call, so it reflects only the most recent
        /// check.
        /// </summary>
        public bool pickedFlag;

        /// <summary>
        /// A 2 by 4 grid of flags, all false when the button is created.
        /// </summary>
        public bool[,] myPickedFlag = new bool[2, 4];

        public bool previousPickedFlag;

        public bool isPressed;

        public bool dPadDelay;

        public string sound;

        public int slowSpeed = 20;

        public int fastSpeed = 10;
        /// <summary>
        /// Every constructor starts buttonSpeed at slowSpeed, which is 20.
        /// </summary>
        public int buttonSpeed;

        public int upDPadCounter;

        public int rightDPadCounter;

        public int downDPadCounter;

        public int leftDPadCounter;
        
        /// <summary>
        /// Every constructor starts the button invisible (Transparent) and at slowSpeed. This
        /// one sets no direction field, so each direction field keeps its first enum value.
        /// </summary>
        public SimonButton(Texture2D loadedTexture, float xLocation, float yLocation, int chosenNumber, Buttons myButton, string loadedSound)
        {
            position = new Vector2(xLocation, yLocation);

            texture = loadedTexture;

            color = Color.Transparent;

            number = chosenNumber;

            button = myButton;

            sound = loadedSound;

            buttonSpeed = slowSpeed;
        }

        /// <summary>
        /// Sets only myButtonDirection; myDPadDirection and myThumbstickDirection stay at DPadUp
        /// and LeftStickUp, so calling GetDPadState or GetThumbstickState on this button tests
        /// those defaults.
        /// </summary>
        public SimonButton(Texture2D loadedTexture, float xLocation, float yLocation, int chosenNumber, Buttons myButton, SimonsButtons simonsButtonDirection, string loadedSound)
        {
            position = new Vector2(xLocation, yLocation);

            texture = loadedTexture;

            color = Color.Transparent;

            number = chosenNumber;

            button = myButton;

            myButtonDirection = simonsButtonDirection;

            sound = loadedSound;

            buttonSpeed = slowSpeed;
        }

        /// <summary>
        /// Sets only the thumbstick direction; GetButtonState or GetDPadState on this button would
        /// test ButtonUp or DPadUp.
        /// </summary>
        public SimonButton(Texture2D loadedTexture, float xLocation, float yLocation, int chosenNumber, Buttons myButton, SimonsThumbsticks simonsThumbStickDirection, string loadedSound)
        {
            position = new Vector2(xLocation, yLocation);

            texture = loadedTexture;

            color = Color.Transparent;

            number = chosenNumber;

            button = myButton;

            myThumbstickDirection = simonsThumbStickDirection;

            sound = loadedSound;

            buttonSpeed = slowSpeed;
        }

        /// <summary>
        /// Sets only the d-pad direction; GetButtonState or GetThumbstickState on this button would
        /// test ButtonUp or LeftStickUp.
        /// </summary>
        public SimonButton(Texture2D loadedTexture, float xLocation, float yLocation, int chosenNumber, Buttons myButton, SimonsDPad simonsDPadDirection, string loadedSound)
        {
            position = new Vector2(xLocation, yLocation);

            texture = loadedTexture;

            color = Color.Transparent;

            number = chosenNumber;

            button = myButton;

            myDPadDirection = simonsDPadDirection;

            sound = loadedSound;

            buttonSpeed = slowSpeed;
        }

        //Method for Simon game prompts for thumbsticks
        public bool GetThumbstickState(bool acceptableGamePad, Vector2 leftThumbStick, Vector2 rightThumbStick, GamePadState gamePadState)
        {
            // An axis must exceed 0.8 strictly and outweigh the other axis: (0.9, 0.85) counts
            // only as LeftStickRight, (0.85, 0.85) counts for neither direction, and exactly 0.8
            // never counts.
            float deadZone = 0.8f;

            pickedFlag = false;

            // A match turns the color White, but no branch here resets it, so a lit button stays
            // White after a later miss until color is set elsewhere.
            switch (myThumbstickDirection)
            {
                case SimonsThumbsticks.LeftStickUp :
                    // When acceptableGamePad is false no case can match, so the method returns
                    // false and leaves color untouched; the same holds for the d-pad and
                    // face-button checks.
                    if (acceptableGamePad && leftThumbStick.Y > deadZone && Math.Abs(leftThumbStick.Y) > Math.Abs(leftThumbStick.X))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.LeftStickRight:
                    if (acceptableGamePad && leftThumbStick.X > deadZone && Math.Abs(leftThumbStick.X) > Math.Abs(leftThumbStick.Y))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.LeftStickDown:
                    if (acceptableGamePad && leftThumbStick.Y < -deadZone && Math.Abs(leftThumbStick.Y) > Math.Abs(leftThumbStick.X))
                    {
                            pickedFlag = true;
                            color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.LeftStickLeft:
                    if (acceptableGamePad && leftThumbStick.X < -deadZone && Math.Abs(leftThumbStick.X) > Math.Abs(leftThumbStick.Y))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.RightStickUp:
                    if (acceptableGamePad && rightThumbStick.Y > deadZone && Math.Abs(rightThumbStick.Y) > Math.Abs(rightThumbStick.X))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.RightStickRight:
                    if (acceptableGamePad && rightThumbStick.X > deadZone && Math.Abs(rightThumbStick.X) > Math.Abs(rightThumbStick.Y))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.RightStickDown:
                    if (acceptableGamePad && rightThumbStick.Y < -deadZone && Math.Abs(rightThumbStick.Y) > Math.Abs(rightThumbStick.X))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;

                case SimonsThumbsticks.RightStickLeft:
                    if (acceptableGamePad && rightThumbStick.X < -deadZone && Math.Abs(rightThumbStick.X) > Math.Abs(rightThumbStick.Y))
                    {
                        pickedFlag = true;
                        color = Color.White;
                    }
                    break;                 
            }
            return pickedFlag;
        }

        //Method for Simon game prompts for the d-pad
        public bool GetDPadState(bool acceptableGamePad, GamePadState gamePadState, GamePadState previousGamePadState)
        {
            pickedFlag = false;

            switch (myDPadDirection)
            {
                case SimonsDPad.DPadUp:
                    if (acceptableGamePad)
                    {
                        // Only the current state is read, so a held direction reports true on
                        // every call, not just on the call where it was first pressed.
                        if (gamePadState.DPad.Up == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsDPad.DPadRight:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.DPad.Right == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsDPad.DPadDown:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.DPad.Down == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsDPad.DPadLeft:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.DPad.Left == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;
            }
            return pickedFlag;
        }
        //Method for Simon game prompts for the Controller Buttons
        public bool GetButtonState(bool acceptableGamePad, GamePadState gamePadState, GamePadState previousGamePadState)
        {
            pickedFlag = false;

            switch (myButtonDirection)
            {
                // Directions map to face buttons by their position on the standard controller: Y
                // on top, B right, A bottom, X left.
                case SimonsButtons.ButtonUp:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.Buttons.Y == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsButtons.ButtonRight:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.Buttons.B == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsButtons.ButtonDown:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.Buttons.A == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;

                case SimonsButtons.ButtonLeft:
                    if (acceptableGamePad)
                    {
                        if (gamePadState.Buttons.X == ButtonState.Pressed)
                        {
                            color = Color.White;
                            pickedFlag = true;
                        }
                    }
                    break;
            }
            // Returns the same flag the method stored, so callers can read either the return value
            // or pickedFlag afterward.
            return pickedFlag;
        }
    }
}
