/*
 * Draws a black box over the whole screen, at GUI depth 1000.
 */
using UnityEngine;

public class BlackBackground : MonoBehaviour
{
	void OnGUI ()
	{
		GUI.depth = 1000;
		GUI.color = Color.black;
		GUI.Box (new Rect (-100, -100, Screen.width + 100, Screen.height + 100), "");
	}
}
