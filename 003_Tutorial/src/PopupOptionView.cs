using System;
using UnityEngine;

/// <summary>
/// One option of an option popup: a green or a red button with the option's text. A tap raises
/// Selected (the popup closes as chosen, not cancelled), then runs the option's action, if it has one.
/// </summary>
public sealed class PopupOptionView : MonoBehaviour
{
    [SerializeField]
    private UIEventButton greenButton;

    [SerializeField]
    private UILabel greenButtonLabel;

    [SerializeField]
    private UIEventButton redButton;

    [SerializeField]
    private UILabel redButtonLabel;

    private PopupOptionInfo option;

    public event Action Selected;

    private void Awake()
    {
        greenButton.Click += Button_Click;
        redButton.Click += Button_Click;
    }

    public void Setup(PopupOptionInfo option)
    {
        AssertUtils.NotNull(option, "option");

        this.option = option;

        var isGreen = option.ButtonColor == PopupOptionInfo.ButtonColorType.Green;
        greenButton.gameObject.SetActive(isGreen);
        redButton.gameObject.SetActive(!isGreen);
        (isGreen ? greenButtonLabel : redButtonLabel).text = option.Shorthand;
    }

    private void Button_Click()
    {
        var handler = Selected;
        if (handler != null)
        {
            handler();
        }

        if (option != null && option.Action != null)
        {
            option.Action();
        }
    }
}
