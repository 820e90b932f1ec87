/*
 * Turns touch positions into presses on a grid of wheels and visible symbol rows, and keeps the
 * chosen row for each wheel in a PressedWheelsData. setTouchConstratins must run first to size the
 * grid cells. handleTouch then maps each touch to a cell and rejects touches outside the grid, on
 * spinning wheels, or on cells ruled out by riggedFingers; it passes the rest to SymbolPressed.
 * SymbolPressed applies a closeness tolerance, records the press, and moves adjacent wheels to row
 * 1 when they are more than one row away.
 */
using System;
using UnityEngine;
using static TouchCombined;

public class FingerAlgo
{
	
		private float heightOfSYmbol = 1f;
		private float spinnerHeightStart;
		private float spinnerWidthStart;
		private float DistancetoNextWheel;
	
		private Vector3 lastTouchPos;
	
		private int numberOfWheels;
		private int numberOfFrontSymbols;
	
		/// <summary>
		/// When set, this is indexed [wheel][row with 0 at the top], and a false cell makes
		/// handleTouch ignore touches there. clean resets it to null, which allows every cell.
		/// </summary>
		public bool[][] riggedFingers;
	
		private PressedWheelsData pressedWheelData;

		public FingerAlgo(int numberOfWheels, int numberOfFrontSymbols)

		{
				this.numberOfWheels = numberOfWheels;
				this.numberOfFrontSymbols = numberOfFrontSymbols;
				pressedWheelData = new PressedWheelsData (numberOfWheels);
				lastTouchPos = new Vector3 (0, 0, 0);
		}

		public void clean ()
		{
				pressedWheelData.clean ();
				riggedFingers = null;
		}

		/// <summary>
		/// Must be called before handleTouch, because it divides the spinner rectangle into
		/// numberOfWheels columns and numberOfFrontSymbols rows.
		/// </summary>
		public void setTouchConstratins (Vector3 downLeft, Vector3 topRight)

		{

				spinnerWidthStart = downLeft.x;
				spinnerHeightStart = downLeft.y;
		
				DistancetoNextWheel = (topRight.x - downLeft.x) / numberOfWheels;
		
				heightOfSYmbol = (topRight.y - downLeft.y) / numberOfFrontSymbols;
		
		}

		public int getPreseedInWheel (int wheelNumber)
		{
				return pressedWheelData.getPreseedInWheel (wheelNumber);
		}

		public void unPressWheel (int wheelNumber)
		{
				pressedWheelData.unPressWheel (wheelNumber);
		}

		public void press (int wheelNumber, int symbolIndex)
		{
				pressedWheelData.press (wheelNumber, symbolIndex);
		}

		public int GetNumberOfWheelsPressed ()
		{
				return pressedWheelData.GetNumberOfWheelsPressed ();
		}

		public bool handleTouch (SlotMachinetouch touch, bool[] wheelsSpinning)

		{

				Vector3 touchPos = touch.touchPos;

				// Vertical movement since the last touch, in symbol heights; a new touch measures
				// from where it went down.
				if (touch.phase == TouchPhase.Began) {
						lastTouchPos = touchPos;
				}
				Vector3 velocity = new Vector3 (0, (touchPos.y - lastTouchPos.y) / heightOfSYmbol, 0);
				lastTouchPos = touchPos;

			   // The finger position leads by half of its last vertical move: with a symbol height
			   // of 1, moving from y 2 to y 3 gives a fingerY of 3.5.
			   float fingerY = touchPos.y+((velocity.y * heightOfSYmbol)/2); 
				int widthIndex = (int)((touchPos.x - spinnerWidthStart) / DistancetoNextWheel);
				int heightIndex = (int)((fingerY - spinnerHeightStart) / heightOfSYmbol);

				//calculate the distance from the center of the symbol
				double middleOfTouchedSymbolX = spinnerWidthStart + ((widthIndex + 0.5) * DistancetoNextWheel);
				double middleOfTouchedSymbolY = spinnerHeightStart + ((heightIndex + 0.5) * heightOfSYmbol);
				float distX = (float)((touchPos.x - middleOfTouchedSymbolX) / DistancetoNextWheel);
				float distY = (float)((middleOfTouchedSymbolY - fingerY) / heightOfSYmbol);

				// Flips the row so that 0 is the top row; with three rows, the bottom row 0
				// becomes 2.
				heightIndex = 2 - heightIndex;

				if (heightIndex < 0 || heightIndex >= numberOfFrontSymbols) {
						return false;
				}

				if (widthIndex < 0 || widthIndex >= numberOfWheels) {
						return false;
				}

				if (wheelsSpinning [widthIndex]) {
						return false;
				}
		
				if (riggedFingers != null) {
						if (!riggedFingers [widthIndex] [heightIndex]) {
								return false;
						}
				}
		
				return this.SymbolPressed (widthIndex, heightIndex, distX, distY);


		}

		/**
	 * 
	 * @param wheelNumber the wheel number 
	 * @param symbolIndex the symbol index from the top left (of the whole screen)
	 * @return true if the symbol has changed
	 */
		public bool SymbolPressed (int wheelNumber, int symbolIndex, float howCloseX, float howCloseY)
		{

				float err;
				bool result = false;

				int leftSymb = symbolIndex;
				int rightSymb = symbolIndex;

				// The tolerance is a fraction of the cell size, where 0.5 means anywhere in the
				// cell. It is tighter (0.3) on a wheel that is already pressed, and 0.4 once four
				// wheels are pressed.
				if (pressedWheelData.IsWheelPressed (wheelNumber)) {
						err = 0.3f;
				} else {
						if (pressedWheelData.GetNumberOfWheelsPressed () == 4) {
								err = 0.4f;
						} else {
								err = 0.5f;
						}
				}
		
				if ((System.Math.Abs (howCloseX) <= err) && (System.Math.Abs (howCloseY) <= err)) {		
						if (pressedWheelData.getPreseedInWheel (wheelNumber) != symbolIndex) {
								result = true;
						}
						pressedWheelData.press (wheelNumber, symbolIndex);

						//force legal play, is the left neighbor is spined to another symbol, press the middle symbol
						if (wheelNumber != 0) {
								// An unpressed neighbour keeps symbolIndex and so is never moved.
								// A pressed neighbour more than one row away is set to row 1, for
								// example one on row 2 beside a press on row 0.
								if (pressedWheelData.IsWheelPressed (wheelNumber - 1)) {
										leftSymb = pressedWheelData.getPreseedInWheel (wheelNumber - 1);
								}
				
								if (System.Math.Abs (leftSymb - symbolIndex) > 1) {
										pressedWheelData.press (wheelNumber - 1, 1);
								}
						}
			
						if (wheelNumber != (numberOfWheels - 1)) {
								if (pressedWheelData.IsWheelPressed (wheelNumber + 1)) {
										rightSymb = pressedWheelData.getPreseedInWheel (wheelNumber + 1);
								}
				
								if (System.Math.Abs (rightSymb - symbolIndex) > 1) {
										pressedWheelData.press (wheelNumber + 1, 1);
								}
						}
				}
				return result;
		}

		public void ForceChoose ()
		{
				pressedWheelData.Complete ();
		}

		/// <summary>
		/// Returns a new PressedWheelsData filled through copyTo, not the instance this class keeps
		/// updating.
		/// </summary>
		public PressedWheelsData getPressed ()
		{
				PressedWheelsData copy = new PressedWheelsData (pressedWheelData.numberOfWheels);
				pressedWheelData.copyTo (copy);
				return copy;
		}
}
