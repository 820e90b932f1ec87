using System;
using UnityEngine;

namespace dallelia.social
{
	/// <summary>
	/// Base of the data layers (SpotDLI): what they share for reporting failures.
	/// </summary>
	public class DataLayerImplementation
	{
		/// <summary>
		/// Logs the exception and each inner one, and returns their messages, one a line. A null
		/// exception (a cancelled task has none) gives an empty string.
		/// </summary>
		protected string DebuLogException(Exception exception)
		{
			string text = string.Empty;
			for (Exception e = exception; e != null; e = e.InnerException)
			{
				Debug.Log("Exception: " + e.Message);
				text += e.Message + "\n";
			}
			return text;
		}
	}
}
