using UnityEngine;

/// <summary>
/// One level's settings, read through C_Persist.ReturnLevel().
/// </summary>
public class C_LevelDesc : MonoBehaviour {

	public string m_LevelName;
	public int m_TargetScore;			// Notes in the sequence to reach by the last bar

	// Percent chances of each colour, taken in this order
	public int m_RedChance;
	public int m_GreenChance;
	public int m_BlueChance;
	public int m_WhiteChance;

	public int[] m_Specials = new int[0];		// Atom types dropped as specials after bar 4
	public int m_SpecialFrequency;				// Drops between two specials

	public float m_Velocity;			// Negative: atoms fall
	public float m_DropInterval;
}
