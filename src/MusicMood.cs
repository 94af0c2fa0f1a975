/*
 * Sets the music weights for this scene's mood when it starts, then fades the music to them.
 */
using UnityEngine;

public class MusicMood : MonoBehaviour
{
	public enum Mood
	{
		standard,
		upbeat
	}

	public Mood mood;

	void Start ()
	{
		switch (mood)
		{
			case Mood.standard:
				MusicManager.stand = 1f;
				MusicManager.up = 0f;
				break;
			case Mood.upbeat:
				MusicManager.stand = 0f;
				MusicManager.up = 1f;
				break;
		}

		MusicManager.Transition ();
	}
}
