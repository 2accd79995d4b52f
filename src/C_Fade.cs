using UnityEngine;

/// <summary>
/// Full-screen overlay that moves its colour to a target over a time; m_Done once it is there.
/// </summary>
public class C_Fade : MonoBehaviour {

	public static C_Fade m_Instance { get; private set; }

	public Color m_Color = new Color(0,0,0,0);
	public Color m_From;
	public Color m_Target;
	public float m_Time;
	public float m_Length;
	public bool m_Done = true;

	void Awake () {
		m_Instance = this;
	}

	public void StartFade(Color target, float seconds)
	{
		m_From = m_Color;
		m_Target = target;
		m_Length = seconds;
		m_Time = 0;
		m_Done = false;
		Fade();		// A fade of 0 seconds is there at once
	}

	void Update () {
		if(!m_Done)
		{
			m_Time += Time.deltaTime;
			Fade();
		}
	}

	void Fade()
	{
		if(m_Time >= m_Length)
		{
			m_Color = m_Target;
			m_Done = true;
		}
		else
		{
			m_Color = Color.Lerp(m_From, m_Target, m_Time / m_Length);
		}
		renderer.material.color = m_Color;
	}
}
