/*
 * Hides its object's renderer when onStopAnim is called; the object stays active.
 */
using UnityEngine;

public class TextHider : MonoBehaviour
{
    public TextHider()
    {
    }

    public void onStopAnim()
    {
        this.gameObject.renderer.enabled = false;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
