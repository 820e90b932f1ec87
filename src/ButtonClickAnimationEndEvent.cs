/*
 * Passes the animation end event on to the owning ButtonClick.
 */
using UnityEngine;

public class ButtonClickAnimationEndEvent : MonoBehaviour {
	
	public ButtonClick owner;

	public void onEndAnimation()
	{
		this.owner.onEndAnimation();
	}
}
