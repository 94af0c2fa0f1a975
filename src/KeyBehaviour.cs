/*
 * Hides the key and plays the key sound once the player camera comes within about 0.55 units.
 */
using UnityEngine;

public class KeyBehaviour : MonoBehaviour
{
	void Update ()
	{
		if (Vector3.SqrMagnitude (PlayerController.Camera.position - transform.position) < 0.3f)
		{
			gameObject.SetActive (false);
			MusicManager.PlayKey ();
		}
	}
}
