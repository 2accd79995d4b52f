using UnityEngine;

/// <summary>
/// Follows the mouse; red after an atom of the wrong colour until Fire1 is let go.
/// </summary>
public class C_CrossHair : MonoBehaviour {

	public static C_CrossHair m_Instance { get; private set; }

	public bool m_IsValid = true;

	void Awake () {
		m_Instance = this;
	}

	void Update () {
		Vector3 pos = C_Player.m_Instance.m_pC_Camera.ScreenPointToRay(Input.mousePosition).origin;
		transform.position = new Vector3(pos.x, pos.y, 0);
		if(!Input.GetButton("Fire1"))
		{
			m_IsValid = true;
		}
		renderer.material.color = m_IsValid ? Color.white : Color.red;
	}
}
