using UnityEngine;

/// <summary>
/// Counts the notes in the sequence and shows them against the level's target.
/// </summary>
public class C_ComplexityText : MonoBehaviour {

	public static C_ComplexityText m_Instance { get; private set; }

	public int m_Complexity;

	void Awake () {
		m_Instance = this;
	}

	void Update () {
		m_Complexity = 0;
		foreach(bool note in C_AudioManager.m_Instance.m_Sequence)
		{
			if(note)
				m_Complexity++;
		}
		GetComponent<SpriteText>().Text = m_Complexity+"/"+C_Persist.m_Instance.ReturnLevel().m_TargetScore+" Notes";
	}
}
