/*
 * Polls all four gamepads and merges them into one SInputState, so any pad can control the game.
 * Update moves the current state into PreviousPressedState before polling, which lets callers
 * compare two consecutive polls. Each button or direction sets a gameplay flag and, where one
 * exists, a menu flag. The pad that gave the input becomes LastUsedPlayerIndex, which Globals uses
 * to pick the gamertag for a best time. The derived and combined flags are computed after the
 * loop, so they reflect all pads together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PrineRen
{
    class Input
    {  
        /// <summary>
        /// Only Update replaces these two: the old current state becomes the previous one.
        /// </summary>
        public static SInputState PressedState;
        public static SInputState PreviousPressedState;

        /// <summary>
        /// Stays on the first pad until another pad reports input.
        /// </summary>
        public static PlayerIndex LastUsedPlayerIndex = PlayerIndex.One;
        public static bool LastUsedPlayerIndexIsConnected = true;

        public static void Update()
        {
            PreviousPressedState = PressedState;
            PressedState = GetPressedState();
        }

        /// <summary>
        /// Makes every menu flag look already held in the previous state, so a menu button that is
        /// still down does not compare as a fresh press against PressedState.
        /// </summary>
        public static void SetAllPreviousMenuPressed()
        {
            PreviousPressedState.MenuUp = true;
            PreviousPressedState.MenuDown = true;
            PreviousPressedState.MenuLeft = true;
            PreviousPressedState.MenuRight = true;
            PreviousPressedState.MenuA = true;
            PreviousPressedState.MenuB = true;
            PreviousPressedState.MenuX = true;
            PreviousPressedState.MenuStart = true;
            PreviousPressedState.MenuBack = true;
            PreviousPressedState.MenuAOrStart = true;
            PreviousPressedState.MenuBOrBack = true;
            PreviousPressedState.AnyMenuPressed = true;
        }

        public static SInputState GetPressedState()
        {
            SInputState ret = new SInputState();
            GamePadState GamePadState;
            // PlayerIndex is an enum, so ++ walks from One to Four.
            for (PlayerIndex PlayerIndex = PlayerIndex.One;
                PlayerIndex <= PlayerIndex.Four; PlayerIndex++)
            {
                GamePadState = GamePad.GetState(PlayerIndex);
                // Only updated when the loop reaches the pad recorded as last used at that point.
                if (PlayerIndex == LastUsedPlayerIndex)
                {
                    LastUsedPlayerIndexIsConnected = GamePadState.IsConnected;
                }
                // Deflecting the stick past half way counts the same as the D-pad. If several pads
                // give input in one poll, the pad later in the loop ends up as
                // LastUsedPlayerIndex.
                if (GamePadState.ThumbSticks.Left.X > 0.5f || 
                    GamePadState.DPad.Right == ButtonState.Pressed)
                {
                    ret.Right = true;
                    ret.MenuRight = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.ThumbSticks.Left.X < -0.5f ||
                    GamePadState.DPad.Left == ButtonState.Pressed)
                {
                    ret.Left = true;
                    ret.MenuLeft = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.ThumbSticks.Left.Y > 0.5f ||
                    GamePadState.DPad.Up == ButtonState.Pressed)
                {
                    ret.Up = true;
                    ret.MenuUp = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.ThumbSticks.Left.Y < -0.5f ||
                    GamePadState.DPad.Down == ButtonState.Pressed)
                {
                    ret.Down = true;
                    ret.MenuDown = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.A == ButtonState.Pressed)
                {
                    ret.SelectCard = true;
                    ret.MenuA = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.B == ButtonState.Pressed)
                {
                    ret.DeselectCard = true;
                    ret.MenuB = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.X == ButtonState.Pressed)
                {
                    ret.MoveToCell = true;
                    ret.MenuX = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                // Y and the shoulder buttons set only gameplay flags and have no menu equivalent.
                if (GamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    ret.MoveToFoundation = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.LeftShoulder == ButtonState.Pressed ||
                    GamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    ret.ShowAces = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.Start == ButtonState.Pressed)
                {
                    ret.MenuStart = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
                if (GamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    // Back acts as Undo during play and as Back in menus.
                    ret.Undo = true;
                    ret.MenuBack = true;
                    LastUsedPlayerIndex = PlayerIndex;
                }
            }
            // Opposite directions cancel out rather than one winning, even when they come from two
            // different pads.
            if (ret.Left && ret.Right)
            {
                ret.Left = false;
                ret.Right = false;
            }
            if (ret.Up && ret.Down)
            {
                ret.Up = false;
                ret.Down = false;
            }
            if(ret.MenuLeft && ret.MenuRight)
            {
                ret.MenuLeft = false;
                ret.MenuRight = false;
            }
            if (ret.MenuUp && ret.MenuDown)
            {
                ret.MenuUp = false;
                ret.MenuDown = false;
            }
            // The combined flags let menus accept either button to confirm or to cancel.
            if (ret.MenuB || ret.MenuBack)
            {
                ret.MenuBOrBack = true;
            }
            if (ret.MenuA || ret.MenuStart)
            {
                ret.MenuAOrStart = true;
            }
            // AnyMenuPressed checks only the raw menu flags; the two combined flags follow from
            // them.
            if (ret.MenuUp || ret.MenuDown || ret.MenuLeft || ret.MenuRight ||
                ret.MenuA || ret.MenuB || ret.MenuX || ret.MenuStart || ret.MenuBack)
            {
                ret.AnyMenuPressed = true;
            }
            return ret;
        }
    }
}
