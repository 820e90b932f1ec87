using static TouchCombined;
using UnityEngine;


	/// <summary>
	/// Slot-game logic behind the reels: symbol layout, touch handling and the choosing phase.
	/// </summary>
	public interface SlotLogicInterface
	{
	
			/**
	 * Return all pressed symbols as a PressedWheelsData
	 * @return front pressed wheels data
	 */
			PressedWheelsData getFrontPressedWheelData ();
	
	
			int[] getSymbolsForWheel (int wheelNumber);
	
			int GetPressedSymbolIndex (int wheelNumber);
			int GetFrontPressedSymbolIndex (int wheelNumber);

			void setTouchConstratins (Vector3 downLeft, Vector3 topRight);
	
			/// <summary>
			/// Returns true when the touch changed a wheel's pressed symbol.
			/// </summary>
			bool HandleTouch (SlotMachinetouch touchPos, bool[] wheelsSpinning);
	
			bool AreAllWheelsChosen ();

			/**
	 * Forces the logic to finish the choose etape. the pressedWheelData will be the pressed symbol
	 * for each wheel (or "middle" if no pressed symbol).
	 */
			void ForceChoose ();
	
			/// <summary>
			/// Seconds are not stated; callers use this as the limit before ForceChoose.
			/// </summary>
			float GetTimeLimitForChoosing ();
		
	}
