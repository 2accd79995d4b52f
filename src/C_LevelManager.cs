using UnityEngine;

/// <summary>
/// Ends the level after C_Persist.m_NumBars bars and hands over to the endgame scene.
/// </summary>
public class C_LevelManager : MonoBehaviour {

	public static C_LevelManager m_Instance { get; private set; }

	public int m_LevelOver;

	void Awake () {
		m_Instance = this;
	}

	public void Restart()
	{
		Application.LoadLevel("scene-game");
	}

	void Update () {
		C_Persist persist = C_Persist.m_Instance;
		if(m_LevelOver == 1 || C_AudioManager.m_Instance.m_Bar < persist.m_NumBars)
			return;

		m_LevelOver = 1;
		C_AtomManager.m_Instance.KillList();
		persist.m_FinalNoteCount = C_ComplexityText.m_Instance.m_Complexity;
		if(!persist.m_FreePlay)
		{
			if(persist.m_FinalNoteCount >= persist.ReturnLevel().m_TargetScore)
			{
				persist.m_SaveData._SaveData.locked[persist.m_LevelChosen+1] = 0;
			}
			persist.UpdateScores();
		}
		persist.m_FirstRun = false;
		// C_Persist loads the endgame scene once the fade is done.
		C_Fade.m_Instance.StartFade(new Color(0,0,0,1), 2);
		persist.m_GameState = 2;
	}
}
