/*
 * Shows a modal panel on the wide text frame with one centered line of dark text and a continue
 * button, then drops the panel into place with a short animation. Touches are checked only against
 * the button. Destroy removes the button, the text and then the holder object.
 */
using UnityEngine;
using System;
public class ContinueDialog: SlotMachinePlane,ModalButtonContainer {

	private SlotMachineAnimatingButton continueButton;
	private SlotMachineText textGO;
	private static string bGimage="text frames/wide";
	public ContinueDialog (GameObject parent, string dialogName,string text,Vector2 anchorlocationParent,Vector2 anchorLocationInButton,Vector2 dimenstions,Vector3 boundBox,SlotMachineButton.ClickHandler onContinue) : base (parent, dialogName,bGimage, anchorlocationParent,anchorLocationInButton, dimenstions, boundBox) {
		// The button's position comes from the panel's anchor and size: with anchor (0,0),
		// anchorLocationInButton (0,0) and dimensions (4,2), it sits at (0,-0.4) and is 0.8 by
		// 0.4. Math.Abs keeps the size positive when the dimensions are negative.
		continueButton=new SlotMachineAnimatingButton(holderGO,dialogName+"ContunueButton","main/Continue",new Vector2(anchorlocationParent.x+dimenstions.x*(-anchorLocationInButton.x*0.5f),anchorlocationParent.y+dimenstions.y*(-0.2f+-anchorLocationInButton.y*0.5f)),new Vector2(0,0),new Vector2(Math.Abs(dimenstions.x)*0.2f,Math.Abs(dimenstions.y)*0.2f),new Vector3(1,1,-0.05f),onContinue);
		holderGO.name=dialogName+"ContinueDialog";
		textGO=new SlotMachineText(holderGO,"ContinueText",new Vector2(0f,0.4f),new Vector2(-1,-1),new Vector2(1.7f,0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_BoldItalic,1);
		textGO.Text=text;
		textGO.alignment=TextAlignment.Center;
		textGO.Anchor=TextAnchor.MiddleCenter;
		textGO.ColorTop=new Color(0,0,0,1);
		textGO.ColorBottom=new Color(40/255f,40/255f,40/255f,1f);
		// This must run after the base constructor has placed holderGO, because the clip reads the
		// holder's current local position as its resting point.
		CreateAnimationAndPlay(boundBox);
	}
	public virtual bool isTouched(TouchCombined.SlotMachinetouch touch)
	{
		if(continueButton.isTouched(touch))
		{
			return true;
		}
		return false;
	}
	public override void Destroy(){
		continueButton.Destroy();
		textGO.Destroy ();
		UnityEngine.Object.Destroy(holderGO);
	}

	protected  void CreateAnimationAndPlay(Vector3 boundBox)
	{
		// The component is added only when it is missing, so an existing Animation is reused.
		if(holderGO.animation==null)
		{
			holderGO.AddComponent("Animation");
		}
		float clipLength=0.3f;
		AnimationClip dropDown=new AnimationClip();
		dropDown.name="DropDown";
		AnimationCurve xcurve=AnimationCurve.EaseInOut( 0.0f, holderGO.transform.localPosition.x, 	clipLength, holderGO.transform.localPosition.x );
		// The y value starts at twice boundBox.y, reaches boundBox.y at 0.075 s and overshoots 10%
		// of the holder's y scale below rest at 0.21 s. It settles at rest at 0.3 s, while x and z
		// stay fixed.
		AnimationCurve ycurve=AnimationCurve.EaseInOut( 0.0f,  boundBox.y*2.0f,			clipLength, holderGO.transform.localPosition.y );
		ycurve.AddKey( 	new Keyframe(clipLength*0.25f,boundBox.y));
		ycurve.AddKey( 	new Keyframe(clipLength*0.7f,holderGO.transform.localPosition.y-holderGO.transform.localScale.y*0.1f));
		for(int i=0; i < ycurve.length; i++ )
		{
			ycurve.SmoothTangents(i,0);
		}
		
		AnimationCurve zcurve=AnimationCurve.EaseInOut( 0.0f, holderGO.transform.localPosition.z, 	clipLength, holderGO.transform.localPosition.z);
		dropDown.SetCurve( string.Empty,typeof(Transform),"localPosition.x", xcurve );
		dropDown.SetCurve( string.Empty,typeof(Transform),"localPosition.y", ycurve );
		dropDown.SetCurve( string.Empty,typeof(Transform),"localPosition.z", zcurve );
		
		holderGO.animation.AddClip(dropDown, dropDown.name);
		holderGO.animation.Play(dropDown.name);
	}

}
