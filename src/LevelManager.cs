/*
 * Persistent singleton that moves between scenes by build index. Reload and next-level requests
 * run a three-second NoiseFade shader ramp before loading. Each loaded scene resets the fade and,
 * except scene 0, types its name into textMesh letter by letter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Willow.Library;
using Tatting;

public class LevelManager : Monoton <LevelManager>
{
	static int currentLevel = 0;

	static Timer transitionTimer = (Timer) 3f;
	
	public MeshText textMesh;

	void Start ()
	{
		DontDestroyOnLoad (gameObject);
		SceneManager.sceneLoaded += SceneLoaded;
	}

	public static void ReloadLevel ()
	{
		// Ignored while a fade is running, so only the first request of a transition loads a
		// scene.
		if (transitionTimer.running)
			return;
		singleton.StartCoroutine (LoadLevel (currentLevel));
	}

	public static void LoadNextLevel ()
	{
		if (transitionTimer.running)
			return;
		// currentLevel is a build index, so a request made from scene 0 loads scene 1.
		currentLevel ++;
		singleton.StartCoroutine (LoadLevel (currentLevel));
	}

	static IEnumerator LoadLevel (int level)
	{
		transitionTimer.Start ();
		
		do
		{
			Shader.SetGlobalFloat ("NoiseFade", transitionTimer.time01);
			yield return null;
		} while (transitionTimer.running);
		
		SceneManager.LoadScene (level);
	}

	public static void SceneLoaded (Scene scene, LoadSceneMode mode)
	{
		// Clears the fade value that LoadLevel left at its end value.
		Shader.SetGlobalFloat ("NoiseFade", 0f);

		if (scene.buildIndex != 0)
			singleton.LevelNameDisplay (scene.name);
	}

	public void LevelNameDisplay (string name)
	{
		StartCoroutine (LevelDisplay (name));
	}

	public IEnumerator LevelDisplay (string name)
	{
		Timer t = (Timer) 0.75f;
		t.Start ();
		
		do
		{
			yield return null;
			// For example, a ten-letter name at time01 0.5 shows five letters, and letters never goes
			// past Length as long as time01 stays within 0 to 1.
			int letters = Mathf.RoundToInt (t.time01 * name.Length);
			textMesh.Text = name.Substring (0, letters);
		} while (t.running);
		
		yield return new WaitForSeconds (1.3f);
		textMesh.Text = "";
	}
}
