using UnityEngine;

/// <summary>
/// One part of a shown reward (a resource amount, an item, a recruit). It appears either with its
/// own animation or at once in its final look.
/// </summary>
public abstract class RewardComponentView : MonoBehaviour
{
    public void Show(bool animated)
    {
        gameObject.SetActive(true);
        if (animated)
        {
            ShowValueAnimated();
        }
        else
        {
            ShowValueImmediately();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    protected abstract void ShowValueAnimated();

    protected abstract void ShowValueImmediately();
}
