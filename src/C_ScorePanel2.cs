/*
 * Keeps itself reachable statically and shows a given score as its object's SpriteText.
 */
using UnityEngine;

public class C_ScorePanel2 : MonoBehaviour {

	public static C_ScorePanel2 m_Instance { get; private set; }

	void Awake () {
		m_Instance = this;
	}

	public void SetScore(int score)
	{
		GetComponent<SpriteText>().Text = string.Empty+score;
	}
}
