// Does Unity's part: builds the game's scenes from its own components and plays them from typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Tatting;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the Unity player: Start resets and loads the menu, Play advances frames and
/// reports state, and Menu and Level build the scenes that SceneManager loads by index.
/// </summary>
public static class Program
{
	/// <summary>
	/// Name of the last scene loaded, kept by the sceneLoaded handler added in Start and printed by
	/// Play.
	/// </summary>
	public static string scene;

	public static void Main ()
	{
		// Invariant culture makes the numbers Play prints use a dot as the decimal separator on
		// any machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Start already runs one Step, so the menu is built before the first line is read.
		Start ();
		Console.WriteLine ("Type frames to run (50 a second), axes and presses: 1 start");
		for (string line; (line = Console.ReadLine ()) != null;)
			Console.WriteLine (Play (line));
	}

	/// A new play: every static of the game and the engine back to its first value, then scene 0.
	public static void Start ()
	{
		// Types that still have generic parameters are left out, since their static fields cannot
		// be set through reflection.
		foreach (Type type in typeof (LevelManager).Assembly.GetTypes ().Where (t => !t.ContainsGenericParameters))
		{
			// Every mutable static is set to null first (value types get their default), so fields
			// with no initializer also start over; constants and readonly fields keep their
			// values.
			foreach (FieldInfo field in type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue (null, null);
			if (type.TypeInitializer == null)
				continue;
			// Runs the static initializers again, as a domain reload does.
			DynamicMethod initializer = new DynamicMethod ("", null, null, type, true);
			// The runtime runs a static constructor only once by itself, so it is called from
			// emitted IL; the method is attached to the type with visibility checks skipped so
			// that it may call the private constructor.
			ILGenerator il = initializer.GetILGenerator ();
			il.Emit (OpCodes.Call, type.TypeInitializer);
			il.Emit (OpCodes.Ret);
			initializer.Invoke (null, null);
		}
		// Build order: 0 is the menu and 1 and 2 are the levels, and each Action builds that
		// scene's objects when its load is flushed.
		SceneManager.scenes = new (string, Action) [] { ("Menu", Menu), ("Level 1", () => Level (1)), ("Level 2", () => Level (2)) };
		SceneManager.sceneLoaded += (loaded, mode) => scene = loaded.name;
		// LoadScene only marks scene 0 as pending, and the Step after it builds the scene at the
		// end of that frame, so the menu's behaviours first get Start on the next Step.
		SceneManager.LoadScene (0);
		Engine.Step ();
	}

	/// Runs frames with axes held (NAME=VALUE, _ for a space) and presses on the first; start is the menu's button.
	public static string Play (string line)
	{
		// For example, "60 Vertical=1 Jump" runs 60 frames with Vertical held at 1 and Jump
		// pressed on the first frame.
		string [] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || !int.TryParse (words [0], out int frames))
			return "Begin with a number of frames, as in: 60 Vertical=1 Jump";
		// Underscores become spaces, so a two-word axis such as "Mouse X" can be typed as one
		// word.
		foreach (string [] word in words.Skip (1).Select (w => w.Replace ('_', ' ').Split ('=')))
		{
			// A NAME=VALUE word sets an axis, and a value that fails to parse holds it at 0; a
			// word with two or more = signs falls to the last branch and presses the text before
			// the first =.
			if (word.Length == 2)
				Input.axes [word [0]] = float.TryParse (word [1], CultureInfo.InvariantCulture, out float value) ? value : 0;
			else if (word [0] == "start")
				Object.FindObjectsOfType <LoadLevelQuick> ().FirstOrDefault ()?.LoadNextLevel ();
			else
				Input.presses.Add (word [0]);
		}
		// Step clears presses after each frame, so they act only on the first frame, while axes
		// stay held for every frame of the line.
		for (int i = 0; i < frames; i++)
			Engine.Step ();
		// Axes are released after each line, so a line that names none holds nothing.
		Input.axes.Clear ();
		DoorBehaviour door = Object.FindObjectsOfType <DoorBehaviour> ().FirstOrDefault ();
		// In the menu there is no player or door, so the report falls back to a zero position and
		// a hinge facing forward.
		Vector3 body = PlayerController.transform ? PlayerController.transform.position : default, hinge = door ? door.hinge.transform.forward : Vector3.forward;
		MusicManager music = MusicManager.singleton;
		// Atan2(x, z) is the hinge's yaw in degrees from +z; a forward of (1, 0, 0) gives 90.
		// locked reads false when there is no door.
		return $"t={Time.time:0.00} {scene} player=({body.x:0.00}, {body.y:0.00}, {body.z:0.00}) grounded={PlayerController.grounded} dead={PlayerController.dead}"
			+ $" world={PlayerController.state}/{PlayerController.vstate} keys={Object.FindObjectsOfType <KeyBehaviour> ().Length} locked={door && door.lockedDoors [0].activeSelf}"
			+ $" hinge={MathF.Atan2 (hinge.x, hinge.z) * 180 / MathF.PI:0} NoiseFade={Shader.globals.GetValueOrDefault ("NoiseFade"):0.00} LightSwitch={Shader.globals.GetValueOrDefault ("LightSwitch")}"
			+ $" text='{LevelManager.singleton.textMesh.Text}' themes={music.themeA.volume}/{music.themeB.volume}/{music.upthemeA.volume}/{music.upthemeB.volume} cursor={Cursor.lockState}";
	}

	static Transform Make (string name, Transform parent = null, Vector3 position = default)
	{
		Transform made = new GameObject (name).transform;
		// The parent is set before localPosition, so the position given counts from the parent.
		made.parent = parent;
		made.localPosition = position;
		return made;
	}

	static T Add <T> (string name, Transform parent = null, Vector3 position = default) where T : Component => Make (name, parent, position).gameObject.AddComponent <T> ();

	static PlaySFX Sound (string name, Component parent)
	{
		PlaySFX sound = Add <PlaySFX> (name, parent.transform);
		// Both clips carry the sound's name as a prefix, such as "key 1" and "key 2", and tests
		// count played sounds by that prefix.
		sound.clips = new [] { new AudioClip { name = name + " 1" }, new AudioClip { name = name + " 2" } };
		sound.pitchvariance = 0.1f;
		return sound;
	}

	static void Box (int layer, Vector3 centre, Vector3 size)
	{
		BoxCollider box = Add <BoxCollider> ("Box", null, centre);
		box.gameObject.layer = layer;
		// localScale is the box's full size, so it spans the centre plus or minus half the size on
		// each axis.
		box.transform.localScale = size;
	}

	public static void Menu ()
	{
		// The menu's single Managers object carries both LevelManager and MusicManager, with the
		// text and the four theme sources as its children.
		LevelManager level = Add <LevelManager> ("Managers");
		level.textMesh = Add <MeshText> ("Level name", level.transform);
		MusicManager music = level.gameObject.AddComponent <MusicManager> ();
		music.themeA = Add <AudioSource> ("themeA", level.transform);
		music.themeB = Add <AudioSource> ("themeB", level.transform);
		music.upthemeA = Add <AudioSource> ("upthemeA", level.transform);
		music.upthemeB = Add <AudioSource> ("upthemeB", level.transform);
		music.key = Sound ("key", level);
		music.shift = Sound ("shift", level);
		Add <LoadLevelQuick> ("Start button");
		Add <BlackBackground> ("Background");
	}

	/// Ground is layer 8, spikes layer 9. Level 2 adds a key under the floor, reached in the other world.
	public static void Level (int number)
	{
		// The floor is 10 by 10 with its top at y=0 and its underside at -0.2. The wall's face is
		// at x=-1.9, up to y=2. The slab is 1.1 to 1.3 high over z from -4 to -2, and the spike
		// pad covers x 1.75 to 2.25, up to 0.2.
		Box (8, new Vector3 (0, -0.1f, 0), new Vector3 (10, 0.2f, 10));
		Box (8, new Vector3 (-2, 1, 0), new Vector3 (0.2f, 2, 10));
		Box (8, new Vector3 (0, 1.2f, -3), new Vector3 (2, 0.2f, 2));
		Box (9, new Vector3 (2, 0.1f, 0), new Vector3 (0.5f, 0.2f, 0.5f));

		PlayerController player = Add <PlayerController> ("Player");
		// The camera sits 0.65 above the player's feet.
		player.camera = Make ("Camera", player.gameObject.transform, Vector3.up * 0.65f);
		// The masks are layer bit flags: 1<<8 selects only the ground boxes and 1<<9 only the
		// spikes.
		player.groundMask = 1 << 8;
		player.spikeMask = 1 << 9;
		player.deathNoise = Sound ("death", player);
		player.foot0SFX = Sound ("foot0", player);
		player.foot1SFX = Sound ("foot1", player);
		player.jumps = Sound ("jump", player);
		player.land = Sound ("land", player);

		DoorBehaviour door = Add <DoorBehaviour> ("Door", null, new Vector3 (0, 0, 4));
		door.hinge = Add <HingeBehaviour> ("Hinge", door.transform);
		door.hinge.enabled = false;
		door.lockedDoors = new [] { new GameObject ("Locked") };
		door.unlockedDoors = new [] { new GameObject ("Unlocked") };
		// At first only the locked door is active.
		door.unlockedDoors [0].SetActive (false);
		door.unlock = Sound ("unlock", door);
		door.open = Sound ("open", door);

		DoubleVision vision = Add <DoubleVision> ("Double vision");
		vision.over = new GameObject ("Over");
		vision.under = new GameObject ("Under");
		// Mood is the level number less one, so level 1 gets the enum's first value.
		Add <MusicMood> ("Mood").mood = (MusicMood.Mood) (number - 1);

		Add <KeyBehaviour> ("Key", null, new Vector3 (0, 0.65f, 2));
		// The second key lies below the floor, whose underside is at -0.2.
		if (number == 2)
			Add <KeyBehaviour> ("Key below", null, new Vector3 (0, -0.85f, -1));
	}
}
