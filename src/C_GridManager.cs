using UnityEngine;

public class C_GridManager : MonoBehaviour {

	public static C_GridManager m_Instance { get; private set; }

	void Awake () {
		m_Instance = this;
	}

	/// <summary>
	/// A missed atom costs the notes of its step column; the column strip shows it.
	/// </summary>
	public void ClearColumn(int x)
	{
		for(int row=0; row<9; row++)
		{
			C_AudioManager.m_Instance.m_Sequence[row, x] = false;
		}
		C_ParticleManager.m_Instance.AddFx(new Vector3(x, 4, 1), 2);
	}
}
