using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// What the player would see: each visible text with its value, each visible textured plane with
/// its texture, at its screen position in fractions from the bottom left, and the GUI drawn on the
/// last frame.
/// </summary>
public static class ScreenListing
{
	public static List<string> Lines()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			Renderer r = go.renderer;
			if (r == null || !r.enabled) continue;
			DynamicText dt = go.GetComponent<DynamicText>();
			if (dt != null)
			{
				if (dt.text.Length > 0) lines.Add("text  " + At(go) + " " + go.name + " \"" + dt.text.Replace("\n", "\\n") + "\"");
			}
			else if (r.sharedMaterial != null && r.sharedMaterial.mainTexture != null)
			{
				lines.Add("plane " + At(go) + " " + go.name + " " + r.sharedMaterial.mainTexture.name);
			}
		}
		foreach (GUI.DrawnItem item in GUI.Drawn)
		{
			Rect p = item.rect;
			lines.Add("gui   " + Fr((p.x + p.width / 2) / Screen.width) + " " + Fr(1 - (p.y + p.height / 2) / Screen.height) + " " + item.kind + " \"" + item.text + "\"");
		}
		return lines;
	}

	static string At(GameObject go)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
		return Fr(s.x / Screen.width) + " " + Fr(s.y / Screen.height);
	}

	static string Fr(float f) { return f.ToString("0.000", CultureInfo.InvariantCulture); }
}
