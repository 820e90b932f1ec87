using UnityEngine;

/// <summary>
/// Holds only public bounds fields; Start and Update do nothing.
/// </summary>
public class ShopView : MonoBehaviour {

	public Plane BackGroundPlane;
	public Vector3 bottomLeftBackPlane;
	public Vector3 topRightBackPlane;
	public Vector3 backPlaneBoundingBox;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

}
