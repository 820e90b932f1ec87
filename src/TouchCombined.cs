/*
 * Merges mouse and touch input into one array of phase and position pairs, polled fresh on each
 * call. Mouse input comes first: touches are read only when the left button shows no activity this
 * frame. GetDownPos and GetUpPos scan that array for a started or ended contact and return a
 * far-off sentinel position when they find none.
 */
using UnityEngine;

public class TouchCombined
{
    public TouchCombined(){}

    public struct SlotMachinetouch
    {
        public TouchPhase phase;
        public Vector3 touchPos;
    }

    public static SlotMachinetouch[] getTouches()
    {
        SlotMachinetouch[] res = CheckMouse();
        // CheckMouse returns null, not an empty array, when the button is idle, and that null is
        // what triggers the fallback to touches.
        if (res == null) { res = checkFinger(); }
        return res;
    }

    static SlotMachinetouch[] CheckMouse()
    {
        SlotMachinetouch[] res = null;
        if (Input.GetMouseButton(0))
        {
            res = new SlotMachinetouch[1];
            res[0] = new SlotMachinetouch();
            res[0].phase = TouchPhase.Moved;
            res[0].touchPos = Input.mousePosition;
        }
        // The checks run held, then released, then pressed, each one overwriting the last, so a
        // press in this frame reports Began even though the button also reads as held.
        if (Input.GetMouseButtonUp(0))
        {
            res = new SlotMachinetouch[1];
            res[0] = new SlotMachinetouch();
            res[0].phase = TouchPhase.Ended;
            res[0].touchPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonDown(0))
        {
            res = new SlotMachinetouch[1];
            res[0] = new SlotMachinetouch();
            res[0].phase = TouchPhase.Began;
            res[0].touchPos = Input.mousePosition;
        }
        return res;
    }

    static SlotMachinetouch[] checkFinger()
    {
        // With no touches the result stays null and the loop does not run.
        SlotMachinetouch[] res = null;
        if (Input.touchCount > 0) { res = new SlotMachinetouch[Input.touchCount]; }
        for (int i = 0; i < Input.touchCount; i++)
        {
            res[i] = new SlotMachinetouch();
            res[i].phase = Input.touches[i].phase;
            res[i].touchPos = Input.touches[i].position;
        }
        return res;
    }

    public static Vector3 GetDownPos()
    {
        SlotMachinetouch[] touches = getTouches();
        if (touches != null)
        {
            foreach (SlotMachinetouch touch in touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    return touch.touchPos;
                }
            }
        }
        // Sentinel meaning no press this frame; callers must compare against it, and it differs
        // from GetUpPos's sentinel of 1000s.
        return new Vector3(-1000, -1000, -1000);
    }

    public static Vector3 GetUpPos()
    {
        SlotMachinetouch[] touches = getTouches();
        if (touches != null)
        {
            foreach (SlotMachinetouch touch in touches)
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    return touch.touchPos;
                }
            }
        }
        return new Vector3(1000, 1000, 1000);
    }

}
