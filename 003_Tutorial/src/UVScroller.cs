/*
 * Scrolls a texture offset on every target renderer each LateUpdate, at a speed in UV units per
 * second.
 */
using UnityEngine;

/// <summary>Scrolls the texture UVs of the target renderer </summary>
public sealed class UVScroller : MonoBehaviour
{
	[SerializeField]
	private Renderer[] targets;
	[SerializeField]
	private Vector2 scrollingSpeed = new Vector2(1, 0);
	[SerializeField]
	private string textureName = "_MainTex";

	private Vector2 uvOffset = Vector2.zero;

	public void SetScrollingSpeed(Vector2 speed)
	{
		this.scrollingSpeed = speed;
	}

	private void LateUpdate()
	{
		// The offset grows without bound. For example, a speed of (1,0) adds 0.5 in half a second.
		this.uvOffset += this.scrollingSpeed * Time.deltaTime;
		for (int i = 0; i < this.targets.Length; i++)
		{
			var target = this.targets[i];
			// Renderer.material gives each renderer its own material instance.
			target.material.SetTextureOffset(this.textureName, this.uvOffset);
		}
	}
}
