/*
 * Plays one randomly chosen clip as a one-shot, with pitch picked between 1 minus and 1 plus
 * pitchvariance.
 */
using UnityEngine;
using Willow.Library;

[RequireComponent (typeof (AudioSource))]
public class PlaySFX : MonoBehaviour
{
	public AudioClip[] clips;
	AudioSource source;
	
	[Min (0f)]
	public float pitchvariance;

	void Start ()
	{
		source = GetComponent <AudioSource> ();
	}

	public void Play ()
	{
		AudioClip c = clips [Random.Range (0, clips.Length)];
		// For example, a variance of 0.1 gives a pitch from 0.9 to 1.1.
		source.pitch = Random.Range (1f - pitchvariance, 1f + pitchvariance);
		if (source)
			source.PlayOneShot (c);
	}
}
