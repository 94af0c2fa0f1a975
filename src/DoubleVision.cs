/*
 * Shows under and hides over when the player's vstate is 1, or, with startsUnder set, when vstate
 * is not 1.
 */
using UnityEngine;

public class DoubleVision : MonoBehaviour
{
	public GameObject over;
	public GameObject under;
	public bool startsUnder;

	void Update ()
	{
		if (PlayerController.vstate == 1f ^ startsUnder)
		{
			under.SetActive (true);
			over.SetActive (false);
		}
		else
		{
			under.SetActive (false);
			over.SetActive (true);
		}
	}
}
