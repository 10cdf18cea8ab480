/*
 * Page that disables itself on Start. Selecting it while disabled shows a localized in-development
 * hint in white.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class UIEmptyPage : UIPage
{
    private void Start()
    {
        SetPageEnabled(false);
    }

    protected override void OnDisabledSelected()
    {
        ShowInDevelopmentHint();
    }

    private void ShowInDevelopmentHint()
    {
        string message = HintLocUtils.GetInDevelopmentHint();
        Singleton<UIHintController>.Instance.ShowHint(message, Constants.Colors.WHITE);
    }
}
