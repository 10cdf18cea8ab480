/*
 * Plays string-keyed SFX through the shared AudioController from one of five inspector-assigned
 * transforms, with one public entry point per transform so that a caller passing only a key can
 * still choose the source.
 */
using UnityEngine;

public class AnimationSfxTrigger : MonoBehaviour
{
	[SerializeField]
	private Transform source1;

	[SerializeField]
	private Transform source2;

	[SerializeField]
	private Transform source3;

	[SerializeField]
	private Transform source4;

	[SerializeField]
	private Transform source5;

	public void PlaySFXWithKey1(string key)
	{
		this.PlaySfx(key, this.source1);
	}

	public void PlaySFXWithKey2(string key)
	{
		this.PlaySfx(key, this.source2);
	}

	public void PlaySFXWithKey3(string key)
	{
		this.PlaySfx(key, this.source3);
	}

	public void PlaySFXWithKey4(string key)
	{
		this.PlaySfx(key, this.source4);
	}

	public void PlaySFXWithKey5(string key)
	{
		this.PlaySfx(key, this.source5);
	}

	/// <summary>
	/// An unassigned or destroyed Transform compares equal to null under Unity's ==, and then the
	/// overload without a transform is used.
	/// </summary>
	private void PlaySfx(string key, Transform source)
	{
		if (source != null)
		{
			PersistentGenericSingleton<AudioController>.Instance.PlaySfx(key, source);
		}
		else
		{
			PersistentGenericSingleton<AudioController>.Instance.PlaySfx(key);
		}
	}
}
