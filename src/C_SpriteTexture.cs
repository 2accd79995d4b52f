using UnityEngine;

/// <summary>
/// Shows one cell of an 8x8 texture atlas, and eases its scale to m_TargetScale.
/// </summary>
public class C_SpriteTexture : MonoBehaviour {

	public int m_Sprite;
	public float m_Scaler = 1;
	public float m_TargetScale = 1;

	// Cells count from the top left, row by row
	public void SetSprite(int i)
	{
		m_Sprite = i;
		renderer.material.SetTextureScale("_MainTex", new Vector2(0.125f, 0.125f));
		renderer.material.SetTextureOffset("_MainTex", new Vector2((i%8)*0.125f, (7-i/8)*0.125f));
	}

	void Update () {
		m_Scaler += (m_TargetScale - m_Scaler) * 5 * Time.deltaTime;
		transform.localScale = new Vector3(m_Scaler, m_Scaler, 1);
	}
}
