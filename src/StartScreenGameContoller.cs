/*
 * Draws the start screen. Start creates the version label, and Update then sets its text every
 * frame; this relies on Unity calling Start before the first Update. OnGUI shows a PLAY button
 * that loads the "SlotMachine" scene only while timeBombQuiet returns true. It also shows a
 * Message button that passes fixed arguments to ELANManager.SendNotification.
 */
using System;
using UnityEngine;
using static DynamicText;

public class StartScreenGameContoller : MonoBehaviour 
{
	private SlotMachineText				versionText;
	
	public StartScreenGameContoller()
	{
		
	}

	private void Awake() {
	}
	
	// Use this for initialization
	private void Start () 
	{
		versionText	    = new SlotMachineText (gameObject, "version", new Vector2 (1f, 0), new Vector2 (1f, 1f), new Vector2 (1f, 1f), 1f,
		                                                 SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 1);
		double GC = PLayer.Instance.GetGC();
	}
	
	// Update is called once per frame
	void Update () 
	{
		versionText.Text = "Version: 0.10.0";
	}

	void OnGUI() 
	{ 
		if(GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.width * 0.25f, Screen.height * 0.25f), "PLAY"))
		{
			if( timeBombQuiet() == true )
			{
				Application.LoadLevel ("SlotMachine");
			}
		}
		if (GUI.Button(new Rect(Screen.width * 0.5f, Screen.height * 0.8f, Screen.width * 0.25f, Screen.height * 0.25f), "Message"))
		{
			ELANManager.SendNotification("test1", "messageTest1", 30);
		}
	}

	private bool timeBombQuiet()
	{
		DateTime timeStart = new DateTime(635239077255661330);
		TimeSpan ts = DateTime.Now-timeStart;
		
		long numberOfTicks = 1;
		numberOfTicks *= 10000000;
		// The count becomes 21 days in TimeSpan ticks: 10,000,000 ticks per second times 1,814,400
		// seconds (60*60*24*21) gives 18,144,000,000,000.
		numberOfTicks *= 60*60*24*21;
		
		// Any elapsed time below that returns true, including a negative span when the clock reads
		// earlier than timeStart; from 21 days on, PLAY does nothing.
		if( ts.Ticks < numberOfTicks)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
