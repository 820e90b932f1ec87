/*
 * Adds touch handling and a click handler to a textured plane. A button is clickable only while it
 * has a handler. isTouched shrinks it on a began touch inside its bounds and restores it on
 * release, calling the handler only when the release follows a press on the same button.
 */
using UnityEngine;

public class SlotMachineButton : SlotMachinePlane {

    /// <summary>
    /// NO ignores touches. NOT_NOW counts as NO here, while the animating subclass shakes on
    /// release. YES clicks.
    /// </summary>
    public enum CLICKABLE { NO, NOT_NOW, YES};

    protected CLICKABLE clickAble;

    /// <summary>
    /// Set by a began phase inside the bounds and cleared by a release or by a touch outside, so
    /// each shrink is undone once.
    /// </summary>
    protected bool clikedDown = false;
   
      

    /// <summary>
    /// Press factors for the x and z scale, with y left as is; a laid-out x scale of 2 becomes 1.8
    /// on press and 2 again on release.
    /// </summary>
    private float sx = 0.9f, sz = 0.9f;
    public delegate void ClickHandler();

    public ClickHandler outerClick;

    public bool resizeOnclick = true;

        



    public SlotMachineButton(GameObject parent, string buttonName, string buttonImage, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox, ClickHandler onClicked) : base(parent, buttonName, buttonImage, anchorlocationParent, anchorLocationInButton, dimenstions, boundBox)
    {
        clickAble = CLICKABLE.NO;
        // Without a handler the button stays NO and outerClick stays null.
        if (onClicked != null)
        {
            clickAble = CLICKABLE.YES;
            outerClick = onClicked;
        }
        
        
        
    }


    public virtual  bool isTouched(TouchCombined.SlotMachinetouch touch)
    {
        if (clickAble != CLICKABLE.YES)
        {
            return false;
        }
        if (touch.touchPos.x > location.xMin && touch.touchPos.x < location.xMax && touch.touchPos.y > location.yMin && touch.touchPos.y < location.yMax)
        {
          
            if (touch.phase == TouchPhase.Ended)
            {
                if (clikedDown)
                {
                    if (resizeOnclick)
                    {
                        holderGO.transform.localScale = new Vector3(holderGO.transform.localScale.x / sx, holderGO.transform.localScale.y, holderGO.transform.localScale.z / sz);
                    }
                    onClick();
                }
                clikedDown = false;
                return true;

            }
            else if (touch.phase == TouchPhase.Began)
            {
                if (!clikedDown && resizeOnclick)
                {
                    holderGO.transform.localScale = new Vector3(holderGO.transform.localScale.x * sx, holderGO.transform.localScale.y, holderGO.transform.localScale.z * sz);
                }
                clikedDown = true;
                return false;
            }
        }
        else
        {
            if (clikedDown && resizeOnclick)
            {
                holderGO.transform.localScale = new Vector3(holderGO.transform.localScale.x / sx, holderGO.transform.localScale.y, holderGO.transform.localScale.z / sz);
            }
            clikedDown = false;
            return false;
        }
        return false;
    }

    public CLICKABLE ClickAble
    {
        get
        {
            return clickAble;
        }
        set
        {
            clickAble = value;
            // A handler must be set first; without one, any assigned value becomes NO.
            if (this.outerClick == null)
            {
                clickAble = CLICKABLE.NO;
            }
        }
    }


    /// <summary>
    /// Also called by the end event component for deferred clicks; with no handler it only logs.
    /// </summary>
    public void onClick()
    {
        Debug.Log("slotmahcineButton.conclick");
        if (outerClick != null)
        {
            outerClick.Invoke();
        }
    }

	
}
