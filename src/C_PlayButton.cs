using UnityEngine;

/// <summary>
/// A level button of the Play panel (Button-PlayN); its freeplay child calls FreePlay.
/// </summary>
public class C_PlayButton : MonoBehaviour {

	public int m_Level;

	public void Play()
	{
		StartLevel(false);
	}

	public void FreePlay()
	{
		StartLevel(true);
	}

	void StartLevel(bool freeplay)
	{
		C_Persist.m_Instance.m_LevelChosen = m_Level;
		C_Persist.m_Instance.m_FreePlay = freeplay;
		// C_Persist loads the game once the fade to black is done.
		C_Fade.m_Instance.StartFade(new Color(0,0,0,1), 1);
		C_Persist.m_Instance.m_GameState = 0;
	}
}
