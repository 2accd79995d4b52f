using UnityEngine;

/// <summary>
/// The mouse option toggle: state 0 is two buttons, 1 is one button.
/// </summary>
public class C_Options : MonoBehaviour {

	public static C_Options m_Instance { get; private set; }

	public UIStateToggleBtn m_pMyToggle;

	void Awake () {
		m_Instance = this;
	}

	// Called by the toggle after it changes state
	void ToggleMouseOption()
	{
		C_Persist.m_Instance.m_SaveData._SaveData.mouseoption = m_pMyToggle.StateNum;
		C_SaveLoad.m_Instance.SaveData();
	}
}
