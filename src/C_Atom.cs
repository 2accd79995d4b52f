using UnityEngine;

/// <summary>
/// One falling atom. It moves by m_Vel scaled by tempo and flags m_ClearMe so C_AtomManager
/// destroys it.
/// </summary>
public class C_Atom : MonoBehaviour {

	public int m_ColorType;
	public int m_Life;
	public bool m_InChain;
	public Vector3 m_Vel;

	public bool m_ClearMe;

	public Material[] m_Materials;
	public float m_Rot;

	public C_SpriteTexture m_HaloTexture;
	public C_SpriteTexture m_TargetTexture;

	public GameObject m_Halo;


	// Variables for type of atom and special atoms
	public int m_Type;

	// Place to prefeb in all the meshes to swap out for special atoms
	public Mesh[] m_MeshType;       

	// Use this for initialization
	void Start () {
	
	}

	public void Init(int type, Vector3 velocity)
	{
		// Initialize atom params for its type
		m_Type = type;
		
		m_ClearMe = false;
		m_Vel = velocity;
		m_InChain = false;

		//We do this to optimize texture atlases - normal types have 4, special types have 1 - special types are bomb and teleport
		m_ColorType = type;

		// Types 5–9 share colour slot 3, and types 10, 11 and 12 map to slots 0, 1 and 2. Types
		// below 5 keep their type as the slot.
		if( type >= 5 && type < 10)		// All specials are red textured
		{
			m_ColorType = 3;
		}

		if(type == 10)		// makers are the other specials
		{
			m_ColorType = 0;
		}
		else if(type == 11)		// makers are the other specials
		{
			m_ColorType = 1;
		}
		else if(type == 12)		// makers are the other specials
		{
			m_ColorType = 2;
		}

		m_Rot = 0;					// Used to slow down rot when entering special chain 

		//Get the haloobject and target base.
		m_Halo = transform.Find("P_Halo").gameObject ;
		m_HaloTexture = m_Halo.GetComponent<C_SpriteTexture>() ;
		m_HaloTexture.m_TargetScale = 1;
		
		GameObject target = transform.Find("P_Target").gameObject ;
		m_TargetTexture = target.GetComponent<C_SpriteTexture>() ;
		m_TargetTexture.m_TargetScale = 1;
		
		// Set texture and mesh specific for type
		
		// Normal blocks
		if(m_Type < 5)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[0];
			renderer.material = m_Materials[0];
		}		
		// Bomb
		else if(m_Type == 5)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}		
		// Teleport
		else if(m_Type == 6)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}
		// Clear all
		else if(m_Type == 7)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}
		
		// Shuffle colors
		else if(m_Type == 8)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[2];
			renderer.material = m_Materials[m_Type];
		}
		// Maker colors
		else if(m_Type == 10)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}			
		// Maker colors
		else if(m_Type == 11)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}		
		// Maker colors
		else if(m_Type == 12)
		{
			GetComponent<MeshFilter>().mesh = m_MeshType[1];
			renderer.material = m_Materials[m_Type];
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Cooldown based on time mode
		float tempotimer = 1.0f;

		// A faster target tempo moves atoms at 1.5x, a slower one at half speed, and freezing
		// stops them.
		if(C_AudioManager.m_Instance.m_TargetTempo > C_AudioManager.m_Instance.m_NormalTempo)
			tempotimer = 1.5f;
		if(C_AudioManager.m_Instance.m_TargetTempo < C_AudioManager.m_Instance.m_NormalTempo)
			tempotimer = 0.5f;

		// Freeze time if selected while it happens
		if(C_AudioManager.m_Instance.m_Frozen) 
			tempotimer = 0.0f;


		transform.position += m_Vel * Time.deltaTime * tempotimer;

		// Spins at 30 degrees per second, kept within [0, 360).
		m_Rot -= 30.0f * Time.deltaTime;

		if(m_Rot < 0)
		{
			m_Rot += 360.0f;
		}


		transform.eulerAngles = new Vector3(0,0,m_Rot);
		m_Halo.transform.eulerAngles = new Vector3(0,0,-m_Rot);
		
		// Select normal atom from atlas
		if(m_ColorType == 0)m_HaloTexture.SetSprite(56);
		if(m_ColorType == 1)m_HaloTexture.SetSprite(57);
		if(m_ColorType == 2)m_HaloTexture.SetSprite(58);
		if(m_ColorType == 3)m_HaloTexture.SetSprite(59);
		
		// Select special atom from atlas
		if((m_Type >= 5) && (m_Type < 8))
		{

			// Bomb, teleport and clear-all use sprite 50 and don't spin, which overrides the
			// rotation set above in the same frame.
			m_HaloTexture.SetSprite(50);
			transform.eulerAngles = new Vector3(0,0,0);
			
		}
		if((m_Type >= 10)&&(m_Type < 13))
		{
			transform.eulerAngles = new Vector3(0,0,0);
			
		}
		if(m_Type == 8)
		{
			m_HaloTexture.SetSprite(50);
			if(Random.Range(0,100) > 90)
			{
				C_ParticleManager.m_Instance.AddFx(transform.position, 21);
			}
			
		}
		
		// Something in chain or not - different shapes
		if(m_InChain)	m_TargetTexture.SetSprite(48);
		else m_TargetTexture.SetSprite(40);
		
		// Exit at bottom - counts as a miss
		if(transform.position.y < -0.5f)
		{
			// Clears the column the atom is in; x is truncated to int, matching the integer spawn
			// slot.
			ExitBase();
		}
		
		// Leave at top
		if(transform.position.y > 14.0f)
		{
			// The top limit of 14 is above the spawn height of 12, and the sides at -4 and 19 lie
			// outside the 0–15 slots, so only atoms pushed off course leave here.
			m_ClearMe = true;
		}
		// Or sides
		if( transform.position.x > 19  )
		{
			m_ClearMe = true;
		}
		// Or sides
		if( transform.position.x < -4  )
		{
			m_ClearMe = true;
		}
	}

	public void AddToChain()
	{
		m_InChain = true;
		m_TargetTexture.m_Scaler = 1.7f;
	}

	void ExitBase()
	{
		
		m_ClearMe = true;
		C_GridManager.m_Instance.ClearColumn(  (int) transform.position.x );
		
		for(int i=0; i<10; i++)
			C_ParticleManager.m_Instance.AddFx(transform.position, 7);
	}

}
