/*
 * Builds the level-up panel from the player singleton's rewards for the current rank. A fixed
 * header is followed by up to three reward rows: slot dollars, a raised bet limit and an unlocked
 * upgrade. A row appears only when its reward is positive or non-null, and the rows stack downward
 * without gaps. As in ContinueDialog, touches count only on the continue button, and the panel
 * drops in with the same animation.
 */
using UnityEngine;

internal class LevelUpDialog: SlotMachinePlane,ModalButtonContainer {
	private SlotMachineText Header;
	private SlotMachineText SDGaiend;
	private SlotMachineText betMax;
	private SlotMachineAnimatingButton continueButton;
	private static string bGimage="text frames/wide";
	public LevelUpDialog (GameObject parent, string dialogName,string dialogText,Vector2 anchorlocationParent,Vector2 anchorLocationInButton,Vector2 dimenstions,Vector3 boundBox,SlotMachineButton.ClickHandler onContinue) : base (parent, dialogName,bGimage, anchorlocationParent,anchorLocationInButton, dimenstions, boundBox) {
		PLayer player=PLayer.Instance;
		SlotMachineText lvlup=new SlotMachineText(holderGO,"LevelUp",new Vector2(0,0.6f),new Vector2(0,0),new Vector2(0.7f,0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_ExtraBold,1);
		lvlup.Text="Level Up!";
		lvlup.ColorTop=lvlup.ColorBottom=new Color(9/255f,9/255f,9/255f);
		lvlup.alignment=TextAlignment.Center;
		lvlup.Anchor=TextAnchor.MiddleCenter;
		// i counts the rows already placed, and each row's y is 0.3 - i*0.3. If only the bet limit
		// and an upgrade apply, the bet-limit row sits at 0.3 and the upgrade row at 0.0. If all
		// three apply, the rows sit at 0.3, 0.0 and -0.3.
		int i=0;
		float space=0.3f;
		// Rewards of zero or less add no row and leave i unchanged.
		if(player.SlotDollarsForRank(player.GetRank())>0)
		{
			SlotMachineText text=new SlotMachineText(holderGO,"LevelUp",new Vector2(-0.85f,0.3f-i*space),new Vector2(-1,0),new Vector2(0.1f,0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_Regular,6);
			SlotMachinePlane SDIm=new SlotMachinePlane(holderGO,"SlotDollarsImage","Shop3/product/dollars-pack",new Vector2(-0.2f,0.3f-i*space),new Vector2(-1,0),new Vector2(-0.3f,0.3f),new Vector3(0.5f,0.5f,-0.05f));
			text.ColorTop=text.ColorBottom=new Color(9/255f,9/255f,9/255f);
			text.Anchor=TextAnchor.MiddleLeft;
			text.alignment=TextAlignment.Left;
			text.Text="Gained "+player.SlotDollarsForRank(player.GetRank()).ToString();
			i++;
		}
		if(player.openMaxbetForRank(player.GetRank())>0)
		{
			SlotMachineText text=new SlotMachineText(holderGO,"LevelUp",new Vector2(-0.85f,0.3f-i*space),new Vector2(-1,0),new Vector2(0.08f,0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_Regular,15);
			SlotMachinePlane coinImage=new SlotMachinePlane(holderGO,"SlotDollarsImage","coin/small-coin",new Vector2(0.25f,0.3f-i*space),new Vector2(-1,0),new Vector2(-0.3f,0.3f),new Vector3(0.5f,0.5f,-0.05f));
			text.ColorTop=text.ColorBottom=new Color(9/255f,9/255f,9/255f);
			text.Anchor=TextAnchor.MiddleLeft;
			text.alignment=TextAlignment.Left;
			text.Text="Bet limit raised to "+player.openMaxbetForRank(player.GetRank()).ToString();
			i++;
		}
		// A null result means nothing is unlocked at this rank, so no upgrade row is drawn.
		Upgrade upgrade=player.GetopenUpgradesFoRank(player.GetRank());
		if(upgrade!=null)
		{
			SlotMachineText text=new SlotMachineText(holderGO,"LevelUp",new Vector2(-0.85f,0.3f-i*space),new Vector2(-1,0),new Vector2(0.08f,0.1f),-0.05f,SlotMachineText.TextFont.OpenSans_Regular,15);
			// The upgrade image sits a further 0.3 below its text row. The frame is created on the
			// image's own holder, so it follows the image's placement at 2.5 times its size.
			SlotMachinePlane upgradeImage=new SlotMachinePlane(holderGO,"upgradeImageInner",upgrade.ImagenName,new Vector2(-0.6f,0.3f-i*space-0.3f),new Vector2(-1,0),new Vector2(-0.3f,0.3f),new Vector3(0.5f,0.5f,-0.05f));
			SlotMachinePlane upgradeFrame=new SlotMachinePlane(upgradeImage.holderGO,"upgradeImage","bonus frames/opened-1",new Vector2(0f,0f),new Vector2(0,0),new Vector2(2.5f,2.5f),new Vector3(0.5f,0.5f,-0.05f));
			text.ColorTop=text.ColorBottom=new Color(9/255f,9/255f,9/255f);
			text.Anchor=TextAnchor.MiddleLeft;
			text.alignment=TextAlignment.Left;
			// The label carries no upgrade name; the image placed beside it identifies the
			// upgrade.
			text.Text="Unlocked: ";
			i++;
		}
		// Unlike ContinueDialog, the button has a fixed position and size that do not depend on
		// the constructor's dimensions.
		continueButton=new SlotMachineAnimatingButton(holderGO,dialogName+"ContunueButton","main/Continue",new Vector2(0.5f,-0.5f),new Vector2(0,0),new Vector2(0.67f,0.53f),new Vector3(0.5f,0.5f,-0.05f),onContinue);
		// This is called last, so the clip uses the holder's settled position as its rest point.
		CreateAnimationAndPlay(boundBox);
	}
	protected  void CreateAnimationAndPlay(Vector3 boundBox)
	{
		if(holderGO.animation==null)
		{
			holderGO.AddComponent("Animation");
		}
		float clipLength=0.3f;
		AnimationClip dropDown=new AnimationClip();
		dropDown.name="DropDown";
		AnimationCurve xcurve=AnimationCurve.EaseInOut( 0.0f, holderGO.transform.localPosition.x, 	clipLength, holderGO.transform.localPosition.x );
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
	
	public virtual bool isTouched(TouchCombined.SlotMachinetouch touch)
	{
		if(continueButton.isTouched(touch))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Destroy is called only on the button; afterwards the holder GameObject itself is destroyed.
	/// </summary>
	public override void Destroy()
	{
		continueButton.Destroy();
		UnityEngine.Object.Destroy(holderGO);
	}
}
