using UnityEngine;

public class C_PauseMenu : MonoBehaviour {

 
 public static C_PauseMenu m_Instance { get; private set; }
 public GameObject m_pEscMenu;
 
 public bool m_Showing;
 
 // Use this for initialization
 void Awake () {
  m_Instance = this;
 }
 
 // Use this for initialization
 void Start () {

  // The menu should be hidden when the game scene starts
  m_pEscMenu = GameObject.Find("PausePanel").gameObject;
  m_pEscMenu.SetActiveRecursively( false );
  m_Showing=false;
 }
 
 // Update is called once per frame
 void Update () {
  // Did we press escape? We'll use GetKeyDown so it trigger only once
  if ( Input.GetKeyDown("escape") )
  {
   // Disables or enables the escape menu, and toggles the logic.
   if ( !m_Showing )
    ShowOptions();
   else
    Resume();
  }
 }
 
 private void ShowOptions()
 {
  m_pEscMenu.SetActiveRecursively(true);
  // A tiny positive scale stands in for a full stop, which keeps time-scaled motion almost frozen.
  Time.timeScale=0.0001f;
  m_Showing = true;

  // Silence the metronome while paused; Resume puts it back to 0.2.
  C_AudioManager.m_Instance.m_ASMetronome.volume=0;
 }
 
 public void Restart()
 {
  C_LevelManager.m_Instance.Restart();
  Resume();
 }

 
 public void Resume()
 {
  m_Showing=false;
  m_pEscMenu.SetActiveRecursively( false );
  Time.timeScale=1;
  C_AudioManager.m_Instance.m_ASMetronome.volume=0.2f;
 }
 
 public void Quit()
 {
  // The time scale must be restored first because it outlives the scene load and would freeze the
  // menu.
  Time.timeScale=1;
  Application.LoadLevel("scene-menu");
 }
}
