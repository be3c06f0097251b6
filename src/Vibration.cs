/*
 * Runs gamepad rumble for a set number of Update calls. CreateVibration starts the motors on the
 * last-used pad and sets a countdown, and each Update call decrements it, stopping the motors when
 * it reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PrineRen
{
	static class Vibration
	{
		/// <summary>
		/// -1 means nothing is running, and Update leaves it there.
		/// </summary>
		static private int FramesRemaining = -1;

		static private PlayerIndex UsedPlayerIndex;

		static public void CreateVibration( float LowFrequencyMotor, float HighFrequencyMotor, int FramesLength )
		{
			if (Globals.Options.VibrationEnabled == true)
			{
				// Only one pad index is tracked, so the old pad is stopped before switching, or it
				// would keep rumbling.
				if (FramesRemaining >= 0 && UsedPlayerIndex != Input.LastUsedPlayerIndex)
				{
					GamePad.SetVibration( UsedPlayerIndex, 0, 0 );
				}

				FramesRemaining = FramesLength;

				UsedPlayerIndex = Input.LastUsedPlayerIndex;

				GamePad.SetVibration( UsedPlayerIndex, LowFrequencyMotor, HighFrequencyMotor );
			}
		}

		static public void Update( )
		{
			// For example, with FramesLength 15 the motors stop on the sixteenth Update call, and
			// the count then drops to -1.
			if (Vibration.FramesRemaining == 0)
			{
				GamePad.SetVibration( UsedPlayerIndex, 0, 0 );
			}

			if (Vibration.FramesRemaining >= 0)
			{
				Vibration.FramesRemaining--;
			}
		}

		static public void CreateKillVibration( )
		{
			CreateVibration( 1, 0.5f, 60 );
		}

		static public void CreateDamageVibration( )
		{
			CreateVibration( 1, 0, 15 );
		}
	}
}
