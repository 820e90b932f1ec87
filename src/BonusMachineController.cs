/*
 * Start creates a child GameObject with a BonusSlotMachine, links it and fatherSlot to each other,
 * sets its scaleDown, adds an Animation to this object and zeroes the child's local position.
 * OnDestroy destroys that child.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class BonusMachineController : MonoBehaviour
{

	public SlotMachine fatherSlot;
	public BonusSlotMachine bonusSlotMachine;
	public GameObject bonusSlotMachineGO;
	// Use this for initialization
	void Start ()
	{
		bonusSlotMachineGO= new GameObject("BonusSlotMachine");
		bonusSlotMachineGO.transform.parent=transform;
		bonusSlotMachine=bonusSlotMachineGO.AddComponent("BonusSlotMachine") as BonusSlotMachine;
		bonusSlotMachine.fatherSlot=fatherSlot;
		// fatherSlot must be assigned before Start runs, since this line dereferences it.
		fatherSlot.bonusSlotMachine=bonusSlotMachine;
		bonusSlotMachine.scaleDown=0.075f;
		gameObject.AddComponent("Animation");
		bonusSlotMachine.transform.localPosition=new Vector3(0,0,0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void OnDestroy ()
	{
		Destroy(bonusSlotMachineGO);
	}
}
