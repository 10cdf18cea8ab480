/*
 * Shows one resource of a reward. Setup stores the amount, sets the icon and resets the label to
 * 0; the base class's Show then counts the label up to the amount or sets it at once. Both paths
 * first stop any running count, so two coroutines never write the label.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A resource part of a reward: its icon and an amount that counts up when animated.
/// </summary>
public sealed class ResourceRewardComponentView : RewardComponentView
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel amountLabel;

    [Tooltip("Time in which the amount counts up.")]
    [SerializeField]
    private float countDuration = 0.5f;

    private int amount;
    private Coroutine countCoroutine;

    public void Setup(VisualizableRewardComponent component, int amount)
    {
        this.amount = amount;
        icon.TrySetSpritePicture(component.GetSpriteName());
        SetAmountLabel(0);
    }

    protected override void ShowValueAnimated()
    {
        StopCounting();
        countCoroutine = StartCoroutine(CountCoroutine());
    }

    protected override void ShowValueImmediately()
    {
        StopCounting();
        SetAmountLabel(amount);
    }

    private IEnumerator CountCoroutine()
    {
        // With amount 200 and duration 0.5, the label reads 100 at 0.25 s. The loop stops short of
        // the end, hence the final assignment after it.
        for (float time = 0f; time < countDuration; time += Time.deltaTime)
        {
            SetAmountLabel(Mathf.RoundToInt(amount * time / countDuration));
            yield return null;
        }

        SetAmountLabel(amount);
        countCoroutine = null;
    }

    private void StopCounting()
    {
        if (countCoroutine != null)
        {
            StopCoroutine(countCoroutine);
            countCoroutine = null;
        }
    }

    private void SetAmountLabel(int value)
    {
        amountLabel.text = value.ToString();
    }
}
