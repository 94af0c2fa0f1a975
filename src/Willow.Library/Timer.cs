using UnityEngine;

namespace Willow.Library;

/// Counts duration seconds from Start, in game time. A timer never started counts as done.
public class Timer
{
	public float duration;
	float start = float.NegativeInfinity;

	public static explicit operator Timer (float seconds) => new Timer { duration = seconds };

	public bool running => Time.time - start < duration;
	public float time01 => Mathf.Clamp ((Time.time - start) / duration, 0, 1);

	public void Start () => start = Time.time;
}
