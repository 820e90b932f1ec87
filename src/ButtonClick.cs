/*
 * Turns a press on this object's collider into a button action, with a shrink-and-restore
 * animation. OnMouseDown records where the touch began and plays the press clip. OnMouseUpAsButton
 * marks the click complete only if the finger moved less than a tenth of the screen width.
 * OnMouseUp plays the unpress clip, whose end event reaches onEndAnimation, and that runs execute
 * once per completed click. Without resizeOnClick, OnMouseUpAsButton calls onEndAnimation itself,
 * and subclasses change isClickable and execute.
 */
using UnityEngine;


public class ButtonClick : MonoBehaviour
{
	public const string ACTION_DEBUG = "debug";
    public const string ACTION_BACK = "back";
	public string buttonAction = ACTION_DEBUG;

	public bool resizeOnClick = true;

	protected Animation anim;

    // literals
    protected const string PRESS = "Press";
    protected const string UNPRESS = "UnPress";

	/// <summary>
	/// Length of both clips in seconds; each clip's end event is placed at this time.
	/// </summary>
	private const float ANIMATION_DURATION = 0.28f;

	/// <summary>
	/// Press shrinks x and z to 80% of the scale captured when the clips are built, and unpress
	/// brings them back to 100%.
	/// </summary>
	private const float PROPORTION_SMALL = 0.8f;
	private const float PROPORTION_NORMAL = 1f;

	/// <summary>
	/// Set by OnMouseUpAsButton and cleared on each press and before execute, so one click runs its
	/// action at most once even if more than one end event arrives.
	/// </summary>
	protected bool clickComplete = false;
	private Vector3 clickDownPosition;

    virtual protected bool isClickable()
    {
        return true;
    }

	void OnMouseDown()
	{
		if( ! isClickable() )
			return;

		this.clickComplete = false;

		// Only a touch in the Began phase updates the start position; with no touches
		// clickDownPosition keeps its last value.
		TouchCombined.SlotMachinetouch[] ts = TouchCombined.getTouches();

		if (ts != null)
		{
			foreach (TouchCombined.SlotMachinetouch t in ts)
			{
				switch (t.phase)
				{
					case TouchPhase.Began:
						this.clickDownPosition = t.touchPos;
						break;
					default:
						break;
				}
			}
		}

		if (this.resizeOnClick)
		{
			this.StartpressAnimation();
		}
	}

	void OnMouseUpAsButton()
	{
		if (!isClickable() )
			return;

		TouchCombined.SlotMachinetouch[] ts = TouchCombined.getTouches();
		if (ts != null)
		{
			foreach (TouchCombined.SlotMachinetouch t in ts)
			{
				switch (t.phase)
				{
					case TouchPhase.Ended:
						// Example: on a 1280-pixel-wide screen the limit is 128, so a release 100
						// pixels away from the press counts as a click and one 150 pixels away
						// does not.
						if ( Mathf.Abs( t.touchPos.x - this.clickDownPosition.x ) < Screen.width/10f ) // check for swipe -- if touch is more than 1/10 of the width - it's not a click - but a swipe to the other shop page
						{
							this.clickComplete = true;
						}
						break;
					default:
						break;
				}
			}
		}

		// No clip will play, so no end event will come, and the action has to run here.
		if (!this.resizeOnClick)
		{
			this.onEndAnimation();
		}
	}

	void OnMouseUp()
	{
		if( ! isClickable() )
			return;

		if (this.resizeOnClick)
		{
			this.StartUnpressAnimation();
		}
	}

	public void onEndAnimation()
	{
		if (this.clickComplete)
		{
			this.clickComplete = false;
			execute(buttonAction);
		}
	}

	/// <summary>
	/// The base version acts only on ACTION_BACK; any other action does nothing.
	/// </summary>
	virtual protected void execute( string action)
	{
		if ( buttonAction.Equals(ACTION_BACK) )
		{
			ShopGameController.BackFromShop();
			return;
		}
	}

	void Start()
    {
    }

	void CreateAnimatations()
	{
		// The helper component passes the clip's onEndAnimation event on to this button.
		ButtonClickAnimationEndEvent script = gameObject.AddComponent("ButtonClickAnimationEndEvent") as ButtonClickAnimationEndEvent;
		script.owner = this;

        anim = gameObject.AddComponent<Animation>();
        // Clips are built once, from the scale at the first press, so later changes to localScale
        // do not change them.
        anim.AddClip(this.resizeAnimation(ANIMATION_DURATION, PROPORTION_NORMAL, PROPORTION_SMALL), PRESS);
        anim.AddClip(this.resizeAnimation(ANIMATION_DURATION, PROPORTION_SMALL, PROPORTION_NORMAL), UNPRESS);
	}

	public void StartpressAnimation()
	{
		if (anim == null)
		{
			CreateAnimatations();
		}
		// The opposite clip is stopped first so the two clips do not both drive localScale.
		anim.Stop(UNPRESS);
		anim.Play(PRESS);
	}

	public void StartUnpressAnimation()
	{
		if (anim == null)
		{
			CreateAnimatations();
		}
		anim.Stop(PRESS);
		anim.Play(UNPRESS);
	}

	private AnimationClip resizeAnimation( float duration, float startProportion, float endProportion )
	{
        AnimationCurve scaleCurveX = AnimationCurve.Linear(0, this.gameObject.transform.localScale.x*startProportion, duration, (this.gameObject.transform.localScale.x*endProportion));
        AnimationCurve scaleCurveZ = AnimationCurve.Linear(0, this.gameObject.transform.localScale.z*startProportion, duration, (this.gameObject.transform.localScale.z*endProportion));
        // Y stays constant, because both ends of its curve are the current y scale.
        AnimationCurve scaleCurveY = AnimationCurve.EaseInOut(0, this.gameObject.transform.localScale.y, duration, this.gameObject.transform.localScale.y);
        AnimationClip clip = new AnimationClip();
        AnimationEvent animationEnd = new AnimationEvent();
        animationEnd.time = duration;
        animationEnd.functionName = "onEndAnimation";
        clip.AddEvent(animationEnd);
        clip.SetCurve("", typeof(Transform), "localScale.x", scaleCurveX);
        clip.SetCurve("", typeof(Transform), "localScale.y", scaleCurveY);
        clip.SetCurve("", typeof(Transform), "localScale.z", scaleCurveZ);
        return clip;
	}
}
