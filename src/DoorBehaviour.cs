/*
 * Unlocks once every KeyBehaviour found at Start is inactive, hiding the locked door objects and
 * showing the unlocked ones. After that, a player within about 0.77 units (squared distance under
 * 0.6) opens it, freezes the player, loads the next level and swings the hinge.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Willow.Library;

public class DoorBehaviour : MonoBehaviour
{
	KeyBehaviour [] keys;
	public GameObject [] lockedDoors;
	public GameObject [] unlockedDoors;

	public PlaySFX unlock;
	public PlaySFX open;

	public HingeBehaviour hinge;

	bool unlocked;

	void Start ()
	{
		keys = FindObjectsOfType <KeyBehaviour> ();
	}

	void Update ()
	{
		if (!unlocked)
		{
			foreach (KeyBehaviour k in keys)
			{
				// Any active key keeps the door locked and also skips the opening check below.
				if (k.gameObject.activeSelf)
				{
					return;
				}
			}

			unlocked = true;

			unlock.Play ();

			foreach (GameObject g in lockedDoors)
			{
				g.SetActive (false);
			}

			foreach (GameObject g in unlockedDoors)
			{
				g.SetActive (true);
			}
		}

		if (Vector3.SqrMagnitude (PlayerController.transform.position - transform.position) < 0.6f)
		{
			open.Play ();
			enabled = false;
			PlayerController.dead = true;
			LevelManager.LoadNextLevel ();
			hinge.enabled = true;
		}
	}
}
