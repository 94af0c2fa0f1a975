/*
 * Swings the object about its local up axis from 0 to 125 degrees as a one-second timer runs from
 * Start.
 */
using UnityEngine;
using Willow.Library;

public class HingeBehaviour : MonoBehaviour
{
	Timer timer = (Timer) 1f;

	public AnimationCurve curve;

	void Start ()
	{
		timer.Start ();
	}

	void Update ()
	{
		transform.localRotation = Quaternion.Euler (Vector3.up * 125 * timer.time01);
	}
}
