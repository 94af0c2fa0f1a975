// Unity engine stand-in, not Unity's code: sound, shader globals and the GUI, kept for the caller to read.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioSource : Behaviour
{
	/// The names of the clips played, in order.
	public static List <string> played = new List <string> ();
	public float volume = 1;
	public float pitch = 1;

	public void PlayOneShot (AudioClip clip)
	{
		Console.WriteLine ("sound: " + gameObject.name + " plays " + clip.name);
		played.Add (clip.name);
	}
}

public class AudioClip : Object;

public class AnimationCurve;

public class RequireComponent (Type requiredComponent) : Attribute
{
	internal Type type = requiredComponent;
}

public class MinAttribute (float min) : Attribute
{
	public float min = min;
}

public static class Shader
{
	public static Dictionary <string, float> globals = new Dictionary <string, float> ();

	public static void SetGlobalFloat (string name, float value) => globals [name] = value;
}

public static class GUI
{
	public static int depth;
	public static Color color;
	/// The last box drawn, with its colour and depth.
	public static (Rect position, Color color, int depth) box;

	public static void Box (Rect position, string text) => box = (position, color, depth);
}

public record struct Color (float r, float g, float b, float a)
{
	public static Color black => new Color (0, 0, 0, 1);
}

public record struct Rect (float x, float y, float width, float height);

public static class Screen
{
	public static int width = 1280;
	public static int height = 720;
}
