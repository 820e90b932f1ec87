/*
 * Builds a touch button whose size changes are played as scale clips baked at construction. Press
 * shrinks it to 0.8 of the laid-out scale, release springs it back to 1, and inflate grows it to
 * 1.3. A looping breath clip pulses at whichever of these sizes the last clip set. isTouched
 * drives press and release from touch phases. A release either calls the handler at once or sets
 * wasClicked, so the end event component fires the click when the unpress clip finishes. Buttons
 * in the NOT_NOW state shake sideways with an error sound instead of clicking.
 */
using UnityEngine;

public class SlotMachineAnimatingButton : SlotMachineButton {

    /// <summary>
    /// Set by isTouched when a click is deferred to the end of the unpress clip; the end event
    /// component reads it, calls onClick and clears it.
    /// </summary>
    public bool wasClicked = false;

    /// <summary>
    /// Legacy Animation component added to holderGO by CreateAnimatations; every clip below is
    /// registered on it under one of the name constants.
    /// </summary>
    public Animation anim;

    /// <summary>
    /// Read by the end event component after each one-shot resize clip, so breathing restarts at
    /// the new size; set by StartBreathAnimation and cleared by StopBreathAnimation.
    /// </summary>
    public bool ShouldBeBreathing = false;

    /// <summary>
    /// Clip names given to AddClip and used again with Play and Stop, so both sides must match
    /// exactly.
    /// </summary>
    public const string PRESS = "Press", UNPRESS = "UnPress", INFLATE = "Inflate", BREATH_SMALL = "BreathSmall", BREATH_NORMAL = "BreathNormal", BREATH_INFLATED = "BreathInflated", MUTE_CLICK = "MuteClick", NOT_NOW = "Not now";

    /// <summary>
    /// Length in seconds of the press, unpress and inflate clips, and so also the delay before a
    /// deferred click fires.
    /// </summary>
    public const float ANIMATION_DURATION = 0.7f;

    /// <summary>
    /// Factors applied to the laid-out scale; each has a breath clip that pulses around the same
    /// factor.
    /// </summary>
    private const float PROPORTION_SMALL = 0.8f, PROPORTION_NORMAL = 1f, PROPORTION_INFLATE = 1.3f;

    public enum Proportion { SMALL, NORMAL, INFLATED};
    /// <summary>
    /// Size the last clip left the button at, so StartBreathAnimation picks the breath clip that
    /// starts from that size instead of jumping.
    /// </summary>
    private Proportion proportion;
    

    /// <summary>
    /// When true, a release only records the click and the handler runs about 0.7 s later from the
    /// unpress clip's end event; when false it runs during the touch.
    /// </summary>
    public bool waitWIthActionForEndOfUnpressAnimation = true;

    public float smallProprtion = PROPORTION_SMALL;

    public SlotMachineAnimatingButton(GameObject parent, string buttonName, string buttonImage, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox, ClickHandler onClicked) : base(parent, buttonName, buttonImage, anchorlocationParent, anchorLocationInButton, dimenstions, boundBox, onClicked)
    {
        // Runs after the base constructors, so holderGO already has its laid-out scale and
        // position, which the clips bake in as absolute values.
        CreateAnimatations();
        proportion = Proportion.NORMAL;
    }


    public void StartpressAnimation()
    {
        anim.Stop(UNPRESS);
        // Recorded before playing, so a breath loop restarted from the press clip's end event uses
        // the small clip.
        proportion = Proportion.SMALL;

        anim.Play(PRESS);
        AudioManager.Instance.Play(AudioManager.Sounds.normalButtonClick);
    }

    public void StartUnpressAnimation()
    {
        anim.Stop(PRESS);
        proportion = Proportion.NORMAL;
        anim.Play(UNPRESS);
    }

    public void StartBreathAnimation()
    {
        // With the default play mode, starting the breath clip replaces any clip already playing
        // on the same layer.
        ShouldBeBreathing = true;
        if (proportion == Proportion.SMALL)
        {
            anim.Play(BREATH_SMALL);
        }
        else if (proportion == Proportion.INFLATED)
        {
            anim.Play(BREATH_INFLATED);
        }
        else
        {
            anim.Play(BREATH_NORMAL);
        }
    }

    public void StopBreathAnimation()
    {
        ShouldBeBreathing = false;
        // All three are stopped because proportion may have changed since the loop that is playing
        // was chosen.
        anim.Stop(BREATH_INFLATED);
        anim.Stop(BREATH_NORMAL);
        anim.Stop(BREATH_SMALL);
    }

    public void inflate()
    {
        // Inflate ends at 1.3 of the laid-out scale, so later breathing uses the inflated loop.
        proportion = Proportion.INFLATED;
        anim.Play(INFLATE);
    }

    public void startMuteClick()
    {
        // The mute-click clip starts and ends at the inflated size and dips to normal midway.
        proportion = Proportion.INFLATED;
        anim.Play(MUTE_CLICK);
    }


    /// <summary>
    /// Returns true only for an end phase inside the bounds, except a NOT_NOW release with
    /// resizeOnclick, which returns false. Began and other phases return false, so the container
    /// goes on offering the touch to later buttons. The bounds use strict comparisons, so a touch
    /// exactly on an edge misses.
    /// </summary>
    public override bool isTouched(TouchCombined.SlotMachinetouch touch)
    {
        // Hidden buttons, including those under an inactive parent, ignore touches.
        if (!holderGO.activeInHierarchy)
        {
            return false;
        }
        if (clickAble == CLICKABLE.NO)
        {
            return false;
        }
        if (touch.touchPos.x > location.xMin && touch.touchPos.x < location.xMax && touch.touchPos.y > location.yMin && touch.touchPos.y < location.yMax)
        {

            if (touch.phase == TouchPhase.Ended)
            {
                // Only a release that follows a press on this button counts; a touch that began
                // elsewhere and ends here returns true without clicking.
                if (clikedDown)
                {
                    if (resizeOnclick)
                    {
                        // A NOT_NOW button was not shrunk on press, so it shakes instead of
                        // unpressing.
                        if (this.clickAble == CLICKABLE.NOT_NOW)
                        {
                            this.startNotNowAnimation();
                            return false;
                        }
                        else if (this.waitWIthActionForEndOfUnpressAnimation)
                        {
                            wasClicked = true; 
                        }
                        else
                        {
                            this.onClick();
                        }
                        // Runs for both immediate and deferred clicks; for a deferred one, this
                        // clip's end event delivers the click.
                        StartUnpressAnimation();
                    }
                    else if (this.clickAble != CLICKABLE.NOT_NOW)
                    {
                        onClick();
                    }

                }
                clikedDown = false;
                return true;

            }
            else if (touch.phase == TouchPhase.Began)
            {
                // Checking clikedDown keeps repeated began phases from restarting the shrink;
                // NOT_NOW buttons still record the press but do not shrink.
                if (!clikedDown && resizeOnclick && clickAble == CLICKABLE.YES)
                {
                    StartpressAnimation();
                }
                clikedDown = true;
                return false;
            }
        }
        else
        {
            // Moving off after pressing cancels: the button springs back without setting
            // wasClicked, so no click follows.
            if (clikedDown && resizeOnclick && clickAble == CLICKABLE.YES)
            {
                StartUnpressAnimation();
            }
            clikedDown = false;
            return false;
        }
        // Moved and stationary phases inside the bounds leave clikedDown as it is.
        return false;
    }




    #region Animations



    /// <summary>
    /// Adding the end event component to the same GameObject lets the clips' onEndAnimation events
    /// reach this button through its owner field.
    /// </summary>
    private void CreateAnimatations()
    {
        anim = holderGO.AddComponent<Animation>();
       SlotMachineAnimationButtonEndEvent buttonEvent = holderGO.AddComponent("SlotMachineAnimationButtonEndEvent") as SlotMachineAnimationButtonEndEvent;
       buttonEvent.owner = this;
        anim.AddClip(breathAnimationAtProportion(PROPORTION_SMALL), BREATH_SMALL);
        anim.AddClip(breathAnimationAtProportion(PROPORTION_NORMAL), BREATH_NORMAL);
        anim.AddClip(breathAnimationAtProportion(PROPORTION_INFLATE), BREATH_INFLATED);
        anim.AddClip(resizeAnimation(ANIMATION_DURATION, PROPORTION_NORMAL, PROPORTION_SMALL), PRESS);
        anim.AddClip(resizeAnimation(ANIMATION_DURATION, PROPORTION_SMALL, PROPORTION_NORMAL), UNPRESS);
        anim.AddClip(resizeAnimation(ANIMATION_DURATION, PROPORTION_NORMAL, PROPORTION_INFLATE), INFLATE);
        // Mute-click lasts 1.12 s, longer than the 0.7 s resize clips.
        anim.AddClip(inOutAnimation(1.12f, PROPORTION_INFLATE, PROPORTION_NORMAL), MUTE_CLICK);
        anim.AddClip(NotNowAnimation(), NOT_NOW);





    }

    /// <summary>
    /// Drops from startProportion to pressedProportion at half the duration and is back at start by
    /// 0.65 of it. It then wobbles above start by 7.5, 5 and 2.5 percent before settling. For
    /// MUTE_CLICK, as factors of the laid-out scale: 1.3 at 0 s, 1.0 at 0.56 s, 1.3 at 0.728 s,
    /// about 1.3975 at 0.7952 s, and 1.3 again at 1.12 s.
    /// </summary>
    private AnimationClip inOutAnimation(float duration, float startProportion, float pressedProportion)
    {



        AnimationCurve curveX = AnimationCurve.Linear(0, holderGO.transform.localScale.x * startProportion, duration, holderGO.transform.localScale.x * startProportion);
        AnimationCurve curveY = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.y * startProportion, duration, holderGO.transform.localScale.y * startProportion);

        curveX.AddKey(duration * 0.5f, holderGO.transform.localScale.x * (pressedProportion));
        curveX.AddKey(duration * 0.5f * 1.3f, holderGO.transform.localScale.x * startProportion);
        curveX.AddKey(duration * 0.5f * 1.42f, holderGO.transform.localScale.x * startProportion * 1.075f);
        curveX.AddKey(duration * 0.5f * 1.54f, holderGO.transform.localScale.x * startProportion);
        curveX.AddKey(duration * 0.5f * 1.6600001f, holderGO.transform.localScale.x * startProportion * 1.05f);
        curveX.AddKey(duration * 0.5f * 1.78f, holderGO.transform.localScale.x * startProportion);
        curveX.AddKey(duration * 0.5f * 1.9f, holderGO.transform.localScale.x * startProportion * 1.025f);




        curveY.AddKey(duration * 0.5f, holderGO.transform.localScale.y * (pressedProportion));
        curveY.AddKey(duration * 0.5f * 1.3f, holderGO.transform.localScale.y * startProportion);
        curveY.AddKey(duration * 0.5f * 1.42f, holderGO.transform.localScale.y * startProportion * 1.075f);
        curveY.AddKey(duration * 0.5f * 1.54f, holderGO.transform.localScale.y * startProportion);
        curveY.AddKey(duration * 0.5f * 1.6600001f, holderGO.transform.localScale.y * startProportion * 1.05f);
        curveY.AddKey(duration * 0.5f * 1.78f, holderGO.transform.localScale.y * startProportion);
        curveY.AddKey(duration * 0.5f * 1.9f, holderGO.transform.localScale.y * startProportion * 1.025f);

        // Z keeps the depth scale it had at construction throughout.
        AnimationCurve curveZ = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.z, duration, holderGO.transform.localScale.z);

        AnimationClip clip = new AnimationClip();
        // Event on the last frame calls onEndAnimation on the end event component, which resumes
        // breathing and fires any deferred click.
        AnimationEvent e = new AnimationEvent();
        e.time = duration;
        e.functionName = "onEndAnimation";
        clip.AddEvent(e);

        // An empty path makes the curves target holderGO's own Transform.
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.x", curveX);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.y", curveY);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.z", curveZ);

        return clip;
    }


    private void startNotNowAnimation()
    {
        // holderGO.animation is the Animation component added in CreateAnimatations; the shake
        // moves localPosition rather than scale, so it runs at any size.
        holderGO.animation.Play(NOT_NOW);
        AudioManager.Instance.Play(AudioManager.Sounds.error);
    }

    /// <summary>
    /// Reaches endProportion at 0.3 of the duration, then overshoots by 7.5, 5 and 2.5 percent with
    /// returns in between, and ends at endProportion. PRESS on a laid-out x scale of 2 gives 2 at 0
    /// s, 1.6 at 0.21 s, 1.72 at 0.294 s, 1.6 at 0.378 s, 1.68 at 0.462 s, 1.6 at 0.546 s, 1.64 at
    /// 0.63 s and 1.6 at 0.7 s.
    /// </summary>
    private AnimationClip resizeAnimation(float duration, float startProportion, float endProportion)
    {



        AnimationCurve curveX = AnimationCurve.Linear(0, holderGO.transform.localScale.x * startProportion, duration, holderGO.transform.localScale.x * endProportion);
        AnimationCurve curveY = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.y * startProportion, duration, holderGO.transform.localScale.y * endProportion);

        curveX.AddKey(duration * 0.3f, holderGO.transform.localScale.x * (endProportion));
        curveX.AddKey(duration * 0.42f, holderGO.transform.localScale.x * (endProportion) * 1.075f);
        curveX.AddKey(duration * 0.54f, holderGO.transform.localScale.x * (endProportion));
        curveX.AddKey(duration * 0.66f, holderGO.transform.localScale.x * (endProportion) * 1.05f);
        curveX.AddKey(duration * 0.78f, holderGO.transform.localScale.x * (endProportion));
        curveX.AddKey(duration * 0.9f, holderGO.transform.localScale.x * (endProportion) * 1.025f);




        curveY.AddKey(duration * 0.3f, holderGO.transform.localScale.y * (endProportion));
        curveY.AddKey(duration * 0.42f, holderGO.transform.localScale.y * (endProportion) * 1.075f);
        curveY.AddKey(duration * 0.54f, holderGO.transform.localScale.y * (endProportion));
        curveY.AddKey(duration * 0.66f, holderGO.transform.localScale.y * (endProportion) * 1.05f);
        curveY.AddKey(duration * 0.78f, holderGO.transform.localScale.y * (endProportion));
        curveY.AddKey(duration * 0.9f, holderGO.transform.localScale.y * (endProportion) * 1.025f);

        AnimationCurve curveZ = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.z, duration, holderGO.transform.localScale.z);

        AnimationClip clip = new AnimationClip();
        AnimationEvent e = new AnimationEvent();
        e.time = duration;
        e.functionName = "onEndAnimation";
        clip.AddEvent(e);

        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.x", curveX);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.y", curveY);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.z", curveZ);

        return clip;
    }

    /// <summary>
    /// Builds a 3 s looping pulse in which width and height move in opposite phase by 3 percent
    /// around the given proportion. At key 25 (0.75 s), x is 1.03 and y 0.97 times proportion times
    /// the laid-out scale; at key 75 the two swap.
    /// </summary>
    private AnimationClip breathAnimationAtProportion(float proportion)
    {
        // Every call clears ShouldBeBreathing, and all calls happen in the constructor, so the
        // flag starts false.
        ShouldBeBreathing = false; 
        float duartion = 3f;
        int counts = 100;
        // The ease-in-out endpoints fix the 0 s and 3 s values at the resting size, where the sine
        // is zero, so the loop joins without a jump.
        AnimationCurve curveX = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.x * proportion, duartion, holderGO.transform.localScale.x * proportion);
        AnimationCurve curveY = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.y * proportion, duartion, holderGO.transform.localScale.y * proportion);
        for (int ii = 0; ii < counts; ii++)
        {
            // Times run to 99 / 100 of 3 seconds, one sine period up to the 3 s end key.
            curveX.AddKey(duartion * ((float)ii / counts), proportion * (float)(holderGO.transform.localScale.x * (1 + 0.03 * System.Math.Sin(ii * 2 * System.Math.PI / (counts)))));
            curveY.AddKey(duartion * ((float)ii / counts), proportion * (float)(holderGO.transform.localScale.y * (1 - 0.03 * System.Math.Sin(ii * 2 * System.Math.PI / (counts)))));
           
            
        }

        AnimationCurve curveZ = AnimationCurve.EaseInOut(0, holderGO.transform.localScale.z, duartion, holderGO.transform.localScale.z);

        AnimationClip clip = new AnimationClip();
        // No end event is added, so the breath loop never triggers onEndAnimation.
        clip.wrapMode = WrapMode.Loop; 
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.x", curveX);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.y", curveY);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localScale.z", curveZ);

        return clip;
    }


    /// <summary>
    /// Shakes localPosition.x right then left twice in 0.2 s by 0.07 of the world x scale, then
    /// returns to the laid-out x. Right keys fall at 0.025 s and 0.125 s, left keys at 0.075 s and
    /// 0.175 s, and the rest key at 0.2 s.
    /// </summary>
    private AnimationClip NotNowAnimation()
    {



        AnimationCurve curveX = new AnimationCurve();

        float duration = 0.2f;
        int bumps = 2;
        

        for (int ii = 0; ii < bumps; ii++)
        {
            curveX.AddKey(duration * ((ii * (0+1f) + 0.25f)/ bumps), (holderGO.transform.localPosition.x + holderGO.transform.lossyScale.x * 0.07f));
            curveX.AddKey(duration * ((ii * ( 1f) + 0.75f)/ bumps), (holderGO.transform.localPosition.x - holderGO.transform.lossyScale.x * 0.07f));
        }
        curveX.AddKey(duration, holderGO.transform.localPosition.x);
        

        AnimationCurve curveY = AnimationCurve.EaseInOut(0, holderGO.transform.localPosition.y, duration, holderGO.transform.localPosition.y);

        AnimationCurve curveZ = AnimationCurve.EaseInOut(0, holderGO.transform.localPosition.z, duration, holderGO.transform.localPosition.z);

        AnimationClip clip = new AnimationClip();
        // Plays once and has no end event, so it neither resumes breathing nor fires a deferred
        // click.
        clip.wrapMode = WrapMode.Once;
        clip.SetCurve(System.String.Empty, typeof(Transform), "localPosition.x", curveX);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localPosition.y", curveY);
        clip.SetCurve(System.String.Empty, typeof(Transform), "localPosition.z", curveZ);

        return clip;
    }


    #endregion




    /// <summary>
    /// Stops every clip and restores the layout scale and position through PositionInPlace, undoing
    /// whatever frame a clip was on; ShouldBeBreathing and wasClicked keep their values.
    /// </summary>
    public void stopAnimation()
    {
        if (anim != null)
        {
            anim.Stop();
        }
        this.PositionInPlace();
    }
}
