/*
 * Handles input and scoring in the game scene. Start builds ten C_Chain objects from a prefab, and
 * these are used in turn. Left button raycasts through the camera onto "Atom" objects and tries to
 * append them to the current chain under a colour rule. The right button, or in option 1 any frame
 * without the left button held, calls StartBanging on the current chain and moves to the next one.
 * NewBeat passes each beat to every chain, and Update calls UpdateChain on all of them. AddScore
 * adds to the score and to a note gain. Each full gain sets a free random cell in
 * C_AudioManager.m_Sequence and spawns effects and an atom there.
 */
using UnityEngine;

public class C_Player : MonoBehaviour {

 public static C_Player m_Instance { get; private set; }
 
 public Camera m_pC_Camera;

 public GameObject m_ChainPrefab;
 /// <summary>
 /// m_Chains and m_C_Chains are parallel arrays sharing an index, both of length m_NumChains.
 /// </summary>
 public GameObject[] m_Chains;
 public C_Chain[] m_C_Chains;
 public int m_CurrentChain;
 public int m_NumChains; 
 public int m_Banging;
 public int m_Score;
 public int m_Multiplier;
 public int m_ChainStep;
 public int m_NoteGain;
 public float m_NoteGainLevel;

 public bool m_TargetReached;

 public int m_BestChain;
 public int m_OneButton;

 // Use this for initialization
 void Awake () {
  m_Instance = this;
 }
 
 // Use this for initialization
 void Start () {
  m_OneButton=0;
  
  m_NumChains=10;
  m_CurrentChain=0;
  m_Chains = new GameObject[m_NumChains];
  m_C_Chains = new C_Chain[m_NumChains];


  GameObject gob;
  for(int ii=0; ii<m_NumChains; ++ii)
  {
   gob =  Instantiate(m_ChainPrefab , Vector3.zero, Quaternion.identity) as GameObject;
   gob.transform.parent = transform;
   
   gob.name = "Chain"+ii;
   
   m_Chains[ii]= gob;
   m_C_Chains[ii]=m_Chains[ii].GetComponent<C_Chain>();
   m_C_Chains[ii].Init();
  }

  GameObject g;
  g = GameObject.Find("P_Camera").gameObject;
  m_pC_Camera= g.GetComponent<Camera>();

  m_Banging= -99;

  m_Score=0;
  m_Multiplier=1;
  m_ChainStep=1; // so multi starts at 1
  m_NoteGain = 0;
  // A note is gained each time m_NoteGain reaches 10 × (int)m_NoteGainLevel points, which is 20 at
  // level 2.
  m_NoteGainLevel=2.0f;

  m_TargetReached=false;
  m_BestChain=0;
 }

 public void NewBeat()
 {
  for(int ii=0; ii<m_NumChains; ++ii)
  {
   m_C_Chains[ii].BangNext();
  }
 }
 
 // Update is called once per frame
 void Update () {

  // The option is read every frame, so a change made in the options applies immediately.
  m_OneButton = C_Persist.m_Instance.m_SaveData._SaveData.mouseoption;
  
  // Input is ignored while m_Banging is above -1 (Start sets it to -99) and while the pause menu shows.
  if(m_Banging> -1 || C_PauseMenu.m_Instance.m_Showing)
  {

  }else{
   if(m_OneButton==0)
   {
    if (Input.GetButton ("Fire1"))
    {
     TrySelect(Input.mousePosition.x , Input.mousePosition.y, 0);
    }
    if (Input.GetButton ("Fire2"))
    {
     StartBanging();
    }
   }
   else if(m_OneButton==1)
   {
    // RUNNING MODE
    if (Input.GetButton ("Fire1"))
    {
     TrySelect(Input.mousePosition.x , Input.mousePosition.y, 0);
    }
    else if(m_Banging< 0)
    {
     StartBanging();
    }
   }
  }



  // Chains keep updating while input is blocked or the pause menu is showing.
  for(int ii=0; ii<m_NumChains; ++ii)
  {
   m_C_Chains[ii].UpdateChain();
  }
 }


 private void StartBanging()
 {
  {
   m_C_Chains[m_CurrentChain].StartBanging();
   // The chain index cycles 0 to 9 and then wraps back to 0.
   m_CurrentChain++;
   if(m_CurrentChain>=m_NumChains)
    m_CurrentChain=0;
  }
 } 
 
 public void AddScore(int adder)
 {
  // At most 10 points per call.
  if(adder>10)
  {
   adder=10;
  }
  m_Score+=adder;
  C_ScorePanel2.m_Instance.SetScore(m_Score);

  m_NoteGain += adder;
  // With level 2: a gain of 20 takes off 20 and adds a note.
  if(m_NoteGain>=10*(int)m_NoteGainLevel)
  {
   m_NoteGain-= 10*(int)m_NoteGainLevel;
   AddNoteAtom();
  }

  // NOTE GAIN BAR
  float gain_scale;
  // The bar width is gain ÷ level × 0.8. For example, a gain of 15 at level 2 gives 7.5 × 0.8 = 6.
  gain_scale = m_NoteGain;
  gain_scale /= m_NoteGainLevel;
  GameObject pGob;
  pGob = GameObject.Find("P_NoteGainBar").gameObject;
  gain_scale *= 0.8f;
  pGob.transform.localScale = new Vector3(gain_scale, 0.37f, 1);
  
  // CHECK IF TARGET REACHED
  if(!m_TargetReached &&
     C_ComplexityText.m_Instance.m_Complexity>=C_Persist.m_Instance.ReturnLevel().m_TargetScore)
  {
   // The target check compares C_ComplexityText's value, not m_Score, with the level's target.
   C_TextEmoteManager.m_Instance.AddEmote(new Vector3(8, 5, -0.2f),"TARGET ACHIEVED!", 2);
   m_TargetReached=true;
  }
 }

private void AddNoteAtom()
 {
  // CANNOT ADD A NOTE IF BAR IS FULL
  if(C_AudioManager.m_Instance.m_Bar>=C_Persist.m_Instance.m_NumBars)
  {
   return;
  }
  int xx,yy;
  xx=yy=0;
  bool found;
  found=false;
  // A random 16 × 9 cell is retried until it finds a false one, so at least one cell must be free.
  while(!found)
  {
   xx = UnityEngine.Random.Range(0,16);
   yy = UnityEngine.Random.Range(0,9);
   if(!C_AudioManager.m_Instance.m_Sequence[yy,xx])
   {
    found=true;
   }
  }
  C_AudioManager.m_Instance.m_Sequence[yy,xx]=true;
  Vector3 gobxy;
  // The grid column and row double as world x and y for the effects and the new atom.
  gobxy = new Vector3(xx, yy, 1);

  // Five type 4 bursts and a type 5 line pointing to the note placer mark the new note. A type 6
  // effect then appears at the placer.
  C_ParticleManager.m_Instance.AddFx(gobxy, 4);
  C_ParticleManager.m_Instance.AddFx(gobxy, 4);
  C_ParticleManager.m_Instance.AddFx(gobxy, 4);
  C_ParticleManager.m_Instance.AddFx(gobxy, 4);
  C_ParticleManager.m_Instance.AddFx(gobxy, 4);
  C_ParticleManager.m_Instance.AddFx(gobxy, 5);
  C_AudioManager.m_Instance.PlayCoreAudio(2,false);
  
  // DESTINATION: NOTE SCROLLER LINE
  GameObject pGob;
  pGob = GameObject.Find("P_NotePlacer").gameObject;
  C_ParticleManager.m_Instance.AddFx(pGob.transform.position, 6);


  C_AtomManager.m_Instance.AddAtom(8, gobxy, Vector3.zero);
 }

 private void TryAddToChain(GameObject gob)
 {

  C_Atom c_atom = gob.GetComponent<C_Atom>();
  if(c_atom.m_InChain)// IF ALREADY IN CHAIN
  {
   return;
  }
  
  if( m_C_Chains[m_CurrentChain].m_CurrChainLength>= m_C_Chains[m_CurrentChain].m_MaxChainLength)
  {
   return;
  }
  int prev_col;
  if( m_C_Chains[m_CurrentChain].m_CurrChainLength==0)
  {
   // A value of 3 acts as a wildcard colour. An empty chain uses it as the previous colour, so any
   // first atom is accepted.
   prev_col=3;
  }else{
   prev_col = m_C_Chains[m_CurrentChain].m_Chain[m_C_Chains[m_CurrentChain].m_CurrChainLength-1].GetComponent<C_Atom>().m_ColorType;
  }

  int col;

  col = c_atom.m_ColorType;


  Vector3 pfxP;
  pfxP = c_atom.transform.position;
  pfxP.z-=0.1f;
  // For example, a previous colour of 1 and a new colour of 2 is rejected and marks the crosshair
  // invalid, while a previous 1 and a new 3 is accepted.
  if(col ==prev_col || prev_col==3 || col==3)
  {
   c_atom.AddToChain();
   m_C_Chains[m_CurrentChain].AddAtom(gob);
   m_C_Chains[m_CurrentChain].m_CurrChainLength++;
   C_AudioManager.m_Instance.PlayCoreAudio(1,false);
   
   // The effect type is the new chain length + 9, so a length of 1 spawns type 10.
   C_ParticleManager.m_Instance.AddFx(pfxP, m_C_Chains[m_CurrentChain].m_CurrChainLength+9);
  }
  else
  {
   C_CrossHair.m_Instance.m_IsValid=false;
  }
  
 }

 private void TrySelect(float fx, float fy, int button)
 {
  GameObject gob;

  Ray ray = m_pC_Camera.ScreenPointToRay(new Vector3(fx,fy,0));
  RaycastHit hit;
  // The ray reaches 600 units. Only a hit on an object tagged "Atom" goes on to TryAddToChain.
  if (Physics.Raycast (ray, out hit, 600)) {
   gob = hit.transform.gameObject;
   
   if( gob.tag =="Atom")
   {
    TryAddToChain(gob);
   }

  }
 }
}
