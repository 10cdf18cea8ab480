/*
 * Shows a soldier's rank icon and localized rank name, optionally playing a rank-up effect. Its
 * button opens the rank info popup. The click handler is attached in OnEnable and detached in
 * OnDisable, so enabling the view repeatedly never stacks handlers.
 */
using Dranera.Troopers.Common;
using UnityEngine;
using Dranera.Utils.Unity;

public sealed class SoldierRankView : MonoBehaviour
{
    [SerializeField]
    private UISprite rankIcon;
    [SerializeField]
    private UILabel rankLabel;
    [SerializeField]
    private UIEventButton button;
    [SerializeField]
    private UIControlAnimation rankUpFx;

    private void OnEnable()
    {
        AddEventHandlers();
    }

    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    /// <summary>
    /// The effect plays only when animate is true; the icon and name are set in both cases.
    /// </summary>
    public void Show(SoldierRank soldierRank, bool animate)
    {
        rankIcon.TrySetSpritePicture(SoldierUtils.GetSpriteName(soldierRank), false);
        rankLabel.text = SoldierLocUtils.GetLocalizedName(soldierRank);

        if (animate)
        {
            rankUpFx.Play();
        }
    }

    private void AddEventHandlers()
    {
        button.Click += Button_Click;
    }

    private void RemoveEventHandlers()
    {
        button.Click -= Button_Click;
    }

    private void Button_Click()
    {
        PopupManager.ShowRankInfo();
    }
}
