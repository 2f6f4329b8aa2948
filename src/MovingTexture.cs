/*
 * Scrolls a texture on one material of this renderer by uvAnimationRate units per second. The
 * offset is applied after Update each frame.
 */
using UnityEngine;

[System.Serializable]
public class MovingTexture : MonoBehaviour
{

	public int materialIndex = 1;
	public Vector2 uvAnimationRate = new Vector2 (1.0f, 0.0f);
	public string textureName = "_MainTex";
	public Vector2 uvOffset = Vector2.zero;

	public virtual  void LateUpdate () 
	{
		// The offset keeps growing while the renderer is hidden, so scrolling continues from the
		// right place when it is shown again.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if (renderer.enabled)
		{
			renderer.materials[materialIndex].SetTextureOffset (textureName, uvOffset);
		}
	}
	
	public virtual  void  Main (){}
}
