/*
 * Plays the game through Program.Play as a player would and checks positions, scenes, sounds and
 * shader globals after set numbers of frames. The constructor calls Program.Start before every
 * test, so each test begins in a freshly loaded menu. The assembly attribute below runs tests one
 * at a time, because the game and the engine keep their state in statics. At 50 frames a second
 * and a walk speed of 2 units a second, each frame moves the player 0.04 units.
 */
using System.Linq;
using UnityEngine;
using Willow.Library;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this constructor gives every test a fresh play.
	/// </summary>
	public GameTests () => Program.Start ();

	static string Play (string line) => Program.Play (line);
	/// <summary>
	/// The prefix covers both clips of a sound, for example "foot0 1" and "foot0 2".
	/// </summary>
	static int Played (string sound) => AudioSource.played.Count (clip => clip.StartsWith (sound));
	static Vector3 Feet => PlayerController.transform.position;

	/// From the menu into level 1, a few frames after its load.
	static void Enter ()
	{
		Play ("1 start");
		Play ("155");
	}

	[Fact]
	public void StartButtonFadesTheMenuOutAndLoadsLevel1 ()
	{
		Play ("1 start");
		// 75 frames after the press, the fade is half done. By 155 frames the level has loaded,
		// which is why Enter uses that count.
		Play ("74");
		Assert.Equal (0.5, Shader.globals ["NoiseFade"], 0.02);
		Play ("80");
		Assert.Equal ("Level 1", Program.scene);
		Assert.True (LevelManager.singleton && MusicManager.singleton && LevelManager.singleton.textMesh);
		Assert.Empty (Object.FindObjectsOfType <LoadLevelQuick> ());
	}

	[Fact]
	public void LevelNameIsTypedThenCleared ()
	{
		Enter ();
		Assert.Equal (0, Shader.globals ["NoiseFade"]);
		Play ("20");
		// Part way through typing, the text sorts between "L" and "Level", as a prefix such as
		// "Lev" does.
		Assert.InRange (LevelManager.singleton.textMesh.Text, "L", "Level");
		Play ("20");
		Assert.Equal ("Level 1", LevelManager.singleton.textMesh.Text);
		Play ("60");
		Assert.Equal ("", LevelManager.singleton.textMesh.Text);
	}

	[Fact]
	public void MenuReloadedShowsNoName ()
	{
		Play ("1");
		LevelManager.ReloadLevel ();
		Play ("200");
		Assert.Equal ("Menu", Program.scene);
		Assert.Null (LevelManager.singleton.textMesh.Text);
	}

	[Fact]
	public void PlayerWalksTurnsAndKeepsOffWalls ()
	{
		Enter ();
		// Mouse0 is the name the Input stub uses for a left click.
		Play ("1 Mouse0");
		Assert.Equal (CursorLockMode.Locked, Cursor.lockState);
		Assert.False (Cursor.visible);
		Play ("50 Vertical=1");
		// 50 frames at Vertical=1 move the player 2 units, which is one second of walking.
		Assert.Equal (2, Feet.z, 0.01);
		Assert.Equal (2, Played ("foot0"));
		// The turn points the walk along -x, and the player stops at -1.8, short of the wall's
		// face at -1.9.
		Play ("1 Mouse_X=-90");
		Play ("60 Vertical=1");
		Assert.Equal (-1.8, Feet.x, 0.01);
	}

	[Fact]
	public void PitchIsHeldWithin89Degrees ()
	{
		Enter ();
		Play ("1 Mouse_Y=200");
		// Asin of the camera's forward y is its pitch, so a 200 upward move ends at 89 degrees.
		Assert.Equal (89, System.Math.Asin (PlayerController.Camera.forward.y) * 180 / System.Math.PI, 0.1);
	}

	[Fact]
	public void JumpLandsAndACeilingStopsTheRise ()
	{
		Enter ();
		Play ("5 Jump");
		Play ("1 LeftShift");
		Play ("24");
		Assert.Equal (0.88, Feet.y, 0.01);
		Play ("40");
		Assert.Equal (0, Feet.y);
		Assert.Equal (1, Played ("land"));
		Assert.Equal (0, PlayerController.tstate);
		// 75 frames backwards is 3 units, to z=-3 under the slab whose bottom is at 1.1, so the
		// next jump rises only to between 0.1 and 0.25.
		Play ("75 Vertical=-1");
		Play ("20 Jump");
		Assert.InRange (Feet.y, 0.1, 0.25);
	}

	[Theory]
	[InlineData (128, 1)]
	[InlineData (140, 0)]
	public void JumpWorksUpTo02SecondsAfterWalkingOffAnEdge (int frames, int jumps)
	{
		Enter ();
		// The floor ends at z=-5, which is 125 frames back, so 128 frames lands within the 0.2
		// second grace and 140 lands past it.
		Play (frames + " Vertical=-1");
		Play ("1 Jump");
		Assert.Equal (jumps, Played ("jump"));
	}

	[Fact]
	public void LeftShiftFlipsToTheUndersideAndBack ()
	{
		Enter ();
		Play ("1 LeftShift");
		Play ("45");
		Assert.Equal (0.065, PlayerController.Camera.localPosition.y, 0.01);
		Assert.Equal (0.156, PlayerController.Camera.up.y, 0.01);
		Assert.Equal (0, PlayerController.vstate);
		Play ("10");
		Assert.Equal (1, PlayerController.vstate);
		Assert.Equal (1, Shader.globals ["LightSwitch"]);
		Play ("50");
		Assert.Equal (1, PlayerController.state);
		Assert.Equal (-1, PlayerController.transform.up.y, 0.001);
		// -0.2 is the floor's underside, where the flipped player stands.
		Assert.Equal (-0.2, Feet.y, 0.001);
		Play ("25 Vertical=1");
		Assert.Equal (1, Played ("foot1"));
		Play ("1 LeftShift");
		Play ("110");
		Assert.Equal (0, PlayerController.state);
		Assert.Equal (0, Feet.y, 0.001);
	}

	[Fact]
	public void DoubleVisionShowsTheWorldInPlay ()
	{
		Enter ();
		DoubleVision vision = Object.FindObjectsOfType <DoubleVision> () [0];
		Assert.True (vision.over.activeSelf && !vision.under.activeSelf);
		Play ("1 LeftShift");
		Play ("60");
		Assert.True (vision.under.activeSelf && !vision.over.activeSelf);
		// startsUnder reverses which object shows, so with the player under, over shows again.
		vision.startsUnder = true;
		Play ("1");
		Assert.True (vision.over.activeSelf && !vision.under.activeSelf);
	}

	[Fact]
	public void KeyNearTheCameraIsCollected ()
	{
		Enter ();
		Play ("35 Vertical=1");
		Assert.Single (Object.FindObjectsOfType <KeyBehaviour> ());
		// 38 frames in all take the camera to z=1.52, near enough to the key at z=2 to collect it.
		Play ("3 Vertical=1");
		Assert.Empty (Object.FindObjectsOfType <KeyBehaviour> ());
		Assert.Equal (1, Played ("key"));
	}

	[Fact]
	public void DoorOpensOnlyWithEveryKeyThenLoadsTheNextLevel ()
	{
		Enter ();
		DoorBehaviour door = Object.FindObjectsOfType <DoorBehaviour> () [0];
		// The 0.6 sidestep passes the key at z=2 without taking it on the way to the door at z=4.
		// Walking back along x=0 collects the key and unlocks the door.
		Play ("15 Horizontal=1");
		Play ("100 Vertical=1");
		Play ("15 Horizontal=-1");
		Assert.True (door.lockedDoors [0].activeSelf && !door.unlockedDoors [0].activeSelf);
		Assert.False (PlayerController.dead);
		Play ("50 Vertical=-1");
		Assert.True (door.unlockedDoors [0].activeSelf && !door.lockedDoors [0].activeSelf);
		Play ("30 Vertical=1");
		Assert.False (PlayerController.dead);
		Play ("2 Vertical=1");
		Assert.True (PlayerController.dead);
		Play ("60 Vertical=1");
		Assert.Equal (3.24, Feet.z, 0.01);
		// Comparing quaternions here relies on the record's exact field equality.
		Assert.Equal (Quaternion.Euler (0, 125, 0), door.hinge.transform.localRotation);
		Assert.Equal ("Level 1", Program.scene);
		Play ("120");
		Assert.Equal ("Level 2", Program.scene);
		Assert.Equal (1, Played ("unlock"));
		Assert.Equal (1, Played ("open"));
		Assert.Contains ("themes=0/0/1/0", Play ("30"));
	}

	[Fact]
	public void SpikesKillAndTheLevelReloads ()
	{
		Enter ();
		Play ("45 Horizontal=1");
		Assert.True (PlayerController.dead);
		Assert.Equal (1, Played ("death"));
		// 45 frames right reach x=1.8, on the spike pad that starts at 1.75. Once the player is
		// dead, input no longer moves it.
		float x = Feet.x;
		Play ("10 Horizontal=1");
		Assert.Equal (x, Feet.x);
		Play ("150");
		// After the reload the player is back at the origin.
		Assert.Equal (new Vector3 (0, 0, 0), Feet);
		Assert.False (PlayerController.dead);
		Assert.Equal ("Level 1", Program.scene);
	}

	[Fact]
	public void RestartReloadsTheLevelInPlay ()
	{
		Enter ();
		Play ("20 Vertical=1");
		Play ("1 Restart");
		Play ("155");
		Assert.Equal ("Level 1", Program.scene);
		Assert.Equal (0, Feet.z);
	}

	[Fact]
	public void MoodCrossfadesTheThemesAndAFlipSwapsThem ()
	{
		Enter ();
		Assert.InRange (MusicManager.singleton.themeB.volume, 0.5, 0.95);
		Assert.Contains ("themes=1/0/0/0", Play ("30"));
		Play ("1 LeftShift");
		Play ("46");
		Assert.Equal (0, Played ("shift"));
		Play ("2");
		// The shift sound plays between 47 and 49 frames after the press.
		Assert.Equal (1, Played ("shift"));
		Assert.Contains ("/0/0 cursor", Play ("5"));
		Assert.Contains ("themes=0/1/0/0", Play ("20"));
	}

	[Fact]
	public void SoundPlaysARandomClipAtAPitchWithinItsVariance ()
	{
		Play ("1");
		PlaySFX key = MusicManager.singleton.key;
		float [] pitches = new float [100];
		for (int i = 0; i < pitches.Length; i++)
		{
			key.Play ();
			pitches [i] = key.GetComponent <AudioSource> ().pitch;
		}
		// The test relies on 100 random draws getting near both ends of the 0.9 to 1.1 pitch range
		// and picking each of the two clips.
		Assert.InRange (pitches.Min (), 0.9, 0.95);
		Assert.InRange (pitches.Max (), 1.05, 1.1);
		Assert.Equal (new [] { "key 1", "key 2" }, AudioSource.played.Distinct ().Order ());
	}

	[Fact]
	public void BlackBoxCoversTheScreenAtDepth1000 ()
	{
		Play ("1");
		// The box's right and bottom edges fall exactly on the screen's size, and it reaches 100
		// past the left and top.
		Assert.Equal ((new Rect (-100, -100, Screen.width + 100, Screen.height + 100), Color.black, 1000), GUI.box);
	}

	[Fact]
	public void TimerNeverStartedCountsAsDone ()
	{
		// A timer that was never started keeps start at negative infinity, so elapsed time is
		// infinite: running is false and time01 clamps to 1.
		Timer timer = (Timer) 1f;
		Assert.False (timer.running);
		Assert.Equal (1, timer.time01);
	}
}
