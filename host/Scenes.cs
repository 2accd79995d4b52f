// Stands in for the Unity scenes: builds in code the objects each scene holds, with their names,
// components, inspector values and prefabs. Art and sound are blank placeholders.
using System;
using UnityEngine;

public static class Scenes
{
	static GameObject s_Prefabs;

	// Name, target notes, red, green, blue and white chances, specials, special frequency, velocity, drop interval
	static readonly (string, int, int, int, int, int, int[], int, float, float)[] s_Levels =
	{
		("First Steps", 10, 45, 45, 0, 10, new int[0], 0, -0.8f, 1),
		("Three Colours", 15, 30, 30, 30, 10, new int[0], 0, -0.9f, 0.9f),
		("Bombs Away", 20, 30, 30, 30, 10, new[] { 5 }, 8, -1, 0.9f),
		("Teleport", 25, 30, 30, 30, 10, new[] { 6 }, 8, -1, 0.8f),
		("Clean Sweep", 30, 30, 30, 30, 10, new[] { 7 }, 10, -1.1f, 0.8f),
		("Shuffle", 35, 30, 30, 30, 10, new[] { 8 }, 8, -1.1f, 0.7f),
		("Makers", 40, 30, 30, 30, 5, new[] { 10, 11, 12 }, 6, -1.2f, 0.7f),
		("No White", 45, 33, 33, 34, 0, new[] { 5, 6 }, 6, -1.3f, 0.6f),
		("Finale", 50, 30, 30, 30, 5, new[] { 5, 6, 7, 8, 10, 11, 12 }, 5, -1.5f, 0.6f),
	};

	/// <summary>
	/// The keys are the names that Application.LoadLevel takes. The engine runs the builder at the
	/// end of a frame, after the old scene's root objects are destroyed.
	/// </summary>
	public static void Register()
	{
		Application.s_Scenes["scene-menu"] = () => Menu(true);
		Application.s_Scenes["scene-endgame"] = () => Menu(false);
		Application.s_Scenes["scene-game"] = Game;
	}

	/// <summary>
	/// The child takes its parent's position because localPosition is zeroed after parenting.
	/// Components added while a scene loads are not woken, so fields set after Make are in place
	/// before Awake runs.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject gob = new GameObject(name);
		gob.transform.parent = parent;
		gob.transform.localPosition = Vector3.zero;
		foreach (Type type in components)
			gob.AddComponent(type);
		return gob;
	}

	/// <summary>
	/// The object must already carry a UIButton or a subclass of it. A press looks the method up by
	/// name, whether it is public or not.
	/// </summary>
	static void Button(GameObject gob, MonoBehaviour script, string method)
	{
		gob.GetComponent<UIButton>().scriptWithMethodToInvoke = script;
		gob.GetComponent<UIButton>().methodToInvoke = method;
	}

	// Every scene starts with its overlay and an inactive root for its prefabs.
	static void Common()
	{
		Make("Fade", null, typeof(C_Fade), typeof(Renderer));
		s_Prefabs = Make("Prefabs", null);
		// Only the root is switched off. Prefabs made under it later keep their own active flag,
		// so their clones come out active, while the templates themselves never get Awake, Start
		// or Update and Find skips them.
		s_Prefabs.SetActiveRecursively(false);
	}

	static void Flock(string name, Type control, Type boid, Type watcher)
	{
		// The collider is a 10 unit cube, so the boids are scattered within 5 units of the flock's
		// position on each axis.
		GameObject flock = Make(name, null, control, typeof(Collider));
		flock.GetComponent<Collider>().size = new Vector3(10, 10, 10);
		// The control type comes in as a parameter, so prefab and target are bound by name at run
		// time.
		dynamic controller = flock.GetComponent(control);
		// The boid template sits under the inactive prefab root and has a Rigidbody, which the
		// engine moves by its velocity each frame.
		controller.prefab = (dynamic)Make(boid.Name, s_Prefabs.transform, boid, typeof(Rigidbody)).GetComponent(boid);
		controller.target = Make("Target", flock.transform, typeof(MoveInCircle)).transform;
		((dynamic)Make(watcher.Name, null, watcher).GetComponent(watcher)).boidController = controller;
		// Behind the play field, so the player's ray meets the atoms first
		flock.transform.position = new Vector3(7.5f, 5.5f, 50);
	}

	/// <summary>scene-menu holds Persist, which lives on; scene-endgame is the same menu without it.</summary>
	static void Menu(bool withPersist)
	{
		Common();
		// In scene-endgame no new Persist is made, so the option buttons below call the C_Persist
		// instance from an earlier load.
		C_Persist persist = C_Persist.m_Instance;
		if (withPersist)
		{
			persist = Make("Persist", null, typeof(C_Persist), typeof(C_SaveLoad)).GetComponent<C_Persist>();
			// One descriptor is made per table row, as children Level0 to Level8 of Persist, each
			// filled from its tuple in field order.
			persist.m_LevelDescs = new GameObject[s_Levels.Length];
			for (int i = 0; i < s_Levels.Length; i++)
			{
				persist.m_LevelDescs[i] = Make("Level" + i, persist.transform, typeof(C_LevelDesc));
				C_LevelDesc level = persist.m_LevelDescs[i].GetComponent<C_LevelDesc>();
				(level.m_LevelName, level.m_TargetScore, level.m_RedChance, level.m_GreenChance, level.m_BlueChance, level.m_WhiteChance,
					level.m_Specials, level.m_SpecialFrequency, level.m_Velocity, level.m_DropInterval) = s_Levels[i];
			}
		}
		Transform play = Make("Play", Make("PanelManager", null, typeof(UIPanelManager)).transform).transform;
		// Nine buttons are made, one per level of the table as it stands; button i carries level
		// index i.
		for (int i = 0; i < 9; i++)
		{
			GameObject button = Make("Button-Play" + i, play, typeof(UIButton), typeof(C_PlayButton));
			button.GetComponent<C_PlayButton>().m_Level = i;
			Button(button, button.GetComponent<C_PlayButton>(), "Play");
			// This child of the level button is reachable by a path such as Button-Play0/freeplay
			// and calls FreePlay on the same C_PlayButton.
			GameObject freeplay = Make("freeplay", button.transform, typeof(UIButton), typeof(Renderer));
			Button(freeplay, button.GetComponent<C_PlayButton>(), "FreePlay");
			Make("text", freeplay.transform, typeof(SpriteText), typeof(Renderer)).GetComponent<SpriteText>().Text = "Free play";
			foreach (string text in new[] { "text", "locked", "name" })
				Make(text, button.transform, typeof(SpriteText));
		}
		C_Options options = Make("Options", null, typeof(C_Options)).GetComponent<C_Options>();
		options.m_pMyToggle = Make("MouseToggle", options.transform, typeof(UIStateToggleBtn)).GetComponent<UIStateToggleBtn>();
		Button(options.m_pMyToggle.gameObject, options, "ToggleMouseOption");
		// These are root objects named after the method they call, so a click with that bare name
		// presses them.
		foreach (string method in new[] { "ResetScores", "ToggleDemo", "UnlockAll", "UnlockHalf" })
			Button(Make(method, null, typeof(UIButton)), persist, method);
		Flock("BoidControl", typeof(BoidControl), typeof(Boid), typeof(BoidWatch));
	}

	static void Game()
	{
		Common();
		// With orthographic size 6 on a 640 by 480 screen, the view spans y from -0.5 to 11.5 and
		// x from -0.5 to 15.5.
		GameObject camera = Make("P_Camera", null, typeof(Camera));
		camera.transform.position = new Vector3(7.5f, 5.5f, -10);
		camera.GetComponent<Camera>().orthographicSize = 6;

		// This is the atom template, tagged Atom. Clones copy the tag, and each clone's renderer
		// gets its own copy of the material.
		GameObject atom = Make("P_Atom", s_Prefabs.transform, typeof(C_Atom), typeof(MeshFilter), typeof(Renderer), typeof(Collider));
		atom.tag = "Atom";
		atom.GetComponent<C_Atom>().m_Materials = new Material[13];
		for (int i = 0; i < 13; i++)
			atom.GetComponent<C_Atom>().m_Materials[i] = new Material();
		atom.GetComponent<C_Atom>().m_MeshType = new[] { new Mesh(), new Mesh(), new Mesh() };
		Make("P_Halo", atom.transform, typeof(C_SpriteTexture), typeof(Renderer));
		Make("P_Target", atom.transform, typeof(C_SpriteTexture), typeof(Renderer));
		Make("AtomManager", null, typeof(C_AtomManager)).GetComponent<C_AtomManager>().m_pAtomPrefab = atom;
		Make("Player", null, typeof(C_Player)).GetComponent<C_Player>().m_ChainPrefab = Make("P_Chain", s_Prefabs.transform, typeof(C_Chain), typeof(LineRenderer));

		C_ParticleManager particles = Make("ParticleManager", null, typeof(C_ParticleManager)).GetComponent<C_ParticleManager>();
		// There is one template per particle type, named by its index 0 to 21 and with m_Type
		// equal to that index.
		particles.P_ParticlePrefabs = new GameObject[22];
		for (int i = 0; i < 22; i++)
		{
			particles.P_ParticlePrefabs[i] = Make("P_Particle" + i, s_Prefabs.transform, typeof(C_Particle), typeof(Renderer));
			particles.P_ParticlePrefabs[i].GetComponent<C_Particle>().m_Type = i;
			// Score particles drift for a second and then home in on the score bar
			particles.P_ParticlePrefabs[i].GetComponent<C_Particle>().m_Life = i == 0 || i == 9 ? 5 : 1;
		}

		// The clips are assigned after AddComponent, yet C_AudioManager.Awake reads them; this
		// works only because Awake is deferred until the whole scene is built.
		C_AudioManager audio = Make("AudioManager", null, typeof(C_AudioManager)).GetComponent<C_AudioManager>();
		audio.m_NoteClip = audio.m_MetronomeClip = new AudioClip();
		audio.m_CoreClips = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		Make("GridManager", null, typeof(C_GridManager));
		Make("LevelManager", null, typeof(C_LevelManager));
		Make("P_ScoreBar", null).transform.position = new Vector3(7.5f, 12.5f, 0);
		Make("P_NoteGainBar", null).transform.position = new Vector3(0, 12.5f, 0);
		Make("P_NotePlacer", null).transform.position = new Vector3(-1, 4, 1);
		Make("ScoreText", null, typeof(C_ScorePanel2), typeof(SpriteText));
		Make("ComplexityText", null, typeof(C_ComplexityText), typeof(SpriteText));
		Make("TextEmoteManager", null, typeof(C_TextEmoteManager)).GetComponent<C_TextEmoteManager>().m_EmotePrefab = Make("P_Emote", s_Prefabs.transform, typeof(SpriteText));
		Make("CrossHair", null, typeof(C_CrossHair), typeof(Renderer));

		C_PauseMenu pause = Make("PauseMenu", null, typeof(C_PauseMenu)).GetComponent<C_PauseMenu>();
		// The panel is a root object of its own, so its buttons are reached by paths such as
		// PausePanel/Resume.
		GameObject panel = Make("PausePanel", null);
		foreach (string method in new[] { "Resume", "Restart", "Quit" })
			Button(Make(method, panel.transform, typeof(UIButton)), pause, method);
		// The flock is built after Common, so its boid template goes under this scene's prefab
		// root.
		Flock("BoidController", typeof(BoidController), typeof(BoidFlocking), typeof(BoidWatcher));
	}
}
