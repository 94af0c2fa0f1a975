// Unity engine stand-in, not Unity's code: the frame loop that the caller steps, and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
	internal static List <GameObject> objects = new List <GameObject> ();
	static List <Routine> routines = new List <Routine> ();
	static int frame;

	/// Start for each behaviour not yet started, then Update, coroutines, OnGUI and a pending scene load.
	public static void Step ()
	{
		Time.time = ++frame * Time.deltaTime;
		MonoBehaviour [] live = Live ();
		foreach (MonoBehaviour behaviour in live.Where (b => !b.started))
		{
			behaviour.started = true;
			Send (behaviour, "Start");
		}
		foreach (MonoBehaviour behaviour in live)
			Send (behaviour, "Update");
		foreach (Routine routine in routines.ToArray ())
			routine.Resume ();
		// This stub sends OnGUI once per step, unlike Unity, which may call it several times a
		// frame, once for each GUI event.
		foreach (MonoBehaviour behaviour in Live ())
			Send (behaviour, "OnGUI");
		SceneManager.Flush ();
		Input.presses.Clear ();
	}

	static MonoBehaviour [] Live () => Object.FindObjectsOfType <MonoBehaviour> ().Where (b => b.enabled).ToArray ();

	internal static void Send (Component target, string message) =>
		target.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (target, null);

	internal static void Run (MonoBehaviour owner, IEnumerator body)
	{
		Routine routine = new Routine { owner = owner, body = body };
		routines.Add (routine);
		routine.Resume ();
	}

	class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		float wake;

		internal void Resume ()
		{
			if (Time.time < wake)
				return;
			if (owner && body.MoveNext ())
				wake = Time.time + (body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime) - 0.001f;
			else
				routines.Remove (this);
		}
	}
}

public class WaitForSeconds (float seconds)
{
	internal float seconds = seconds;
}
