/*
 * Slides this object sideways, either by playing a short eased animation or by following touch
 * drags. Start, GoToSd and GoToGC each build a clip lasting animDuration seconds. The x curve
 * eases from the current local x to a fixed target while y and z stay where they are, and the clip
 * plays once. Every frame, Update reads the combined touches. While a drag is under way, it moves
 * the world x by the drag distance, scaled from screen pixels to the layoutBox width and clamped
 * to ±32.5. After each touch the drag state is copied into BuyButtonClick.inSwipe.
 */
using UnityEngine;

public class HorizontalSwipeLocator : HeightPreserverLocator {

    /// <summary>
    /// Position of the previous touch that was processed; each drag step is measured from it.
    /// </summary>
    protected Vector2 lastTouchForSweep;
    /// <summary>
    /// Length in seconds shared by all three clips built in this class.
    /// </summary>
    float animDuration = 1.2f;
    protected TouchCombined.SlotMachinetouch[] touches;

    public override void Start() {
        base.Start();
        // The clips below are added to gameObject.animation, so an Animation component must exist
        // first.
        if( gameObject.animation == null ) {
            gameObject.AddComponent("Animation");
        }
        AnimationClip clip = new AnimationClip();
        clip.name = "Enterance";
        // The entrance starts 50 units right of the current local x and eases to x = 3.75.
        AnimationCurve curvex = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.x+50, animDuration, 3.75f);
        AnimationCurve curvey = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.y, animDuration, gameObject.transform.localPosition.y);
        AnimationCurve curvez = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.z, animDuration, gameObject.transform.localPosition.z);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curvex);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curvey);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curvez);

        gameObject.animation.AddClip(clip, clip.name);
        gameObject.animation.wrapMode = WrapMode.Once;
        gameObject.animation.Play(clip.name);
    }

    public void GoToSd() {
        AnimationClip clip = new AnimationClip();
        clip.name = "TOSD";
        // x eases from wherever the object is now, even partway through a drag or an earlier clip,
        // to 30.
        AnimationCurve curvex = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.x, animDuration, 30);
        AnimationCurve curvey = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.y, animDuration, gameObject.transform.localPosition.y);
        AnimationCurve curvez = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.z, animDuration, gameObject.transform.localPosition.z);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curvex);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curvey);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curvez);

        gameObject.animation.AddClip(clip, clip.name);
        gameObject.animation.wrapMode = WrapMode.Once;
        gameObject.animation.Play(clip.name);
    }

    public void GoToGC() {
        AnimationClip clip = new AnimationClip();
        clip.name = "TOGC";
        // Mirrors GoToSd, but eases x to -30.
        AnimationCurve curvex = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.x, animDuration, -30);
        AnimationCurve curvey = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.y, animDuration, gameObject.transform.localPosition.y);
        AnimationCurve curvez = AnimationCurve.EaseInOut(0.0f, gameObject.transform.localPosition.z, animDuration, gameObject.transform.localPosition.z);

        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", curvex);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curvey);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", curvez);

        gameObject.animation.AddClip(clip, clip.name);
        gameObject.animation.wrapMode = WrapMode.Once;
        gameObject.animation.Play(clip.name);
    }

    /// <summary>
    /// True between a touch's Began and Ended phases; only touches in other phases during that span
    /// move the object.
    /// </summary>
    bool inSwipe;
    public void Update () {
        getTouches();
        doHorizontalSweep();
    }

    protected void getTouches () {
        touches = TouchCombined.getTouches();
        Debug.Log("HorizontalSwipeLocator.getTouches(): touches = " + (touches==null ? "null" : ""+touches.Length));
    }
    public void doHorizontalSweep() {
        // With no touches this frame, the object and the drag state are left as they are.
        if (touches == null ) return;

        for (int i = 0; i < touches.Length; ++i) {

            if (touches[i].phase == TouchPhase.Began) {
                inSwipe = true;
            } else if (touches[i].phase == TouchPhase.Ended) {
                inSwipe = false;
            } else if (inSwipe) { 
                // Example: with Screen.width 800, a 200 pixel move gives 0.25, and with
                // layoutBox.x 40 the object shifts 10 units.
                float deltaX = ((touches[i].touchPos.x - lastTouchForSweep.x) / Screen.width);
                deltaX *= layoutBox.x;
                Vector3 pos = gameObject.transform.position;
                pos.x += deltaX;
                // Keeps the world x between -32.5 and 32.5.
                if (pos.x > 32.5f) {
                    pos.x = 32.5f;
                }
                if (pos.x < -32.5f) {
                    pos.x = -32.5f;
                }
                gameObject.transform.position = pos;
            }
            BuyButtonClick.inSwipe = inSwipe;
            // Recorded for every phase, Began included, so the first move after touching down is
            // measured from the touch-down point and not from an older touch.
            lastTouchForSweep = touches[i].touchPos;
        }
    }

}
