/*
 * Forwards to LevelManager.LoadNextLevel through a public instance method.
 */
using UnityEngine;

public class LoadLevelQuick : MonoBehaviour
{
	public void LoadNextLevel ()
	{
		LevelManager.LoadNextLevel ();
	}
}
