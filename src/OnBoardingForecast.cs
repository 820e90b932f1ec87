/*
 * Builds the parts of an onboarding overlay: a translucent full-screen spotlight plane, a speech
 * bubble with text, and an animated hand that presses or traces paths. Each part places itself
 * from the main camera's view at screen depth -camera.z, and callers give screen positions in a
 * -1..1 range mapped onto that view. Placing the hand moves a holder object, while animation clips
 * move the hand plane inside that holder. The press clip fires animation events that a FingerEvent
 * component on the same plane handles by swapping the up and down hand textures.
 */
using UnityEngine;
/// <summary>
/// Target of the press clip's animation events, which call ChangeToHandeDown and ChangeToHandeUp by
/// name. Renaming either method breaks the swap, and holder must be set before the clip plays; each
/// swap reloads the texture from Resources onto holder's material.
/// </summary>
public class FingerEvent : MonoBehaviour 
{
	public GameObject holder;

	void Start()
	{
	}
	void Update()
	{
	}
	public void ChangeToHandeUp()
	{
		Texture tex = Resources.Load("graphics/OnBoarding/hand-touch-up") as Texture;
		holder.renderer.material.mainTexture = tex;
	}
	public void ChangeToHandeDown()
	{
		Texture tex = Resources.Load("graphics/OnBoarding/hand-touch-down") as Texture;
		holder.renderer.material.mainTexture = tex;
	}
}

/// <summary>
/// Full-screen overlay plane at z -0.5, tinted white at alpha 0.8 and sized from the camera's
/// visible half-extents; Visible reads and sets its renderer directly.
/// </summary>
public class OnBoardingSpotLIght
{
	public SlotMachinePlane spotLight = null;
	
	public OnBoardingSpotLIght()
	{
		Vector3 edge0 = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));
		Vector3 edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));
		
		spotLight = new SlotMachinePlane(null, "SpotLight", "OnBoarding/spin", 
		                                 new Vector2 (0, 0), 
		                                 new Vector2 (0, 0), 
		                                 new Vector2 (2, 2), 
		                                 new Vector3 ((edge1.x - edge0.x) / 2, (edge1.y - edge0.y) / 2, -0.5F));

		spotLight.Setcolor(new Color (1F, 1F, 1F, 0.8F));
	}
	public bool Visible {
		set {
			spotLight.plane.renderer.enabled = value;
		}
		get {
			return spotLight.plane.renderer.enabled;
		}
	}
}

/// <summary>
/// Speech bubble made of a tinted plane carrying a SlotMachineText; it starts hidden, and
/// locateInScreenSpace moves it and picks the normal or inverted bubble texture.
/// </summary>
public class OnBoardingText
{
	public GameObject plane;
	public SlotMachineText mytext = null;
	public Texture bubbleMedTex = null;
	public Texture bubbleMedInverseTex = null;
	
	public OnBoardingText ()
	{
		plane = PlaneFactory.newPLane ();
		// Alpha 0.8 makes the bubble translucent; Shader.Find looks the shader up by name at run
		// time.
		plane.renderer.material = new Material (Shader.Find("MyUnlitTransparentWithColor"));
		plane.renderer.material.color = new Color (1F, 1F, 1F, 0.8F);
		plane.name = "OnBoardingText";
		
		bubbleMedTex = Resources.Load("graphics/onBoarding/bubbleMed") as Texture;
		bubbleMedInverseTex = Resources.Load("graphics/onBoarding/bubbleMedInverse") as Texture;
		plane.renderer.material.mainTexture = bubbleMedTex;
		
		// convertScreenToSpace(1,1) returns the top-right corner. Example: corner (5,3) places the
		// bubble at (3.3,-1.98,-0.55) and scales it to 3.3 by 1.98.
		Vector3 aScale = convertScreenToSpace (new Vector2(1F, 1F));
		plane.transform.localPosition = new Vector3(aScale.x*0.66F , aScale.y*-0.66F, -0.55F);
		plane.transform.localScale = new Vector3 (aScale.x*0.66F, aScale.y*0.66F, 1);
		plane.transform.eulerAngles = new Vector3(0, 0, 0);
		
		mytext = new SlotMachineText (plane, "OnBoardingText", 
		                              new Vector2 (-0.8F, 0F), new Vector2 (0,0), new Vector2 (0.5F, 0.1F),
		                              -0.05F, SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 3);
		Visible = false;
	}
	
	public void locateInScreenSpace(Vector2 inScreen, bool bubbleDown)
	{
		if (bubbleDown) {
			plane.renderer.material.mainTexture = bubbleMedTex;
		}
		else {
			plane.renderer.material.mainTexture = bubbleMedInverseTex;
		}
		
		// Only the position changes; the size set in the constructor stays.
		plane.transform.localPosition = convertScreenToSpace (inScreen);
	}
	
	private Vector3 convertScreenToSpace(Vector2 inScreen)
	{
		Vector3 edge0 = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));
		Vector3 edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));
		
		
		// Maps -1..1 onto the visible span: -1 gives edge0, 1 gives edge1 and 0 the midpoint.
		// Example: edge0.x -5, edge1.x 5 and inScreen.x 0.5 give -5 + 1.5*10/2 = 2.5. The z of
		// -0.55 is smaller than the spotlight's -0.5.
		return new Vector3 (
			edge0.x + (inScreen.x+1)*(edge1.x - edge0.x) / 2,
			edge0.y + (inScreen.y+1)*(edge1.y - edge0.y) / 2,
			-0.55F
			);
	}

	/// <summary>
	/// The getter reads only the plane, while the setter also sets the text's visibility.
	/// </summary>
	public bool Visible {
		get {
			return plane.renderer.enabled;
		}
		set {
			plane.renderer.enabled = value;
			mytext.Visible = value;
		}
	}

	public void UpdateText (string withText)
	{
		// Resets colour, alignment and anchor on every call before setting the string.
		mytext.ColorTop = new Color(0, 0, 0, 1);
		mytext.ColorBottom = new Color (0, 0, 0, 1);
		mytext.alignment = TextAlignment.Left;
		mytext.Anchor = TextAnchor.MiddleLeft;
		mytext.Text = withText;
	}
}

/// <summary>
/// Animated hand: fingerHolder holds the on-screen position, and finger, its child plane, is what
/// the clips move, so curve values are offsets from the holder.
/// </summary>
public class OnBoardingFinger
{
	public GameObject finger;
	public GameObject fingerHolder;

	public OnBoardingFinger ()
	{
		fingerHolder = new GameObject ("fingerHolder");

		finger = PlaneFactory.newPLane ();
		finger.transform.parent = fingerHolder.transform;
		finger.renderer.material = new Material (Shader.Find("MyUnlitTransparent"));
		finger.name = "OnBoardigfinger";
		
		Texture tex = Resources.Load("graphics/OnBoarding/hand-touch-up") as Texture;
		finger.renderer.material.mainTexture = tex;

		finger.transform.localPosition = new Vector3 (0, 0, 0);
		Vector3 edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));
		// Scale is a fixed fraction of twice the top-right corner, which equals the visible width
		// and height when the view is centred on x=y=0. Example: corner (5,3) gives about 0.98 by
		// 1.44.
		finger.transform.localScale = new Vector3 (
			 0.098148145f * (edge1.x*2), 0.24074075f * (edge1.y*2),
			1);
		finger.transform.eulerAngles = new Vector3(0, 0, 0);
		CreateAnimatios ();
	}

	void CreateAnimatios ()
	{
		// The Animation component plays the clips. FingerEvent on the same object receives the
		// clip's events, and its holder is this plane, so the texture swaps land on the finger.
		finger.AddComponent("Animation");
		FingerEvent fingerEventsHolder = 
			finger.AddComponent ("FingerEvent") as FingerEvent;
		fingerEventsHolder.holder = finger;

		// Press clip, 4 s and looping: x stays fixed, and y starts at minus twice the y scale. It
		// rises to rest by 0.4 s, holds until 1.6 s, drops back by 2.0 s and waits there until 4
		// s.
		float wholeTime = 4f;
		AnimationClip buttonClip = new AnimationClip ();
		buttonClip.name = "Press";
		AnimationCurve curveX = new AnimationCurve (
			new Keyframe (0, finger.transform.localPosition.x),
			new Keyframe (wholeTime, finger.transform.localPosition.x)
			);
		AnimationCurve curveY = new AnimationCurve (
			new Keyframe (0, -finger.transform.localScale.y *2), 
			new Keyframe (wholeTime / 10 * 1,finger.transform.localPosition.y ),
			new Keyframe (wholeTime / 10 * 4,finger.transform.localPosition.y ),
			new Keyframe (wholeTime / 10 * 5,-finger.transform.localScale.y *2),
			new Keyframe (wholeTime,-finger.transform.localScale.y *2)
			);
		// The depth keys put z a third of the y scale above rest at 0.8 s and at rest for the
		// other keys.
		AnimationCurve curveZ = new AnimationCurve (
			new Keyframe (0, finger.transform.localPosition.z), 
			new Keyframe (wholeTime / 3,finger.transform.localPosition.z ),
			new Keyframe (wholeTime * 0.2f,finger.transform.localPosition.z + finger.transform.localScale.y/3 ),
			new Keyframe (wholeTime * 0.4f,finger.transform.localPosition.z ),
			new Keyframe (wholeTime,finger.transform.localPosition.z)
			);
		buttonClip.SetCurve ("", typeof(Transform), "localPosition.x", curveX);
		buttonClip.SetCurve ("", typeof(Transform), "localPosition.y", curveY);
		buttonClip.SetCurve ("", typeof(Transform), "localPosition.z", curveZ);
		buttonClip.wrapMode = WrapMode.Loop;
		AnimationEvent animationEventDOWN = new AnimationEvent ();
		// The down texture is set at 0.88 s and the up texture at 1.12 s, both while y is held at
		// rest, so the touch shows in the middle of the hold.
		animationEventDOWN.time = wholeTime*0.22f;
		animationEventDOWN.functionName = "ChangeToHandeDown";
		buttonClip.AddEvent (animationEventDOWN);
		AnimationEvent animationEventUP = new AnimationEvent ();
		animationEventUP.time = wholeTime*0.28f;
		animationEventUP.functionName = "ChangeToHandeUp";
		buttonClip.AddEvent (animationEventUP);
		// Registered under the name Press, which animatePress plays.
		finger.animation.AddClip (buttonClip, buttonClip.name);
	}

	public bool Visible {
		set {
			finger.renderer.enabled = value;
		}
		get {
			return finger.renderer.enabled;
		}
	}

	public void locateOnScreen (Vector2 inScreen)
	{
		locateOnSpace (convertScreenToSpace (inScreen));
	}

	private Vector3 convertScreenToSpace(Vector2 inScreen)
	{
		Vector3 edge0 = Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, -Camera.main.transform.position.z));
		Vector3 edge1 = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, -Camera.main.transform.position.z));

		
		return new Vector3 (
			edge0.x + (inScreen.x+1)*(edge1.x - edge0.x) / 2,
			edge0.y + (inScreen.y+1)*(edge1.y - edge0.y) / 2,
			-0.5F
			);
	}

	private void correctInSpace(ref Vector3 place)
	{
		// Shifts a target point left and down by fixed fractions of the finger's scale. Example:
		// scale (1,2) moves it by -0.0314 in x and -0.3615 in y.
		place.x += finger.transform.localScale.x * -0.031446543f;
		place.y -= finger.transform.localScale.y * 0.18076923f;
	}

	public void locateOnSpace (Vector3 inSpace)
	{
		correctInSpace(ref inSpace);
		// Only the holder moves, so a running clip keeps its offsets and follows the new spot.
		fingerHolder.transform.localPosition = inSpace;
	}

	public void animatePress ()
	{
		// Starts only when no clip is playing, and a looping move clip keeps isPlaying true, so
		// this call does nothing while one runs. The up texture is set first because the clip's
		// first event switches to down.
		if (finger.animation.isPlaying == false) {
			Texture tex = Resources.Load("graphics/OnBoarding/hand-touch-up") as Texture;
			finger.renderer.material.mainTexture = tex;
			finger.animation.Play ("Press");
		}
	}

	
	public void animateFromTo (Vector2 aFrom, Vector2 aTo)
	{
		// The clip repeats every 2.6 s: 1.8 s of travel from aFrom to aTo, then 0.8 s held at aTo
		// before it jumps back.
		Texture tex = Resources.Load("graphics/OnBoarding/hand-for-line") as Texture;
		finger.renderer.material.mainTexture = tex;
		AnimationClip moveClip = new AnimationClip ();
		float wholeTime = 1.8f;
		float waitingTime = 0.8f;
		moveClip.name = "move";
		// The clip moves the finger inside its holder, so the path is taken relative to where the
		// holder was placed.
		Vector3 aFromSpace = convertScreenToSpace (aFrom);
		correctInSpace (ref aFromSpace);
		aFromSpace -= fingerHolder.transform.localPosition;
		Vector3 aToSpace = convertScreenToSpace (aTo);
		correctInSpace(ref aToSpace);
		aToSpace -= fingerHolder.transform.localPosition;
		AnimationCurve curveX = new AnimationCurve (
			new Keyframe (0.00f, aFromSpace.x),
			new Keyframe (    wholeTime, aToSpace.x),
			new Keyframe (wholeTime + waitingTime, aToSpace.x)
			);
		AnimationCurve curveY = new AnimationCurve (
			new Keyframe (0.00f,     aFromSpace.y), 
			new Keyframe (    wholeTime, aToSpace.y),
			new Keyframe (wholeTime + waitingTime, aToSpace.y)
			);
		
		moveClip.SetCurve ("", typeof(Transform), "localPosition.x", curveX);
		moveClip.SetCurve ("", typeof(Transform), "localPosition.y", curveY);
		
		moveClip.wrapMode = WrapMode.Loop;
		
		finger.animation.AddClip (moveClip, moveClip.name);
		
		finger.animation.Play (moveClip.name);
	}

	public void animateOnPoints (Vector2[] points)
	{
		// Fewer than two points returns without changing the texture or the animation.
		if (points.Length < 2)
			return;

		Texture tex = Resources.Load("graphics/OnBoarding/hand-for-line") as Texture;
		finger.renderer.material.mainTexture = tex;
		AnimationClip moveClip = new AnimationClip ();
		float wholeTime = 1.8f;
		float waitingTime = 0.8f;
		moveClip.name = "move";
		
		Vector3[] places = new Vector3[points.Length];
		for (int i = 0; i < points.Length; ++i) {
			places[i] = convertScreenToSpace (points[i]);
			correctInSpace (ref places[i]);
			places[i] -= fingerHolder.transform.localPosition;
		}
		AnimationCurve curveX = new AnimationCurve (
			new Keyframe (0.00f,     places[0].x),
			new Keyframe (    wholeTime,								places[places.Length-1].x)
			);
		AnimationCurve curveY = new AnimationCurve (
			new Keyframe (0.00f,     places[0].y), 
			new Keyframe (    wholeTime,								places[places.Length-1].y)
			);
		for (int i = 1; i < points.Length-1; ++i) {
			// Middle points get keys at wholeTime/points.Length*i. Example: 4 points give keys at
			// 0, 0.45, 0.9 and 1.8 s, plus the hold key at 2.6 s.
			curveX.AddKey(wholeTime/points.Length*i, places[i].x);
			curveY.AddKey(wholeTime/points.Length*i, places[i].y);
		}
		curveX.AddKey(wholeTime + waitingTime, places[places.Length-1].x);
		curveY.AddKey(wholeTime + waitingTime, places[places.Length-1].y);
		
		
		moveClip.wrapMode = WrapMode.Loop;
		// Zero-weight tangent smoothing to round the corners between points, before the clip
		// takes its copy of the curves.
		for(int i = 0; i < points.Length; ++i) {
			// Each curve holds points.Length+1 keys, so indexes 0 to points.Length-1 leave the
			// final hold key unsmoothed.
			curveX.SmoothTangents(i, 0.0f);
			curveY.SmoothTangents(i, 0.0f);
		}
		moveClip.SetCurve ("", typeof(Transform), "localPosition.x", curveX);
		moveClip.SetCurve ("", typeof(Transform), "localPosition.y", curveY);

		finger.animation.AddClip (moveClip, moveClip.name);
		
		// Plays under the same clip name, move, that animateFromTo uses.
		finger.animation.Play (moveClip.name);
	}

}
