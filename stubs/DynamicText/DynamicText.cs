// Stand-in for the DynamicText text plug-in: a text component that keeps its text, colour and
// layout settings. It builds no glyph mesh; the host's screen listing reads `text`.
using UnityEngine;

public class DynamicText : MonoBehaviour
{
	public string text = string.Empty;
	public float size = 1;
	public bool pixelSnapTransformPos;
	public TextAnchor anchor = TextAnchor.MiddleCenter;
	public TextAlignment alignment = TextAlignment.Center;
	public Color color = new Color(1, 1, 1, 1);

	public void SetText(string newText)
	{
		text = newText ?? string.Empty;
		GenerateMesh();
	}

	public void GenerateMesh()
	{
	}
}

namespace com.ktsoftware.DynamicTextManager
{
	// The plug-in's manager namespace, which OnBoardingManager.cs names; nothing in it is used.
	internal class DynamicTextManagerNamespace { }
}
