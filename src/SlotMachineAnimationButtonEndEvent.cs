/*
 * Receives the end-of-clip event on a button's GameObject, resuming breathing first and then
 * firing any deferred click.
 */
using UnityEngine;

public class SlotMachineAnimationButtonEndEvent : MonoBehaviour {

    public  SlotMachineAnimatingButton owner;

    public void onEndAnimation()
    {
        if (owner.ShouldBeBreathing)
        {
            owner.StartBreathAnimation();
            
        }
        if (owner.wasClicked)
        {
            owner.onClick();            
        }
        owner.wasClicked = false;
    }
}
