/*
 * Plays three looping idle clips together on layer 0 at equal weight. Starting five seconds in, it
 * blends a one-shot attack clip on layer 1 every ten seconds.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class Blender : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Animation>()["Idle#1"].layer = 0;
		base.GetComponent<Animation>()["Idle#1"].weight = 0.3f;
		base.GetComponent<Animation>()["Idle#1"].wrapMode = WrapMode.Loop;
		base.GetComponent<Animation>()["Idle#1"].blendMode = AnimationBlendMode.Blend;
		// Play starts Idle#1 and stops the other clips on its layer. The other two idles are then
		// added with Blend, so all three run at once.
		base.GetComponent<Animation>().Play("Idle#1");
		base.GetComponent<Animation>()["Idle#2"].layer = 0;
		base.GetComponent<Animation>()["Idle#2"].weight = 0.3f;
		base.GetComponent<Animation>()["Idle#2"].wrapMode = WrapMode.Loop;
		base.GetComponent<Animation>().Blend("Idle#2");
		base.GetComponent<Animation>()["Idle#3"].layer = 0;
		base.GetComponent<Animation>()["Idle#3"].weight = 0.3f;
		base.GetComponent<Animation>()["Idle#3"].wrapMode = WrapMode.Loop;
		base.GetComponent<Animation>().Blend("Idle#3");
		// PlayAnim is looked up by name, so renaming the method stops the schedule.
		base.InvokeRepeating("PlayAnim", 5f, 10f);
	}
	
	private void PlayAnim()
	{
		base.GetComponent<Animation>()["Attack"].layer = 1;
		base.GetComponent<Animation>()["Attack"].weight = 0.9f;
		base.GetComponent<Animation>()["Attack"].wrapMode = WrapMode.Once;
		base.GetComponent<Animation>()["Attack"].blendMode = AnimationBlendMode.Blend;
		base.GetComponent<Animation>().Blend("Attack");
	}
}
