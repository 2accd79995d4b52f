/*
 * Drives the game end to end under xUnit by feeding text commands (click, run, hold, release,
 * mouse, key, show) to Program.Command and then reading scene objects back by their hierarchy
 * path. Before each test the constructor resets the static engine state and points the save folder
 * at a fresh temporary directory, so tests cannot see each other's saves. StartProgram restarts
 * the game inside a test, which lets a test prove a setting was written to disk. Small helpers
 * find components by path, read private fields by reflection, count the set cells of the note grid
 * and spawn atoms on the grid.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program as a player would and drives it by the host's commands.</summary>
public class GameTests
{
	/// <summary>
	/// Resets the static state a previous test may have changed. Seed 7 makes atom drops and flock
	/// moves repeat from run to run, and clearing Input.s_Held drops buttons a test left held.
	/// </summary>
	public GameTests()
	{
		UnityEngine.Random.seed = 7;
		Time.timeScale = 1;
		Input.s_Held.Clear();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		StartProgram();
	}

	// The program started anew: only the save folder carries over.
	static void StartProgram()
	{
		// Destroying the instance from the previous start makes the restart build a new one, which
		// then has to take its state from the save folder.
		if (C_Persist.m_Instance)
			UnityEngine.Object.Destroy(C_Persist.m_Instance.gameObject);
		Program.Start();
		// Gives the menu 240 steps of the run command to settle before any test reads it.
		Run("run 240");
	}

	/// <summary>
	/// Each line goes to Program.Command in order, and the returned texts are joined, so a test can
	/// read what a command such as show prints.
	/// </summary>
	static string Run(params string[] lines) { return string.Concat(lines.Select(Program.Command)); }
	static T Get<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static string Text(string path) { return Get<SpriteText>(path).Text; }
	/// <summary>
	/// Level buttons are named Button-Play plus a number from 0, so Enabled(1) is the second level.
	/// </summary>
	static bool Enabled(int level) { return Get<UIButton>("/PanelManager/Play/Button-Play" + level).controlIsEnabled; }
	/// <summary>
	/// GetField with these flags finds only fields declared on the object's own type, not private
	/// fields of its base classes.
	/// </summary>
	static object Private(object owner, string field) { return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner); }
	/// <summary>
	/// Cast&lt;bool&gt; walks every cell of the two-dimensional grid, so this is the number of
	/// notes set anywhere.
	/// </summary>
	static int Notes() { return C_AudioManager.m_Instance.m_Sequence.Cast<bool>().Count(note => note); }

	static void Play(int level)
	{
		// The Player object appearing after 70 steps is taken as the sign that the level has
		// loaded.
		Run("click /PanelManager/Play/Button-Play" + level, "run 70");
		Assert.NotNull(GameObject.Find("/Player"));
	}

	static C_Atom AddAtom(int type, float x, float y, float velocity = 0)
	{
		// Depth z is 1 and the velocity is purely vertical. The new atom is found as the last
		// entry of m_AtomList.
		C_AtomManager.m_Instance.AddAtom(type, new Vector3(x, y, 1), new Vector3(0, velocity, 0));
		return C_AtomManager.m_Instance.m_AtomList.Last().GetComponent<C_Atom>();
	}

	// Column x is at pixel 40x+20, row y at 40y+20.
	static void PointAt(C_Atom atom) { Run("mouse " + (40 * atom.transform.position.x + 20) + " " + (40 * atom.transform.position.y + 20)); }

	[Fact]
	public void MenuShowsTheLevelsOpenAndLocked()
	{
		// show prints the object's fields, and the label is whatever follows "Text = ".
		Assert.Equal("First Steps", Run("show /PanelManager/Play/Button-Play0/text").Split("Text = ")[1].Trim());
		Assert.Equal("0/10 Notes", Text("/PanelManager/Play/Button-Play0/locked"));
		Assert.Equal("Locked - clear previous stage", Text("/PanelManager/Play/Button-Play1/locked"));
		Assert.Equal("Locked", Text("/PanelManager/Play/Button-Play2/locked"));
		Assert.True(Enabled(0));
		Assert.False(Enabled(1));
		Assert.False(Get<UIButton>("/PanelManager/Play/Button-Play0/freeplay").controlIsEnabled);
	}

	[Fact]
	public void UnlockDemoAndResetChangeThePanelAndAreKeptOnDisk()
	{
		Run("click /UnlockHalf", "run 1");
		// Restarting before the checks shows the unlock was saved, not just held in memory.
		StartProgram();
		Assert.True(Enabled(5));
		Assert.False(Enabled(6));
		Assert.True(Get<UIButton>("/PanelManager/Play/Button-Play4/freeplay").controlIsEnabled);
		Assert.Equal("None", Text("/PanelManager/Play/Button-Play4/name"));

		// With demo mode on, even level 3 is locked and level 5 reads "available in demo". The
		// next click turns demo mode off again.
		Run("click /ToggleDemo", "run 1");
		Assert.False(Enabled(3));
		Assert.Equal("available in demo", Text("/PanelManager/Play/Button-Play5/locked"));
		Run("click /ToggleDemo", "click /UnlockAll", "run 1");
		// Range(0, 9) covers levels 0 to 8.
		Assert.True(Enumerable.Range(0, 9).All(Enabled));

		Run("click /ResetScores");
		StartProgram();
		Assert.False(Enabled(1));
		Assert.Equal("0/10 Notes", Text("/PanelManager/Play/Button-Play0/locked"));
	}

	[Fact]
	public void MouseToggleIsSavedAndOneButtonFiresOnRelease()
	{
		Run("click /Options/MouseToggle");
		// The toggle stores mouseoption 1 in the save data at once, and after the restart the
		// toggle must show state 1 again.
		Assert.Equal(1, C_Persist.m_Instance.m_SaveData._SaveData.mouseoption);
		StartProgram();
		Assert.Equal(1, Get<UIStateToggleBtn>("/Options/MouseToggle").StateNum);

		Play(0);
		C_Atom atom = AddAtom(0, 3, 6);
		PointAt(atom);
		// In this mouse mode, holding fire over an atom starts a chain of length 1, and releasing
		// alone must set that chain banging.
		Run("hold Fire1", "run 1");
		C_Chain chain = C_Player.m_Instance.m_C_Chains.Single(c => c.m_CurrChainLength == 1);
		Run("release Fire1", "run 1");
		Assert.True(chain.m_Banging);
	}

	[Fact]
	public void LevelButtonsStartTheChosenLevelAndLockedOnesDoNothing()
	{
		Run("click /PanelManager/Play/Button-Play3", "run 70");
		// Level 3 is still locked here, so the click must leave m_GameState at -1.
		Assert.Equal(-1, C_Persist.m_Instance.m_GameState);

		// Once half the levels are unlocked, the free play button of level 2 starts that level
		// with m_FreePlay set.
		Run("click /UnlockHalf", "click /PanelManager/Play/Button-Play2/freeplay", "run 70");
		Assert.NotNull(GameObject.Find("/Player"));
		Assert.Equal(2, C_Persist.m_Instance.m_LevelChosen);
		Assert.True(C_Persist.m_Instance.m_FreePlay);
	}

	[Fact]
	public void SequencerStepsThroughBarsAndPlaysItsNotes()
	{
		Play(0);
		C_AudioManager audio = C_AudioManager.m_Instance;
		int bar = audio.m_Bar;
		// The grid is indexed by row, then step. After 120 steps the bar must advance by one and
		// only channel 4 must have played, with its m_WhichPoly at 1 while channel 3 stays at 0.
		audio.m_Sequence[4, 9] = true;
		Run("run 120");
		Assert.Equal(bar + 1, audio.m_Bar);
		Assert.Equal(1, audio.m_Channels[4].m_WhichPoly);
		Assert.Equal(0, audio.m_Channels[3].m_WhichPoly);
	}

	[Fact]
	public void ScoreIsCappedShownAndTurnedIntoNotes()
	{
		Play(0);
		C_Player player = C_Player.m_Instance;
		player.AddScore(25);
		// Adding 25 and then 9 must give 19, not 34. Reaching 20 with the next point must produce
		// the first note and empty m_NoteGain.
		player.AddScore(9);
		Assert.Equal(19, player.m_Score);
		Assert.Equal("19", Text("/ScoreText"));
		Assert.Equal(0, Notes());

		player.AddScore(1);
		Assert.Equal(1, Notes());
		Assert.Equal(0, player.m_NoteGain);
		// The gain bar must not be scaled below zero once the gain is emptied.
		Assert.True(GameObject.Find("/P_NoteGainBar").transform.localScale.x >= 0);
	}

	[Fact]
	public void MissedAtomClearsItsColumn()
	{
		Play(0);
		C_AudioManager audio = C_AudioManager.m_Instance;
		audio.m_Sequence[2, 4] = audio.m_Sequence[7, 4] = audio.m_Sequence[2, 5] = true;
		// The column is the step, so an atom falling out of column 4 must clear rows 2 and 7 at
		// step 4, leave step 5 alone and show particle 2.
		AddAtom(0, 4, 0, -1);
		Run("run 40");
		Assert.False(audio.m_Sequence[2, 4] || audio.m_Sequence[7, 4]);
		Assert.True(audio.m_Sequence[2, 5]);
		Assert.NotNull(GameObject.Find("/ParticleManager/P_Particle 2"));
	}

	[Fact]
	public void ComplexityTextCountsNotesAndTheTargetShowsAnEmote()
	{
		Play(0);
		// Nine notes are one short of level 0's target of 10, so scoring shows no emote yet.
		for (int step = 0; step < 9; step++)
			C_AudioManager.m_Instance.m_Sequence[0, step] = true;
		Run("run 1");
		C_Player.m_Instance.AddScore(1);
		Assert.Null(GameObject.Find("/TextEmoteManager/P_Emote"));

		C_AudioManager.m_Instance.m_Sequence[1, 0] = true;
		Run("run 1");
		C_Player.m_Instance.AddScore(1);
		Assert.Equal("10/10 Notes", Text("/ComplexityText"));
		Assert.Equal("TARGET ACHIEVED!", Text("/TextEmoteManager/P_Emote"));
		// The emote must be gone within 130 steps.
		Run("run 130");
		Assert.Null(GameObject.Find("/TextEmoteManager/P_Emote"));
	}

	[Fact]
	public void AtomsDropByTheLevelWithSpecialsAfterBarFour()
	{
		Run("click /UnlockAll");
		Play(7);
		Run("run 400");
		C_Atom[] atoms = C_AtomManager.m_Instance.m_AtomList.Select(a => a.GetComponent<C_Atom>()).ToArray();
		Assert.NotEmpty(atoms);
		// For 400 steps level 7 must drop only types below 3, each falling at 1.3 and on a whole
		// column. Setting m_Bar to 5 must then let types 5 and up appear.
		Assert.All(atoms, a => Assert.True(a.m_Type < 3 && a.m_Vel.y == -1.3f && a.transform.position.x % 1 == 0));

		C_AudioManager.m_Instance.m_Bar = 5;
		Run("run 600");
		Assert.Contains(C_AtomManager.m_Instance.m_AtomList, a => a.GetComponent<C_Atom>().m_Type >= 5);
	}

	[Fact]
	public void ChainLinksOneColourAndPopsOneAtomABeatIntoScore()
	{
		Play(0);
		// The atoms sit in row 6 at columns 3, 5, 7 and 9. The first three must link while green
		// (type 1) stays out, and pointing at green leaves the crosshair invalid.
		C_Atom first = AddAtom(0, 3, 6), white = AddAtom(3, 5, 6), red = AddAtom(0, 7, 6), green = AddAtom(1, 9, 6);
		Run("hold Fire1");
		foreach (C_Atom atom in new[] { first, white, red, green })
		{
			PointAt(atom);
			Run("run 1");
		}
		C_Chain chain = C_Player.m_Instance.m_C_Chains[0];
		Assert.Equal(3, chain.m_CurrChainLength);
		Assert.False(green.m_InChain);
		Assert.False(C_CrossHair.m_Instance.m_IsValid);
		// The chain's line has one point per linked atom.
		Assert.Equal(3, chain.GetComponent<LineRenderer>().positions.Length);

		// Fire2 starts the popping. After 30 steps the first atom is destroyed, so it tests false,
		// while the white one is still there.
		Run("release Fire1", "hold Fire2", "run 1", "release Fire2", "run 30");
		Assert.True(chain.m_Banging);
		Assert.False(first);
		Assert.True(white);
		Run("run 200");
		Assert.Equal(0, chain.m_CurrChainLength);
		// Each score particle adds 20, capped at 10
		Assert.Equal(10 * (1 + 2 + 3), C_Player.m_Instance.m_Score);
		Assert.Equal("60", Text("/ScoreText"));
		Assert.True(C_CrossHair.m_Instance.m_IsValid);
	}

	[Fact]
	public void PoppedSpecialsActByTheirType()
	{
		Play(0);
		// Adds a new atom of the given type at (8, 6) to the first chain by hand, counts it and
		// pops it at once with BangNext instead of waiting for the beat.
		void Pop(int type)
		{
			C_Chain chain = C_Player.m_Instance.m_C_Chains[0];
			chain.AddAtom(AddAtom(type, 8, 6).gameObject);
			chain.m_CurrChainLength++;
			chain.StartBanging();
			chain.BangNext();
		}
		C_Atom near = AddAtom(0, 8, 5, -1), far = AddAtom(1, 1, 3, -1), note = AddAtom(8, 2, 2);
		// Type 5 must push the nearby atom at (8, 5) upward but leave the one at (1, 3) falling.
		// Type 6 must move the far atom to y 12. Type 11 must recolour the near atom to colour 1
		// without changing the type-8 atom. Type 7 must clear every atom within 10 steps.
		Pop(5);
		Assert.True(near.m_Vel.y > 0);
		Assert.Equal(-1, far.m_Vel.y);
		Pop(6);
		Assert.Equal(12, far.transform.position.y);
		Pop(11);
		Assert.Equal(1, near.m_ColorType);
		Assert.Equal(8, note.m_Type);
		Pop(7);
		Run("run 10");
		Assert.Empty(C_AtomManager.m_Instance.m_AtomList);
	}

	[Theory]
	[InlineData(10, false, true)]
	[InlineData(9, false, false)]
	[InlineData(10, true, false)]
	public void LevelEndsAfterItsBarsAndUnlocksTheNextWhenTheTargetIsReached(int notes, bool freePlay, bool unlocked)
	{
		Play(0);
		C_Persist.m_Instance.m_FreePlay = freePlay;
		for (int step = 0; step < notes; step++)
			C_AudioManager.m_Instance.m_Sequence[3, step] = true;
		C_AudioManager.m_Instance.m_Bar = 39;
		Run("run 125");
		Assert.Equal(1, C_LevelManager.m_Instance.m_LevelOver);
		Assert.Empty(C_AtomManager.m_Instance.m_AtomList);
		Run("run 130");
		Assert.Equal(unlocked, Enabled(1));
		Assert.Equal(freePlay ? "0/10 Notes" : notes + "/10 Notes", Text("/PanelManager/Play/Button-Play0/locked"));
		StartProgram();
		Assert.Equal(unlocked, Enabled(1));
	}

	[Fact]
	public void EscapePausesAndThePauseButtonsResumeRestartAndQuit()
	{
		Play(0);
		C_AudioManager audio = C_AudioManager.m_Instance;
		C_Atom atom = AddAtom(0, 3, 6);
		Run("key escape", "run 1");
		int step = audio.m_Step;
		PointAt(atom);
		// While paused, 300 steps with fire held must not move the step, the metronome must be
		// muted and no chain may form.
		Run("hold Fire1", "run 300", "release Fire1");
		Assert.Equal(step, audio.m_Step);
		Assert.Equal(0, audio.m_ASMetronome.volume);
		Assert.False(atom.m_InChain);

		Run("click /PausePanel/Resume", "run 30");
		Assert.Null(GameObject.Find("/PausePanel"));
		Assert.NotEqual(step, audio.m_Step);

		Run("key escape", "run 1", "click /PausePanel/Restart", "run 1");
		// Restart must build a new audio manager, and both Restart and Quit must put timeScale
		// back to 1.
		Assert.NotSame(audio, C_AudioManager.m_Instance);
		Assert.Equal(1, Time.timeScale);

		Run("key escape", "run 1", "click /PausePanel/Quit", "run 1");
		Assert.NotNull(GameObject.Find("/PanelManager/Play"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MenuFlockSteersWithinItsSpeedsAndIsWatched()
	{
		BoidControl control = Get<BoidControl>("/BoidControl");
		Run("run 300");
		float[] speeds = ((System.Collections.Generic.List<Boid>)Private(control, "boids")).Select(b => b.rigidbody.velocity.magnitude).ToArray();
		Assert.Equal(control.flockSize, speeds.Length);
		// The 0.01 margin allows for float error at the speed limits.
		Assert.All(speeds, s => Assert.InRange(s, control.minVelocity - 0.01f, control.maxVelocity + 0.01f));
		// Steering adds to each boid's own velocity, so speeds rise above the minimum.
		Assert.Contains(speeds, s => s > control.minVelocity + 1);

		GameObject probe = new GameObject("probe");
		// A probe turned toward the flock centre (a private field) offset by the control's
		// position must match /BoidWatch's rotation.
		probe.transform.LookAt((Vector3)Private(control, "flockCenter") + control.transform.position);
		Assert.Equal(probe.transform.eulerAngles, GameObject.Find("/BoidWatch").transform.eulerAngles);
	}

	[Fact]
	public void GameFlockGrowsABoidOnItsNoteAndShrinksBack()
	{
		Play(0);
		BoidController controller = BoidController.m_Instance;
		Run("run 200");
		var boids = (System.Collections.Generic.List<BoidFlocking>)Private(controller, "boids");
		Assert.Equal(controller.flockSize, boids.Count);
		Assert.All(boids, b => Assert.InRange(b.rigidbody.velocity.magnitude, controller.minVelocity - 0.01f, controller.maxVelocity + 0.01f));
		// xUnit compares the target's distance from its parent to one decimal place.
		Assert.Equal(95.49f, controller.target.localPosition.magnitude, 1);

		// A boid faces the way it steers, up to the jitter of length 1
		BoidFlocking steered = boids[0];
		// steer is private, so it is called by reflection with no arguments.
		Vector3 steering = (Vector3)typeof(BoidFlocking).GetMethod("steer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(steered, null);
		GameObject probe = new GameObject("probe");
		probe.transform.position = steered.transform.position;
		probe.transform.LookAt(steered.transform.position + steering);
		Assert.True((probe.transform.eulerAngles - steered.transform.eulerAngles).magnitude < 1);

		// A note on a row grows the boid of that number to 0.5
		BoidFlocking boid = boids.First(b => b.m_ID < 9 && b.m_MinSize < 0.4f);
		// The chosen boid must start at its minimum size. A note in its row at the current step
		// must grow it above 0.45 within 8 steps, and 180 steps after Initialize it must be back
		// at its minimum.
		Assert.Equal(boid.m_MinSize, boid.m_Sizer);
		C_AudioManager.m_Instance.m_Sequence[boid.m_ID, C_AudioManager.m_Instance.m_Step] = true;
		Run("run 8");
		Assert.True(boid.m_Sizer > 0.45f);
		C_AudioManager.m_Instance.m_Sequence.Initialize();
		Run("run 180");
		Assert.Equal(boid.m_MinSize, boid.m_Sizer);
	}
}
