using UnityEngine;

/// <summary>
/// The blurred backdrop behind screens and pop-ups that ask for one. Each Show is paired with a
/// Hide; the backdrop stays while any requester still shows it.
/// </summary>
public sealed class BlurredBackground : Singleton<BlurredBackground>
{
    [SerializeField]
    [Tooltip("Object that draws the blurred backdrop.")]
    private GameObject background;

    private int showRequests;

    protected override void Awake()
    {
        base.Awake();
        background.SetActive(false);
    }

    public void Show()
    {
        showRequests++;
        background.SetActive(true);
    }

    public void Hide()
    {
        if (showRequests == 0)
        {
            return;
        }

        showRequests--;
        if (showRequests == 0)
        {
            background.SetActive(false);
        }
    }
}
