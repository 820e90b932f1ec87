// Stand-in for the Crittercism crash reporter's start-up script: it reports nothing and only says it started.
using UnityEngine;

public class CrittercismInit : MonoBehaviour
{
	void Awake()
	{
		Debug.Log("Crittercism: crash reporting started");
	}
}
