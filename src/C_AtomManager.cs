using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Drops atoms into 16 columns on a tempo-scaled timer, gives each column a cooldown, and destroys
/// atoms flagged m_ClearMe.
/// </summary>
public class C_AtomManager : MonoBehaviour {

	
	public GameObject m_pAtomPrefab;
	public List <GameObject> m_AtomList = new List<GameObject>();
	public int m_MaxAtoms;

	public float[] m_DropSlotCooldown;

	public float m_DropTimer;
	public float m_DropTimerLimit;
	public float m_DropSpeed;
	public int m_SpecialSpacer;

	public static C_AtomManager m_Instance { get; private set; }
	
	private void Awake()
	{
		m_Instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		m_SpecialSpacer = 0;					// Stop special atoms coming too fast
		m_MaxAtoms = 15;
		
		// Sized for slots 0–15, the range DropNewAtom picks from.
		m_DropSlotCooldown = new float[16];		// Cooldown for dropping crates from a specific slot.
		m_DropTimer = 0;
		m_DropTimerLimit = 1;
		m_DropSpeed = -0.8f;

		for(int i=0; i<16; i++)			// Randomise a start cooldown so all columns dont then increment statically
		{
			// Start cooldowns fall between 0 and 10 times the limit, so columns open at different
			// times.
			m_DropSlotCooldown[i] = Random.Range(0, 10*m_DropTimerLimit);
		}

	}


	// Update is called once per frame
	void Update () {

		float tempotimer = 1.0f;

		// -1 halves the pace, 1 speeds it by 1.5, and 99 stops it; freezing overrides all three.
		if(C_AudioManager.m_Instance.m_WhichTempoChange == -1)
			tempotimer = 0.5f;
		else if(C_AudioManager.m_Instance.m_WhichTempoChange ==  1)
			tempotimer = 1.5f;
		else if(C_AudioManager.m_Instance.m_WhichTempoChange ==  99)
			tempotimer = 0.0f;

		// Freeze time if selected while it happens
		if(C_AudioManager.m_Instance.m_Frozen) 
			tempotimer = 0.0f;
		
		// Update cooldowns
		for(int i=0; i<16; i++)		
		{
			m_DropSlotCooldown[i] -=  tempotimer * Time.deltaTime;

			if(m_DropSlotCooldown[i] < 0 )
				m_DropSlotCooldown[i] = 0;
		}
		
		// Try and drop a new atom via the timer. get some more randomness and force a drop when waiting too long
		m_DropTimer += tempotimer * Time.deltaTime;
		
		// A drop is tried only after 1.2 times the interval. The timer resets only on a successful
		// drop, so a resting slot or an empty roll retries every frame.
		if(m_DropTimer > 1.2f*m_DropTimerLimit)
		{	
			DropNewAtom();
		}
		
		CheckToRemove();		// Removes atoms marked for deletion
	}


	void DropNewAtom()			// Try to drop new atoms in a random place via the timer. uses probability to allow the schedule to be varied.
	{
		
		if(C_LevelManager.m_Instance.m_LevelOver == 1) 
			 return;
		// Select a random drop location
		int slot = Random.Range(0,16);
		
		//info for whether we should add a new special
		int num_specs = C_Persist.m_Instance.ReturnLevel().m_Specials.Length;
		
		// Is that slot free? else try again later instead of dropping something new
		if(m_DropSlotCooldown[slot] <= 0)	
		{
			// select a random color based on the probability
			int pickacol = -1;		
			
			int redchance 		= C_Persist.m_Instance.ReturnLevel().m_RedChance;
			int greenchance 	= C_Persist.m_Instance.ReturnLevel().m_GreenChance;
			int bluechance 		= C_Persist.m_Instance.ReturnLevel().m_BlueChance;
			int whitechance 	= C_Persist.m_Instance.ReturnLevel().m_WhiteChance;
			
			// Colour chances are cumulative percentages. Red 30, green 30, blue 20 and white 10
			// give red for 0–29, green for 30–59, blue for 60–79, white for 80–89, and no atom for
			// 90–99.
			int check = Random.Range(0,100);
			
			if(check < redchance) 
				pickacol = 0;
			else if(check < redchance + greenchance)
				pickacol = 1;
			else if(check < redchance + greenchance + bluechance)
				pickacol = 2;
			else if (check < redchance + greenchance + bluechance + whitechance)
				pickacol = 3;
			
			if(pickacol == -1) 
				return;					// 0 chance choice - quite probable if you simplify too much!

			//Add a special colour if the time is right
			float _bar = C_AudioManager.m_Instance.m_Bar;
			//special level selected and we're in a good place to add one
			if(_bar > 4  &&  m_SpecialSpacer == 0  & num_specs > 0)
			{
				// From bar 4, a random listed special replaces the colour. The spacer then limits
				// specials to at most one every m_SpecialFrequency drops.
				int whichspec = Random.Range(0, num_specs);
				pickacol = C_Persist.m_Instance.ReturnLevel().m_Specials[whichspec];
				m_SpecialSpacer = C_Persist.m_Instance.ReturnLevel().m_SpecialFrequency;
			}
			
			m_SpecialSpacer --;
			if(m_SpecialSpacer < 0)
			{
				m_SpecialSpacer = 0;
			}
			
			if(pickacol == -1)
				return;					// 0 chance choice - quite probable if you simplify too much!
			
			m_DropSpeed = -0.8f;
			// The level's velocity replaces the default; a negative value makes atoms fall.
			m_DropSpeed = C_Persist.m_Instance.ReturnLevel().m_Velocity;
			
			// Spawns at x = slot, y = 12, z = 1.
			AddAtom( pickacol, new Vector3(slot, 12, 1), new Vector3(0,m_DropSpeed,0) );
			
			m_DropTimerLimit = C_Persist.m_Instance.ReturnLevel().m_DropInterval;
			
			// The slot rests for twice the level interval.
			m_DropSlotCooldown[slot] = 2 * m_DropTimerLimit;			// every slot gets a rest to space them randomly
			
			m_DropTimer = 0;
		}
	}
	
	/// <summary>
	/// Only flags atoms; CheckToRemove destroys them on a later Update.
	/// </summary>
	public void DestroyAll()
	{
		for(int i=0; i < m_AtomList.Count; i++)
		{
			for(int f=0; f<5; f++)
				C_ParticleManager.m_Instance.AddFx( m_AtomList[i].transform.position , 1 );
			
			C_Atom _atom = m_AtomList[i].GetComponent<C_Atom>() ;
			_atom.m_ClearMe = true;
		}
	}
	
	void CheckToRemove()
	{
		// Check No requests to clear
		for(int i=m_AtomList.Count-1; i >= 0; i--)
		{
			C_Atom _atom = m_AtomList[i].GetComponent<C_Atom>() ;
			
			if(_atom.m_ClearMe)
			{
				Destroy( m_AtomList[i] );
				m_AtomList.RemoveAt(i);
			}
		}
	}
	
	public void  AddAtom(int type, Vector3 spawnpos, Vector3 velocity)
	{
		GameObject go = Instantiate( m_pAtomPrefab, spawnpos, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		go.name = "P_Atom"+type;
		
		C_Atom atom = go.GetComponent<C_Atom>() ;
		atom.Init(type, velocity);
		
		m_AtomList.Add(go);
	}

	/// <summary>
	/// Destroys every atom at once regardless of m_ClearMe, then empties the list.
	/// </summary>
	public void KillList()		// Remove One by one regardless of status
	{

		for(int i=0; i < m_AtomList.Count; i++)
		{
			Destroy( m_AtomList[i] );
		}
		
		m_AtomList.Clear();
	}
}
