/*
 * Shows or hides a new-arrival marker by toggling an optional game object and playing or stopping
 * an optional control animation.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;
using Dranera.Utils.Unity;

public class UINewArrivalIndicator : MonoBehaviour
{
    [OptionalProperty]
    [SerializeField]
    private GameObject indicatorObject;

    [OptionalProperty]
    [SerializeField]
    private UIControlAnimation controlAnimation;

    public void Show()
    {
        ToggleIndicatorObject(true);
        ToggleControlAnimation(true);
    }

    public void Hide()
    {
        ToggleIndicatorObject(false);
        ToggleControlAnimation(false);
    }

    private void ToggleIndicatorObject(bool toggle)
    {
        if (indicatorObject != null)
        {
            indicatorObject.SetActive(toggle);
        }
    }

    private void ToggleControlAnimation(bool toggle)
    {
        // The null checks let a prefab use only the object, only the animation, or neither.
        if (controlAnimation != null)
        {
            if (toggle)
            {
                controlAnimation.Play();
            }
            else
            {
                controlAnimation.Stop();
            }
        }
    }
}
