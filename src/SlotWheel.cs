using UnityEngine;

/// <summary>
/// A reel: the Wheelmesh it is, built with raduis, xWidth and wheelSymbolResolver, turned by a
/// RotateWheel on the same object with one symbol per section.
/// </summary>
public class SlotWheel : Wheelmesh
{
	public int wheelNUmber;
	public float raduis;
	public float xWidth;
	public WheelMeshSymbolResolver wheelSymbolResolver;
	private RotateWheel rotateWheel;

	// Added on Awake, so a spin asked for before the first frame still has its rotator.
	void Awake()
	{
		rotateWheel = gameObject.AddComponent<RotateWheel>();
	}

	new public void Start()
	{
		// The fields are set by the creator after AddComponent, so they reach the mesh here,
		// before it is built.
		radius = raduis;
		xwidth = xWidth;
		materialResolver = wheelSymbolResolver;
		rotateWheel.numberOfSymbols = numboerOfSections;
		base.Start();
	}

	/// <summary>
	/// Spins for animTime seconds and stops with symbol frontSymbolTargetIndex in the top front row.
	/// </summary>
	public void StartSpin(int frontSymbolTargetIndex, float animTime, int addedRolls)
	{
		rotateWheel.numberOfSymbols = numboerOfSections;
		rotateWheel.StartSpining(frontSymbolTargetIndex, animTime, addedRolls);
	}

	public bool IsSpinning()
	{
		return rotateWheel.IsSpinning();
	}

	public void PaintSymbols()
	{
		RePaintSymbols();
	}
}
