using UnityEngine;

/// <summary>
/// One clip on four AudioSources used in turn, so a new play doesn't cut off the previous three.
/// </summary>
public class C_AudioChannel : MonoBehaviour {

	public AudioSource[] m_ASources;		// needs to be an array for polyphony - but its managed here

	public int m_Polyphony;
	public int m_WhichPoly;
	public float m_Pitch;
	
	// Use this for initialization
	void Start () {
		
	}
	
	
	public void Init(AudioClip myclip, float mypan)			// Initialize the speakers/voices.
	{
		m_Polyphony = 4;
		m_WhichPoly = 0;
		m_Pitch = 2.0f;

		m_ASources = new AudioSource[m_Polyphony];

		for(int i=0; i < m_Polyphony; i++)
		{
			m_ASources[i] = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
			m_ASources[i].clip = myclip;
			m_ASources[i].playOnAwake = false;
			
			// A pan of 100 marks the global hit sound. It gets no stereo pan, panLevel 0 makes it
			// 2D, and a Hangar reverb is added.
			if(mypan != 100)								// Adding a custom pan effect different from the unity one!
				 m_ASources[i].pan = mypan;
			else
				m_ASources[i].panLevel = 0.0f;
		}
		
		// Adding reverb to the hit sound on global level
		if(mypan == 100)
		{
			gameObject.AddComponent(typeof(AudioReverbFilter));
			GetComponent<AudioReverbFilter>().reverbPreset = AudioReverbPreset.Hangar;
		}

	}
	
	/// <summary>
	/// catchup is the delay in samples passed to AudioSource.Play. Init must run first to create
	/// the sources.
	/// </summary>
	public void Play(uint catchup)
	{
		//Plays on AudioSource #x - and increments onto the next for next time
		m_ASources[m_WhichPoly].Play(catchup);
		
		m_WhichPoly ++;
		if(m_WhichPoly >= m_Polyphony) m_WhichPoly = 0;
	}
	
	public void SetPitch(float pitch)
	{
		for(int i=0; i < m_Polyphony; i++)
		{
			m_ASources[i].pitch = pitch;
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
