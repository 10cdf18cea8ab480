/*
 * Moves a slider toward a new normalized health value, along with an optional second glow slider
 * that is kept 0.02 below it. While the object is active in the hierarchy, a coroutine animates
 * the change over lerpTime seconds. Otherwise the value is set at once.
 */
using System.Collections;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class BattleSquadHealthBar : MonoBehaviour
{
    [SerializeField]
    private UISlider healthBar;

    [SerializeField]
    [OptionalProperty]
    private UISlider glowHealthBar;

    [SerializeField]
    private UILabel armyNameLabel;

    private float healthValue;
    private float SECOND_BAR_CORRECTION_COEFF = 0.02f;

    [SerializeField]
    private float lerpTime = 1f;

    public void SetName(string name)
    {
        armyNameLabel.text = name;
    }

    public void SetHealthValue(float healthValue)
    {
        this.healthValue = healthValue;
        // Unity cannot start coroutines on an inactive object, so an inactive bar jumps straight
        // to the value. StopAllCoroutines drops any earlier tween so that two animations never
        // write the slider together.
        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(ChangeValueCoroutine());
        }
        else
        {
            healthBar.value = healthValue;
            if (glowHealthBar)
            {
                glowHealthBar.value = healthBar.value - SECOND_BAR_CORRECTION_COEFF;
            }
        }
    }

    private IEnumerator ChangeValueCoroutine()
    {
        // The tween starts from the slider's current value, which may be mid-animation, so a new
        // call continues from wherever the previous tween stopped.
        var from = healthBar.value;
        var to = healthValue;

        var t = 0f;
        while (t < lerpTime)
        {
            healthBar.value = Mathf.Lerp(@from, to, t / lerpTime);
            if (glowHealthBar)
            {
                glowHealthBar.value = healthBar.value - SECOND_BAR_CORRECTION_COEFF;
            }

            yield return null;

            // Time advances after the yield, so the first frame shows exactly the from value. The
            // assignment after the loop lands on the target even when t overshoots lerpTime.
            t += Time.deltaTime;
        }

        healthBar.value = to;
        if (glowHealthBar)
        {
            glowHealthBar.value = healthBar.value - SECOND_BAR_CORRECTION_COEFF;
        }
    }
}
