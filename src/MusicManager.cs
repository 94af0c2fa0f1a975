/*
 * Persistent singleton that mixes four theme sources. stand and up weight the standard and upbeat
 * pairs, and the player's shift state picks the A or B member of each pair. Transition fades to
 * the A themes at the current weights, and Shift crossfades A and B after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Willow.Library;

public class MusicManager : Monoton <MusicManager>
{
	/// <summary>
	/// Mood weights, set to 1 or 0 by MusicMood, and every volume below is scaled by one of them.
	/// </summary>
	public static float stand = 1f;
	public static float up = 0f;

	public AudioSource themeA;
	public AudioSource themeB;
	public AudioSource upthemeA;
	public AudioSource upthemeB;

	public PlaySFX key;
	public PlaySFX shift;
	
	void Start ()
	{
		DontDestroyOnLoad (gameObject);
	}

	public static void PlayKey ()
	{
		singleton.key.Play ();
	}

	public static void Transition ()
	{
		singleton.StartCoroutine (TransitionE ());
	}

	public static IEnumerator TransitionE ()
	{
		// Start volumes are read before the first yield, so a fade begins from whatever level a
		// previous fade or shift left.
		float ssa = singleton.themeA.volume;
		float ssb = singleton.themeB.volume;
		float sua = singleton.upthemeA.volume;
		float sub = singleton.upthemeB.volume;

		float tsa = stand;
		float tsb = 0f;
		float tua = up;
		float tub = 0f;

		Timer timer = (Timer) 0.5f;
		timer.Start ();

		do
		{
			yield return null;

			singleton.themeA.volume = Mathf.Lerp (ssa, tsa, timer.time01);
			singleton.themeB.volume = Mathf.Lerp (ssb, tsb, timer.time01);
			singleton.upthemeA.volume = Mathf.Lerp (sua, tua, timer.time01);
			singleton.upthemeB.volume = Mathf.Lerp (sub, tub, timer.time01);
		} while (timer.running);

		// Setting the targets after the loop makes the end volumes exact whatever time01 was on
		// the last frame.
		singleton.themeA.volume = tsa;
		singleton.themeB.volume = tsb;
		singleton.upthemeA.volume = tua;
		singleton.upthemeB.volume = tub;
	}

	public static void PlayShift (float t, float state)
	{
		singleton.StartCoroutine (Shift (t, state));
	}

	public static IEnumerator Shift (float t, float state)
	{
		// With the player's 2-second flip, this waits 0.95 seconds, so the shift sound starts near
		// the flip's midpoint.
		yield return new WaitForSeconds (t / 2f - 0.05f);
		
		Timer timer = (Timer) 0.3f;
		timer.Start ();

		singleton.shift.Play ();

		do
		{
			yield return null;

			// Over 0.3 seconds, the A and B volumes move by time01 from their start levels, scaled
			// by mood. With state 1, A falls from 1 to 0 and B rises from 0 to 1.
			singleton.themeA.volume = Mathf.Abs (state - timer.time01) * stand;
			singleton.themeB.volume = Mathf.Abs (1f - state - timer.time01) * stand;
			singleton.upthemeA.volume = Mathf.Abs (state - timer.time01) * up;
			singleton.upthemeB.volume = Mathf.Abs (1f - state - timer.time01) * up;
		} while (timer.running);

		// State 0 ends with A at its weight and B silent, and state 1 ends the reverse way.
		singleton.themeA.volume = Mathf.Abs (state - 1f) * stand;
		singleton.themeB.volume = Mathf.Abs (state - 0f) * stand;
		singleton.upthemeA.volume = Mathf.Abs (state - 1f) * up;
		singleton.upthemeB.volume = Mathf.Abs (state - 0f) * up;
	}
}
