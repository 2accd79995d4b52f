using UnityEngine;

/// <summary>
/// The step sequencer: 9 rows of notes over the 16 steps of a bar, played in sixteenth notes at
/// m_TargetTempo. Each beat ticks the metronome and fires the chains.
/// </summary>
public class C_AudioManager : MonoBehaviour {

	public static C_AudioManager m_Instance { get; private set; }

	public bool[,] m_Sequence = new bool[9,16];		// Rows, steps
	public float m_NormalTempo = 120;				// Beats per minute
	public float m_TargetTempo = 120;
	public int m_WhichTempoChange;
	public bool m_Frozen;

	public int m_Bar;
	public int m_Step;
	public float m_StepTimer;

	public AudioClip m_NoteClip;
	public AudioClip m_MetronomeClip;
	public AudioClip[] m_CoreClips = new AudioClip[3];		// 0 hit, 1 atom joins a chain, 2 note added
	public float[] m_RowPitch = {1, 1.125f, 1.25f, 1.5f, 1.667f, 2, 2.25f, 2.5f, 3};

	public AudioSource m_ASMetronome;
	public C_AudioChannel[] m_Channels;
	public C_AudioChannel[] m_CoreChannels;
	public bool[] m_CoreOnBeat = new bool[3];

	void Awake () {
		m_Instance = this;

		m_ASMetronome = gameObject.AddComponent<AudioSource>();
		m_ASMetronome.clip = m_MetronomeClip;
		m_ASMetronome.volume = 0.2f;

		m_Channels = new C_AudioChannel[9];
		for(int row=0; row<9; row++)
		{
			m_Channels[row] = AddChannel("Row"+row, m_NoteClip, 0);
			m_Channels[row].SetPitch(m_RowPitch[row]);
		}
		m_CoreChannels = new C_AudioChannel[3];
		for(int i=0; i<3; i++)
		{
			// A pan of 100 makes the hit the global sound with reverb
			m_CoreChannels[i] = AddChannel("Core"+i, m_CoreClips[i], i==0 ? 100 : 0);
		}
	}

	C_AudioChannel AddChannel(string name, AudioClip clip, float pan)
	{
		GameObject gob = new GameObject(name);
		gob.transform.parent = transform;
		C_AudioChannel channel = gob.AddComponent<C_AudioChannel>();
		channel.Init(clip, pan);
		return channel;
	}

	void Update () {
		m_StepTimer += Time.deltaTime;
		float steplength = 15.0f / m_TargetTempo;		// A sixteenth note
		while(m_StepTimer >= steplength)
		{
			m_StepTimer -= steplength;
			NextStep();
		}
	}

	void NextStep()
	{
		for(int row=0; row<9; row++)
		{
			if(m_Sequence[row, m_Step])
			{
				m_Channels[row].Play(0);
				if(BoidController.m_Instance)
					BoidController.m_Instance.Beat(row);
			}
		}
		for(int i=0; i<3; i++)
		{
			if(m_CoreOnBeat[i])
			{
				m_CoreChannels[i].Play(0);
				m_CoreOnBeat[i] = false;
			}
		}
		if(m_Step % 4 == 0)
		{
			m_ASMetronome.Play();
			C_Player.m_Instance.NewBeat();
		}
		m_Step++;
		if(m_Step == 16)
		{
			m_Step = 0;
			m_Bar++;
		}
	}

	/// <summary>
	/// Plays core sound which at once, or on the next step when onBeat.
	/// </summary>
	public void PlayCoreAudio(int which, bool onBeat)
	{
		if(onBeat)
			m_CoreOnBeat[which] = true;
		else
			m_CoreChannels[which].Play(0);
	}
}
