/*
 * Keeps the current and previous mouse and keyboard snapshots in one shared instance and answers
 * per-frame questions from them. Update must run once per frame before any query. It moves the new
 * snapshots into the old ones, reads fresh state, moves a one-pixel cursor rectangle and
 * recomputes the KeyDown flag. The "was pressed" and "was released" queries compare the two
 * snapshots, so each reports a transition only in the frame it happens. Mouse queries return false
 * while the cursor is outside the 800 by 600 area, and GetButtonText turns a fresh key press into
 * a short text string.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace StormsSoundMind.Code
{
    sealed class GInput
    {
        private static GInput gInput;
        /// <summary>
        /// One-pixel cursor rectangle; it starts at (-2,-2), off the window, and Update moves it to
        /// the mouse position.
        /// </summary>
        Rectangle rect = new Rectangle(-2, -2, 1, 1);
        MouseState newMouse, oldMouse;
        KeyboardState newKeyboard, oldKeyboard;

        /// <summary>
        /// Created on first access; every caller shares this instance and its snapshots.
        /// </summary>
        public static GInput Input { get { if (gInput == null) gInput = new GInput(); return gInput; } }

        /// <summary>
        /// True when at least one key is down and none of LeftAlt, LeftControl or LeftShift is;
        /// within this class only GetButtonText reads it.
        /// </summary>
        bool KeyDown;
        public void Update()
        {
            // The old snapshots must be taken before the new reads; calling Update twice in one
            // frame would make old equal new and drop every press and release edge.
            oldMouse = newMouse;
            oldKeyboard = newKeyboard;

            newMouse = Mouse.GetState();
            newKeyboard = Keyboard.GetState();

            rect.X = newMouse.X;
            rect.Y = newMouse.Y;

            var pressedKeys = newKeyboard.GetPressedKeys();

            if (pressedKeys.Length > 0
                && !newKeyboard.IsKeyDown(Keys.LeftAlt)
                && !newKeyboard.IsKeyDown(Keys.LeftControl)
                && !newKeyboard.IsKeyDown(Keys.LeftShift))
            {
                KeyDown = true;
            }
            else
            {
                KeyDown = false;
            }
        }

        /// <summary>
        /// Hit test of the cursor pixel against rect1; false whenever CursorOut is true, even for
        /// rectangles that reach past the screen edge.
        /// </summary>
        public bool CollisionCursor(Rectangle rect1)
        {
            if (CursorOut)
                return false;

            return rect.Intersects(rect1);
        }

        public bool KeyWasPressed(Keys key)
        {
            return newKeyboard.IsKeyDown(key) && oldKeyboard.IsKeyUp(key);
        }

        /// <summary>
        /// True only on the step from no keys held to some key held; pressing a second key while
        /// another is still down does not count.
        /// </summary>
        public bool KeyWasPressed()
        {
            return newKeyboard.GetPressedKeys().Length > 0 && oldKeyboard.GetPressedKeys().Length == 0;
        }

        public bool KeyIsPressed(Keys key)
        {
            return newKeyboard.IsKeyDown(key);
        }

        public bool KeyIsPressed()
        {
            return newKeyboard.GetPressedKeys().Length > 0;
        }

        /// <summary>
        /// Returns the first entry of GetPressedKeys in a frame where KeyWasPressed() holds,
        /// otherwise Keys.None; with two keys pressed in the same frame only one is reported.
        /// </summary>
        public Keys GetPressedKey()
        {
            if (KeyWasPressed())
                return newKeyboard.GetPressedKeys()[0];
            return Keys.None;
        }

        /// <summary>
        /// Edge test: pressed now and released in the previous snapshot; right selects the right
        /// button instead of the left.
        /// </summary>
        public bool MouseWasPressed(bool right = false)
        {
            if (CursorOut)
                return false;
            if (!right)
                return newMouse.LeftButton == ButtonState.Pressed && oldMouse.LeftButton == ButtonState.Released;
            else
                return newMouse.RightButton == ButtonState.Pressed && oldMouse.RightButton == ButtonState.Released;
        }

        public bool MouseIsPressed(bool right = false)
        {
            if (CursorOut)
                return false;
            if (!right)
                return newMouse.LeftButton == ButtonState.Pressed;
            else
                return newMouse.RightButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Mirror of MouseWasPressed: true only in the frame the button goes from pressed to
        /// released.
        /// </summary>
        public bool MouseWasReleased(bool right = false)
        {
            if (CursorOut)
                return false;
            if (!right)
                return newMouse.LeftButton == ButtonState.Released && oldMouse.LeftButton == ButtonState.Pressed;
            else
                return newMouse.RightButton == ButtonState.Released && oldMouse.RightButton == ButtonState.Pressed;
        }

        /// <summary>
        /// Bounds are inclusive: X from 0 to 800 and Y from 0 to 600 count as inside, matching the
        /// back buffer size set in Game1.
        /// </summary>
        public bool CursorOut
        {
            get { return (newMouse.X < 0 || newMouse.Y < 0 || newMouse.X > 800 || newMouse.Y > 600); }
        }

        public Point GetMousePoint
        {
            get { return newMouse.Position; }
        }

        public Vector2 GetMouseVector
        {
            get { return new Vector2(newMouse.X, newMouse.Y); }
        }

        [Obsolete("Требуется оптимизация.")]
        public string GetButtonText()
        {
            // Returns nothing if keys were already held in the previous snapshot while a key
            // without those modifiers is down now, so held keys do not repeat.
            if (oldKeyboard.GetPressedKeys().Length > 0 && KeyDown)
                return string.Empty;

            var text = "";
            // Letters, space, top-row and numpad digits, and Subtract map to text; any other key,
            // including Keys.None, leaves text empty.
            switch (GetPressedKey())
            {
                case Keys.Q: text = "Q"; break;
                case Keys.W: text = "W"; break;
                case Keys.E: text = "E"; break;
                case Keys.R: text = "R"; break;
                case Keys.T: text = "T"; break;
                case Keys.Y: text = "Y"; break;
                case Keys.U: text = "U"; break;
                case Keys.I: text = "I"; break;
                case Keys.O: text = "O"; break;
                case Keys.P: text = "P"; break;
                case Keys.A: text = "A"; break;
                case Keys.S: text = "S"; break;
                case Keys.D: text = "D"; break;
                case Keys.F: text = "F"; break;
                case Keys.G: text = "G"; break;
                case Keys.H: text = "H"; break;
                case Keys.J: text = "J"; break;
                case Keys.K: text = "K"; break;
                case Keys.L: text = "L"; break;
                case Keys.Z: text = "Z"; break;
                case Keys.X: text = "X"; break;
                case Keys.C: text = "C"; break;
                case Keys.V: text = "V"; break;
                case Keys.B: text = "B"; break;
                case Keys.N: text = "N"; break;
                case Keys.M: text = "M"; break;
                case Keys.Space: text = " "; break;

                case Keys.D0:
                case Keys.NumPad0: text = "0"; break;

                case Keys.D1:
                case Keys.NumPad1: text = "1"; break;

                case Keys.D2:
                case Keys.NumPad2: text = "2"; break;

                case Keys.D3:
                case Keys.NumPad3: text = "3"; break;

                case Keys.D4:
                case Keys.NumPad4: text = "4"; break;

                case Keys.D5:
                case Keys.NumPad5: text = "5"; break;

                case Keys.D6:
                case Keys.NumPad6: text = "6"; break;

                case Keys.D7:
                case Keys.NumPad7: text = "7"; break;

                case Keys.D8:
                case Keys.NumPad8: text = "8"; break;

                case Keys.D9:
                case Keys.NumPad9: text = "9"; break;

                case Keys.Subtract: text = "-"; break;
            }
            // Letters come out lower case unless LeftShift was down in the previous snapshot;
            // ToLower leaves digits, space and the minus sign unchanged.
            if (text.Length > 0 && !oldKeyboard.IsKeyDown(Keys.LeftShift))
                text = text.ToLower();
            return text;
        }
    }
}
