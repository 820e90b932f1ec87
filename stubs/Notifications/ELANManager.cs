// Stand-in for the ELAN local notifications plug-in: a notification is not shown by the device but
// printed and kept in `scheduled`.
using System.Collections.Generic;
using UnityEngine;

public class ELANManager
{
	public static readonly List<string> scheduled = new List<string>();

	public static void SendNotification(string title, string message, int delaySeconds)
	{
		string notification = title + ": " + message + " in " + delaySeconds + " s";
		scheduled.Add(notification);
		Debug.Log("Notification scheduled " + notification);
	}
}
