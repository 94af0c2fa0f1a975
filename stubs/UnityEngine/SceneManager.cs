// Unity engine stand-in, not Unity's code: scenes in build order, each a name and what builds it.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public record struct Scene (string name, int buildIndex);

	public enum LoadSceneMode
	{
		Single
	}

	public static class SceneManager
	{
		public static (string name, Action build) [] scenes;
		public static event UnityAction <Scene, LoadSceneMode> sceneLoaded;
		static int? pending;

		/// Takes effect at the end of the frame.
		public static void LoadScene (int sceneBuildIndex)
		{
			if (sceneBuildIndex < scenes.Length)
				pending = sceneBuildIndex;
			else
				Console.WriteLine ("Error: scene with build index " + sceneBuildIndex + " is not in the build settings.");
		}

		internal static void Flush ()
		{
			if (pending is not int index)
				return;
			pending = null;
			foreach (GameObject g in Engine.objects.FindAll (g => !g.Kept))
			{
				Engine.objects.Remove (g);
				g.destroyed = true;
				g.components.ForEach (c => c.destroyed = true);
			}
			scenes [index].build ();
			sceneLoaded?.Invoke (new Scene (scenes [index].name, index), LoadSceneMode.Single);
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction <T0, T1> (T0 arg0, T1 arg1);
}
