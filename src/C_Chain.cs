using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A chain of atoms linked by the player. Once started it pops one atom on each beat, and is empty
/// again after the last.
/// </summary>
public class C_Chain : MonoBehaviour {

	public GameObject[] m_Chain;
	public int m_MaxChainLength = 10;		// Particle types 10..19 pop chains of 1..10
	public int m_CurrChainLength;
	public bool m_Banging;
	public int m_BangIndex;					// The next atom to pop

	public void Init()
	{
		m_Chain = new GameObject[m_MaxChainLength];
		m_CurrChainLength = 0;
		m_Banging = false;
		m_BangIndex = 0;
	}

	// C_Player counts the atom in m_CurrChainLength after this
	public void AddAtom(GameObject gob)
	{
		m_Chain[m_CurrChainLength] = gob;
	}

	public void StartBanging()
	{
		if(m_CurrChainLength > 0 && !m_Banging)
		{
			m_Banging = true;
			m_BangIndex = 0;
		}
	}

	public void BangNext()
	{
		if(!m_Banging)
			return;
		GameObject gob = m_Chain[m_BangIndex];
		m_BangIndex++;
		if(gob)
			Pop(gob.GetComponent<C_Atom>());
		if(m_BangIndex >= m_CurrChainLength)
			Init();
	}

	void Pop(C_Atom atom)
	{
		Vector3 pos = atom.transform.position;
		C_AudioManager.m_Instance.PlayCoreAudio(0, false);
		for(int i=0; i<5; i++)
			C_ParticleManager.m_Instance.AddFx(pos, 8);
		// Later atoms of the chain send more score to the bar
		for(int i=0; i<m_BangIndex; i++)
			C_ParticleManager.m_Instance.AddFx(pos, 0);
		atom.m_ClearMe = true;

		List<GameObject> atoms = C_AtomManager.m_Instance.m_AtomList;
		if(atom.m_Type == 7)
		{
			C_AtomManager.m_Instance.DestroyAll();
			return;
		}
		foreach(GameObject gob in atoms)
		{
			C_Atom other = gob.GetComponent<C_Atom>();
			Vector3 away = gob.transform.position - pos;
			if(atom.m_Type == 5 && other != atom && away.magnitude < 3)
			{
				// Bomb: blown up or sideways, so they leave by the top or the sides
				away.y = Mathf.Abs(away.y);
				other.m_Vel = away.normalized * 10;
			}
			else if(atom.m_Type == 6 && other.m_Vel.y < 0)
			{
				// Teleport: falling atoms go back up to the drop height
				gob.transform.position = new Vector3(gob.transform.position.x, 12, gob.transform.position.z);
			}
			else if(other.m_Type < 5 && (atom.m_Type == 8 || atom.m_Type >= 10))
			{
				// Shuffle gives a random colour, makers 10..12 give colour 0..2
				other.m_Type = other.m_ColorType = atom.m_Type == 8 ? Random.Range(0,4) : atom.m_Type - 10;
			}
		}
	}

	/// <summary>
	/// Drops atoms destroyed meanwhile from a chain being built, and draws the chain through its atoms.
	/// </summary>
	public void UpdateChain()
	{
		if(!m_Banging)
		{
			int kept = 0;
			for(int i=0; i<m_CurrChainLength; i++)
			{
				if(m_Chain[i])
					m_Chain[kept++] = m_Chain[i];
			}
			m_CurrChainLength = kept;
		}
		LineRenderer line = GetComponent<LineRenderer>();
		line.SetVertexCount(m_CurrChainLength - m_BangIndex);
		for(int i=m_BangIndex; i<m_CurrChainLength; i++)
		{
			if(m_Chain[i])
				line.SetPosition(i - m_BangIndex, m_Chain[i].transform.position);
		}
	}
}
