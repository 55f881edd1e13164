using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// Polls the four pads once a frame and keeps last frame's states, so a press is seen once.
    /// Game code asks by slot (its player index); returnControllingPlayer maps each slot to the
    /// physical pad that drives it. While pad One or pad Two is not connected its state is made
    /// from its own block of keys, so the game can be played without pads.
    /// </summary>
    public class ControllingPlayers
    {
        /// <summary>
        /// This frame's state of the pad behind each slot.
        /// </summary>
        public GamePadState[] current = new GamePadState[4];
        public PlayerIndex[] returnControllingPlayer = { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };

        // Indexed by physical pad, not by slot.
        GamePadState[] pads = new GamePadState[4];
        GamePadState[] previousPads = new GamePadState[4];
        // A slot holds its pad only once someone joined with it (slot 0 on the title splash).
        bool[] joined = new bool[4];

        public void update()
        {
            update(Keyboard.GetState(), new GamePadState[] { GamePad.GetState(PlayerIndex.One), GamePad.GetState(PlayerIndex.Two),
                GamePad.GetState(PlayerIndex.Three), GamePad.GetState(PlayerIndex.Four) });
        }

        internal void update(KeyboardState keyboard, GamePadState[] states)
        {
            pads.CopyTo(previousPads, 0);
            states.CopyTo(pads, 0);
            if (!pads[0].IsConnected)
            {
                pads[0] = keyboardPad(keyboard, padOneKeys);
            }
            if (!pads[1].IsConnected)
            {
                pads[1] = keyboardPad(keyboard, padTwoKeys);
            }
            for (int i = 0; i < current.Length; i++)
            {
                current[i] = pads[(int)returnControllingPlayer[i]];
            }
        }

        // Each pad's keys in the order: left stick / D-pad up, down, left, right; A, B, X, Y, Start;
        // left, right trigger; right stick up, down, left, right.
        static readonly Keys[] padOneKeys = { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Enter,
            Keys.Q, Keys.E, Keys.W, Keys.S, Keys.A, Keys.D };
        static readonly Keys[] padTwoKeys = { Keys.I, Keys.K, Keys.J, Keys.L, Keys.N, Keys.M, Keys.OemComma, Keys.OemPeriod, Keys.P,
            Keys.U, Keys.O, Keys.T, Keys.G, Keys.F, Keys.H };

        /// <summary>
        /// The keyboard's stand-in for a pad, from that pad's block of keys.
        /// </summary>
        internal static GamePadState keyboardPad(KeyboardState k, Keys[] keys)
        {
            Vector2 left = keyVector(k, keys[0], keys[1], keys[2], keys[3]);
            Vector2 right = keyVector(k, keys[11], keys[12], keys[13], keys[14]);
            Buttons[] buttons = { Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight, Buttons.A, Buttons.B, Buttons.X,
                Buttons.Y, Buttons.Start, Buttons.LeftTrigger, Buttons.RightTrigger };
            List<Buttons> down = new List<Buttons>();
            for (int i = 0; i < buttons.Length; i++)
            {
                if (k.IsKeyDown(keys[i]))
                {
                    down.Add(buttons[i]);
                }
            }
            return new GamePadState(left, right, k.IsKeyDown(keys[9]) ? 1 : 0, k.IsKeyDown(keys[10]) ? 1 : 0, down.ToArray());
        }

        static Vector2 keyVector(KeyboardState k, Keys up, Keys down, Keys left, Keys right)
        {
            // Pad sticks point up with positive Y.
            return new Vector2((k.IsKeyDown(right) ? 1 : 0) - (k.IsKeyDown(left) ? 1 : 0), (k.IsKeyDown(up) ? 1 : 0) - (k.IsKeyDown(down) ? 1 : 0));
        }

        /// <summary>
        /// Down this frame and up last frame.
        /// </summary>
        public bool buttonPressed(int slot, Buttons button)
        {
            return pressed((int)returnControllingPlayer[slot], button);
        }

        public bool buttonHeld(int slot, Buttons button)
        {
            return pads[(int)returnControllingPlayer[slot]].IsButtonDown(button);
        }

        /// <summary>
        /// Up this frame and down last frame.
        /// </summary>
        public bool buttonReleased(int slot, Buttons button)
        {
            int pad = (int)returnControllingPlayer[slot];
            return pads[pad].IsButtonUp(button) && previousPads[pad].IsButtonDown(button);
        }

        /// <summary>
        /// Fills the slot with a pad that pressed Start this frame and that no other joined slot
        /// holds. Returns true when the slot was filled.
        /// </summary>
        public bool initialiseOtherPlayerWithoutSignIn(int slot)
        {
            for (int pad = 0; pad < pads.Length; pad++)
            {
                bool held = false;
                for (int i = 0; i < joined.Length; i++)
                {
                    held |= i != slot && joined[i] && (int)returnControllingPlayer[i] == pad;
                }
                if (!held && pressed(pad, Buttons.Start))
                {
                    returnControllingPlayer[slot] = (PlayerIndex)pad;
                    current[slot] = pads[pad];
                    joined[slot] = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The title splash starts afresh: no slot holds a pad, and whichever pad presses Start
        /// becomes slot 0's.
        /// </summary>
        internal bool startPressedForFirstPlayer()
        {
            Array.Clear(joined, 0, joined.Length);
            return initialiseOtherPlayerWithoutSignIn(0);
        }

        bool pressed(int pad, Buttons button)
        {
            return pads[pad].IsButtonDown(button) && previousPads[pad].IsButtonUp(button);
        }
    }
}
