/*
 * Routes screen touches to a list of buttons, or only to a single modal dialog while one is open.
 * hitTest rescales pixel coordinates to the -1 to 1 range that button bounds are tested in. It
 * then offers the touch to the modal alone, or to each button in list order, returning the first
 * that reports a completed touch. Opening a dialog succeeds only when no modal is active, and
 * Destory tears down the modal and every button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlotMachineButtonsContainer
{
    public List<SlotMachineButton> Buttons
    {
        get
        {
            return this.buttons;
        }
    }
    List<SlotMachineButton> buttons;
    /// <summary>
    /// True from a successful InserModal or CreateWinTableViewer until the modal reports a touch in
    /// hitTest.
    /// </summary>
    private bool modalMode = false;

    private ModalButtonContainer modal;

    public SlotMachineButtonsContainer()
    {
        this.buttons = new List<SlotMachineButton>();
    }


    /// <summary>
    /// Reused by every hitTest call to carry the rescaled position and the phase.
    /// </summary>
    private TouchCombined.SlotMachinetouch privateTouch = default(TouchCombined.SlotMachinetouch);

    public void AddButton(SlotMachineAnimatingButton btn)
    {
        this.buttons.Add(btn);
    }

    public SlotMachineAnimatingButton newButton(GameObject parent, string buttonName,string buttonImage, Vector2 anchorlocaationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox,SlotMachineButton.ClickHandler onClicked)
    {
        SlotMachineAnimatingButton newBtn = new SlotMachineAnimatingButton(parent, buttonName,buttonImage, anchorlocaationParent, anchorLocationInButton,dimenstions, boundBox, onClicked);
       
        this.AddButton(newBtn);

        return newBtn;

    }

    public void RemoveButton(SlotMachineAnimatingButton buttonToRemove)
    {
        // Destroys the GameObject directly rather than calling the button's Destroy method.
        buttons.Remove(buttonToRemove);
        UnityEngine.GameObject.Destroy(buttonToRemove.holderGO);
    }

    public SlotMachineButton hitTest(TouchCombined.SlotMachinetouch touch)
    {
        // For example, x 300 on an 800-pixel-wide screen becomes 2 × (0.375 − 0.5) = −0.25, and
        // the screen centre maps to 0.
        this.privateTouch.touchPos = new Vector3(2f * (touch.touchPos.x / Screen.width - 0.5f), 2f * (touch.touchPos.y / Screen.height - 0.5f));
        this.privateTouch.phase = touch.phase;
        if (modalMode)
        {
            // While a modal is open, buttons get no touches at all, and the modal closes as soon
            // as it reports one; hitTest returns null either way.
            if (modal.isTouched(privateTouch))
            {
                modal.Destroy();
                modal = null;
                modalMode = false;
            }
            return null;
        }
        // Earlier buttons win overlapping touches, and since buttons return false on began phases,
        // every button still sees those.
        for (int ii = 0; ii < this.buttons.Count; ii++)
        {
            if (this.buttons[ii].isTouched(privateTouch))
            {
                return this.buttons[ii];
            }
        }
        return null;
    }

    public bool ModalMode
    {
        get
        {
            return this.modalMode;
        }
    }

    public ModalButtonContainer CreadeContinueDialog(GameObject parent, string dialogName, string text, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox, SlotMachineButton.ClickHandler onYes)
    {
        ModalButtonContainer dialog = new ContinueDialog(parent,  dialogName, text, anchorlocationParent, anchorLocationInButton,  dimenstions,  boundBox, onYes);
        // Returns null if a dialog is already open; the new dialog then is not stored, and
        // InserModal destroys its objects.
        return this.InserModal(dialog) ? dialog : null;
    }

    public ModalButtonContainer CreadeYesNoDialog(GameObject parent, string dialogName, string text, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox, SlotMachineButton.ClickHandler onYes, SlotMachineButton.ClickHandler onNo)
    {
        ModalButtonContainer dialog = new YesNoDialog( parent,  dialogName,  text,  anchorlocationParent,  anchorLocationInButton,  dimenstions,  boundBox,  onYes,  onNo);
        return this.InserModal(dialog) ? dialog : null;
    }

    public bool InserModal(ModalButtonContainer aModal)
    {
        if (!modalMode)
        {
            this.modal = aModal;
            this.modalMode = true;
            return true; 
        }
        // A rejected dialog is destroyed here, so callers must not use it after a false result.
        aModal.Destroy();
        return false; 
    }

    public void CreateWinTableViewer(GameObject parent, string dialogName, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox)
    {
        // Ignored when a modal is already open, and then nothing is created.
        if (!modalMode)
        {
            modal = new WinTableViewer(parent, dialogName, anchorlocationParent, anchorLocationInButton, dimenstions, boundBox);
            modalMode = true;
        }
    }

    public void Destory()
    {
        if (modalMode)
        {
            // modalMode and modal keep their values after this.
            modal.Destroy();
        }
        while (buttons.Count > 0)
        {
            SlotMachineButton delItem = buttons[0];
            // Each button is removed from the list before it is destroyed, so the loop ends once
            // the list is empty.
            buttons.RemoveRange(0, 1);
            delItem.Destroy();

        }
    }
	
}
