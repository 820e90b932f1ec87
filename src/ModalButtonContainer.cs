/*
 * Contract for a modal button that reports whether a touch hits it and can destroy itself.
 */
using static TouchCombined;

public interface ModalButtonContainer
{
		bool isTouched (SlotMachinetouch touch);
	
		void Destroy ();
}
