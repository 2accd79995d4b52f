/*
 * Spawns named text objects from a template under itself at a given point, and destroys each after
 * its given time.
 */
using UnityEngine;

public class C_TextEmoteManager : MonoBehaviour {

	public static C_TextEmoteManager m_Instance { get; private set; }

	public GameObject m_EmotePrefab;

	void Awake () {
		m_Instance = this;
	}

	/// <summary>
	/// Shows text at pos for the given seconds.
	/// </summary>
	public void AddEmote(Vector3 pos, string text, float seconds)
	{
		GameObject gob = Instantiate(m_EmotePrefab, pos, Quaternion.identity) as GameObject;
		gob.transform.parent = transform;
		gob.name = "P_Emote";
		gob.GetComponent<SpriteText>().Text = text;
		// The removal is timed in scaled game time.
		Destroy(gob, seconds);
	}
}
