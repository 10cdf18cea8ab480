/*
 * VisualFx that plays its ScreenFlash without destroying it, so the flash can be replayed.
 */
using UnityEngine;

public sealed class ScreenFlashFx : VisualFx
{
	[Tooltip("Object responsible for visualizing of screen flash.")]
	[SerializeField]
	private ScreenFlash flash;
	
	public override void Play()
	{
		flash.Flash(false);
	}
}
