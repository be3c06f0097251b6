// Stand-in for the Xbox 360 controller, which this machine lacks: it takes the place of MonoGame's GamePad
// in this game. Player one's pad is the keyboard; players two to four are not connected. It has no motor.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        static readonly Dictionary<Keys, Buttons> KeyboardButtons = new Dictionary<Keys, Buttons>
        {
            { Keys.Up, Buttons.DPadUp }, { Keys.Down, Buttons.DPadDown },
            { Keys.Left, Buttons.DPadLeft }, { Keys.Right, Buttons.DPadRight },
            { Keys.A, Buttons.A }, { Keys.B, Buttons.B }, { Keys.X, Buttons.X }, { Keys.Y, Buttons.Y },
            { Keys.Enter, Buttons.Start }, { Keys.Back, Buttons.Back },
            { Keys.L, Buttons.LeftShoulder }, { Keys.R, Buttons.RightShoulder },
        };

        public static GamePadState GetState(PlayerIndex PlayerIndex)
        {
            if (PlayerIndex != PlayerIndex.One)
                return GamePadState.Default;
            KeyboardState KeyboardState = Keyboard.GetState();
            List<Buttons> Pressed = new List<Buttons>();
            foreach (KeyValuePair<Keys, Buttons> KeyButton in KeyboardButtons)
                if (KeyboardState.IsKeyDown(KeyButton.Key))
                    Pressed.Add(KeyButton.Value);
            return new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Pressed.ToArray());
        }

        public static bool SetVibration(PlayerIndex PlayerIndex, float LeftMotor, float RightMotor)
        {
            return false;
        }
    }
}
