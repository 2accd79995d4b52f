/*
 * Holds game-wide state that survives scene loads: the chosen level, last results, and a UserData
 * record of best scores, names and lock flags for each level, plus the mouse option. Update runs a
 * state machine on m_GameState that waits for C_Fade.m_Done. State -5 starts a fade-in and -4
 * waits for it. State -1 refreshes the menu, while states 0 and 2 load the game or end-game scene
 * after a fade. The save record is loaded once through C_SaveLoad, and ShowScores writes lock
 * state, names and scores into the menu's level buttons, which it finds by hierarchy path.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

// SAVE THIS CLASS
public class UserData
{
 /// <summary>
 /// The array index is the level number. In locked, 1 means locked and 0 means playable. Without
 /// the UserData constructor the arrays are null.
 /// </summary>
 public struct SaveData
 {
  public int[] scores;
  public string[] names;
  public int[] locked;
  public int mouseoption;
 }
 public SaveData _SaveData;

 /// <summary>
 /// Each array gets 10 slots, one per level index 0–9.
 /// </summary>
 public UserData()
 {
  _SaveData.scores = new int[10];
  _SaveData.names = new string[10];
  _SaveData.locked = new int[10];
  _SaveData.mouseoption=0;
 }
}



public class C_Persist : MonoBehaviour {

 public static C_Persist m_Instance { get; private set; }
 
 public int m_LevelChosen;
 public int m_GameState;
 public int m_LastScore;
 public int m_FinalNoteCount;
 public int m_BestChain;
 public int m_Target;
 
 /// <summary>
 /// AddNoteAtom in C_Player stops adding notes once C_AudioManager.m_Bar reaches this count.
 /// </summary>
 public int m_NumBars=40;
 public UserData m_SaveData;

 public GameObject[] m_LevelDescs;


 public bool m_Loaded;
 public bool m_FreePlay;
 public bool m_FirstRun;
 public bool m_Demo;

 
 // Use this for initialization
 void Awake () {
  // The object survives scene changes, so m_Instance stays valid in the menu, game and end-game
  // scenes.
  DontDestroyOnLoad (transform.gameObject);

  m_Instance = this;
  m_FirstRun=true;
  Screen.showCursor = false;

  m_Demo = false;
 }
 
 // Use this for initialization
 void Start () {

  // The fade target is opaque black, with 0 as the second argument. State -5 in Update then starts
  // a fade toward clear with 3.
  C_Fade.m_Instance.StartFade(new Color(0,0,0,1),0);
  m_LevelChosen = 0;
  m_GameState = -5;
  m_SaveData = new UserData();
  m_Loaded = false;

  // These defaults are in place before Update's first LoadData call: every name is "None", every
  // score is 0, and every level is locked except level 0.
  for(int ii=0; ii<10; ++ii)
  {
   m_SaveData._SaveData.names[ii] = "Player "+ii;
   m_SaveData._SaveData.names[ii] = "None";
   m_SaveData._SaveData.scores[ii] = 0;
   m_SaveData._SaveData.locked[ii] = 1;
  }
  m_SaveData._SaveData.locked[0]=0;


 }

 public void ResetScores()
 {
  for(int ii=0; ii<10; ++ii)
  {
   m_SaveData._SaveData.names[ii] = "None";
   m_SaveData._SaveData.scores[ii] = 0;
   m_SaveData._SaveData.locked[ii] = 1;
  }
  m_SaveData._SaveData.locked[0]=0;
  C_SaveLoad.m_Instance.SaveData();
  ShowScores();
 }

 public void ToggleDemo()
 {
  m_Demo= !m_Demo;
  ShowScores();
 }

 public void UnlockAll()
 {
  for(int ii=0; ii<10; ++ii)
  {
   m_SaveData._SaveData.names[ii] = "Player "+ii;
   m_SaveData._SaveData.names[ii] = "None";
   // The int Random.Range excludes its maximum, so each score falls between 0 and 39.
   m_SaveData._SaveData.scores[ii] = 0+UnityEngine.Random.Range(0,40);
   m_SaveData._SaveData.locked[ii] = 0;
  }
  C_SaveLoad.m_Instance.SaveData();
  ShowScores();
 }


 public void UnlockHalf()
 {
  for(int ii=0; ii<10; ++ii)
  {
   m_SaveData._SaveData.names[ii] = "Player "+ii;
   m_SaveData._SaveData.names[ii] = "None";
   m_SaveData._SaveData.scores[ii] = 0;
   m_SaveData._SaveData.locked[ii] = 1;
  }




  // Levels 0–4 are unlocked with scores from 100 to 139. Level 5 is then unlocked with a zero
  // score, so levels 0–5 are playable and 6–9 stay locked.
  for(int ii=0; ii<5; ++ii)
  {
   m_SaveData._SaveData.names[ii] = "Player "+ii;
   m_SaveData._SaveData.names[ii] = "None";
   m_SaveData._SaveData.scores[ii] = 100+UnityEngine.Random.Range(0,40);
   m_SaveData._SaveData.locked[ii] = 0;
  }
  m_SaveData._SaveData.names[5] = "None";
  m_SaveData._SaveData.scores[5] = 0;
  m_SaveData._SaveData.locked[5] = 0;
  C_SaveLoad.m_Instance.SaveData();
  ShowScores();
 }

 public void UpdateScores()
 {
  // Only a higher m_FinalNoteCount replaces the stored best for the chosen level, but the record
  // is saved either way.
  if(m_FinalNoteCount>m_SaveData._SaveData.scores[m_LevelChosen])
  {
   m_SaveData._SaveData.scores[m_LevelChosen]=m_FinalNoteCount;
  }
  C_SaveLoad.m_Instance.SaveData();
 }
 
 // Update is called once per frame
 void Update () {

  // FADE IN
  if(m_GameState==-5)
  {
   C_Fade.m_Instance.StartFade(new Color(0,0,0,0),3);
   m_GameState=-4;
  }
  if(m_GameState==-4)
  {
   if(C_Fade.m_Instance.m_Done)
   {
    m_GameState=-1;
   }
  }
  // States 0 and 2 wait for the running fade to finish, then load the game or end-game scene and
  // move to 1 or 3, which stops a second load.
  if(m_GameState==0)
  {
   if(C_Fade.m_Instance.m_Done)
   {
    Application.LoadLevel ("scene-game");
    m_GameState=1;
   }
  }
  else if(m_GameState==2)
  {
   if(C_Fade.m_Instance.m_Done)
   {
    Application.LoadLevel ("scene-endgame");
    m_GameState=3;
   }
  }

  // This runs only once, on the first Update, after Start has filled in the defaults.
  if(!m_Loaded)
  {
   C_SaveLoad.m_Instance.LoadData();
   m_Loaded=true;
  }
  // This runs only after m_FirstRun has been cleared, because this class only ever sets it to
  // true. Setting it to true after the "Play" panel is brought in stops a repeat.
  if(m_GameState==3&&m_Loaded&&!m_FirstRun)
  {
   ShowScores();
   
   GameObject pGobPanel; 
   pGobPanel= GameObject.Find ("PanelManager");
   if(pGobPanel!= null)
   {
    pGobPanel.GetComponent<UIPanelManager>().BringIn("Play"); 
    m_FirstRun = true;
   }
  }
  // In state -1 the menu buttons are rewritten every frame, so unlock and demo changes appear at
  // once.
  if(m_GameState==-1)
  {
   ShowScores();
  }
 }
 
 public C_LevelDesc ReturnLevel()
 {
  return m_LevelDescs[m_LevelChosen].GetComponent<C_LevelDesc>();
 }

 public void ShowScores()
 {
  GameObject pGob;
  // Nine menu buttons (0–8) are updated, although the save arrays hold 10 entries.
  int play_count= 9;
  string name_string=string.Empty;

  // SHOW MOUSE OPTION TOGGLE AS SELECTED
  if(m_SaveData._SaveData.mouseoption ==1)
  {
   C_Options.m_Instance.m_pMyToggle.SetState(1);
  }
  else
  {
   C_Options.m_Instance.m_pMyToggle.SetState(0);
  }
  for(int ii=0; ii<play_count; ++ii)
  {

   // LEVEL NAME
   name_string = "/PanelManager/Play/Button-Play"+ii+"/text";
   pGob = GameObject.Find(name_string);
   if( pGob!= null)
   {
    pGob.GetComponent<SpriteText>().Text= m_LevelDescs[ii].GetComponent<C_LevelDesc>().m_LevelName;
   }

   // LEVEL BUTTONS
   name_string = "/PanelManager/Play/Button-Play"+ii;
   pGob = GameObject.Find(name_string);
   if( pGob!= null)
   {
    if(m_Demo)
    {
     // In demo mode, only buttons 0 and 5 are enabled, whatever the save says.
     if(ii==0 || ii==5)
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=true;
     }
     else
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=false;
     }
    }else{
     if(m_SaveData._SaveData.locked[ii] ==1)
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=false;
     }
     else
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=true;
     }
    }
   }
  }


  for(int ii=0; ii<play_count; ++ii)
  {
   name_string = "/PanelManager/Play/Button-Play"+ii+"/freeplay";
   pGob= GameObject.Find(name_string);
   if(pGob!= null)
   {
    if(m_Demo)
    {
     pGob.GetComponent<UIButton>().controlIsEnabled=false;
     pGob.renderer.enabled=false;
     name_string = "/PanelManager/Play/Button-Play"+ii+"/freeplay/text";
     pGob = GameObject.Find(name_string);
     pGob.renderer.enabled=false;
    }else{
     // The free-play button for level ii appears only once level ii+1 is unlocked, meaning level
     // ii has been cleared. With ii at most 8, the index stays within the 10 slots.
     if(m_SaveData._SaveData.locked[ii+1] ==1)
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=false;
      pGob.renderer.enabled=false;
      name_string = "/PanelManager/Play/Button-Play"+ii+"/freeplay/text";
      pGob = GameObject.Find(name_string);
      pGob.renderer.enabled=false;
     }
     else
     {
      pGob.GetComponent<UIButton>().controlIsEnabled=true;
      pGob.renderer.enabled=true;
      name_string = "/PanelManager/Play/Button-Play"+ii+"/freeplay/text";
      pGob = GameObject.Find(name_string);
      pGob.renderer.enabled=true;
     }
    }
   }



  }


  for(int ii=0; ii<play_count; ++ii)
  {
   name_string = "/PanelManager/Play/Button-Play"+ii+"/locked";
   pGob= GameObject.Find(name_string);
   if( pGob!= null)
   {
    if(m_Demo)
    {
     pGob.GetComponent<SpriteText>().Text= "Locked";
     if(ii==0 || ii==5)
     {
      pGob.GetComponent<SpriteText>().Text= "available in demo";
     }
    }else{
     // This gives text such as "37/50 Notes" for the best score against the target. A locked level
     // overwrites it below.
     pGob.GetComponent<SpriteText>().Text= string.Empty+m_SaveData._SaveData.scores[ii]+"/"+m_LevelDescs[ii].GetComponent<C_LevelDesc>().m_TargetScore+" Notes";
     if(m_SaveData._SaveData.locked[ii] ==1)
     {
      pGob.GetComponent<SpriteText>().Text= "Locked";
      // Only the first locked level that follows an unlocked one gets the hint text.
      if(ii>0 && m_SaveData._SaveData.locked[ii-1]==0)
      {
       pGob.GetComponent<SpriteText>().Text= "Locked - clear previous stage";
      }
     }
    }
   }
  }


  for(int ii=0; ii<play_count; ++ii)
  {
   name_string = "/PanelManager/Play/Button-Play"+ii+"/name";
   pGob= GameObject.Find(name_string);
   if( pGob!= null)
   {
    // The label is cleared first, so locked levels and demo mode show no name.
    pGob.GetComponent<SpriteText>().Text="";
    if(m_Demo)
    {
    }else{
     if(m_SaveData._SaveData.locked[ii] ==0)
     {
      pGob.GetComponent<SpriteText>().Text=string.Empty+m_SaveData._SaveData.names[ii];
     }
    }
   }
  }

 }

}
