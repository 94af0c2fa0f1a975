// Unity engine stand-in, not Unity's code: input that the caller sets, and the cursor.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
	public static Dictionary <string, float> axes = new Dictionary <string, float> ();
	/// Buttons, keys and mouse buttons (Mouse0) pressed this frame.
	public static HashSet <string> presses = new HashSet <string> ();

	public static float GetAxisRaw (string axisName) => axes.GetValueOrDefault (axisName);
	public static bool GetButtonDown (string buttonName) => presses.Contains (buttonName);
	public static bool GetKeyDown (KeyCode key) => presses.Contains (key.ToString ());
	public static bool GetMouseButtonDown (int button) => presses.Contains ("Mouse" + button);
}

public enum KeyCode
{
	LeftShift
}

public static class Cursor
{
	public static CursorLockMode lockState;
	public static bool visible = true;
}

public enum CursorLockMode
{
	None,
	Locked
}
