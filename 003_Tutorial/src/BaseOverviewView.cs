/*
 * Button panel and chat for the military base overview. Each button's Click goes through a private
 * handler and an On method, which raises the matching public event only when it has subscribers.
 * The presenter can toggle the chest and recruitment buttons, the shop new-arrival indicator and
 * the chat.
 */
using System;
using UnityEngine;

public sealed class BaseOverviewView : MonoBehaviour
{
    [SerializeField]
    private MainChatView chatView;

    [SerializeField]
    private UIEventButton attackButton;

    [SerializeField]
    private UIEventButton recruitmentButton;

    [SerializeField]
    private UIEventButton chestsButton;

    [SerializeField]
    private UIEventButton shopButton;

    [SerializeField]
    private UIEventButton trooperListButton;

    [SerializeField]
    private UIEventButton inventoryButton;

    [SerializeField]
    private UINewArrivalIndicator shopIndicator;

    [SerializeField]
    private UITable buttonsTable;

    /// <summary>
    /// Raised with no arguments, and only when a handler is attached.
    /// </summary>
    public event Action AttackButtonClick;
    public event Action RecruitmentButtonClick;
    public event Action ShopButtonClick;
    public event Action ChestsButtonClick;
    public event Action TrooperListButtonClick;
    public event Action InventoryButtonClick;

    public bool IsChatExpanded
    {
        get { return chatView.IsExpanded; }
    }

    /// <summary>
    /// Button wiring happens in Start, so clicks before Start are not forwarded to the events.
    /// </summary>
    private void Start()
    {
        attackButton.Click += AttackButton_Click;
        recruitmentButton.Click += RecruitmentButton_Click;
        chestsButton.Click += ChestsButton_Click;
        shopButton.Click += ShopButton_Click;
        trooperListButton.Click += TrooperListButton_Click;
        inventoryButton.Click += InventoryButton_Click;
    }

    public void ShowChestsButton(bool show)
    {
        chestsButton.gameObject.SetActive(show);
        // Repositions the table after the button's active state changes, so the table lays out
        // again around the change.
        buttonsTable.Reposition();
    }

    public void ShowRecruitmentButton(bool show)
    {
        recruitmentButton.gameObject.SetActive(show);
        // Same relayout as for the chest button, after toggling recruitment.
        buttonsTable.Reposition();
    }

    public void ShowShopNewArrivalsIndication(bool show)
    {
        if (show)
        {
            shopIndicator.Show();
        }
        else
        {
            shopIndicator.Hide();
        }
    }

    public void ShowChat(bool show)
    {
        if (show)
        {
            chatView.Show();
        }
        else
        {
            chatView.Hide();
        }
    }

    private void ShopButton_Click()
    {
        OnShopButtonClick();
    }

    private void ChestsButton_Click()
    {
        OnChestsButtonClick();
    }

    private void AttackButton_Click()
    {
        OnAttackButtonClick();
    }

    private void RecruitmentButton_Click()
    {
        OnRecruitmentButtonClick();
    }

    private void TrooperListButton_Click()
    {
        OnTrooperListButtonClick();
    }

    private void InventoryButton_Click()
    {
        OnInventoryButtonClick();
    }

    private void OnChestsButtonClick()
    {
        // Checks for null so a click with no subscriber is ignored instead of throwing.
        if (ChestsButtonClick != null)
            ChestsButtonClick();
    }

    private void OnShopButtonClick()
    {
        if (ShopButtonClick != null)
            ShopButtonClick();
    }

    private void OnAttackButtonClick()
    {
        if (AttackButtonClick != null)
            AttackButtonClick();
    }

    private void OnRecruitmentButtonClick()
    {
        if (RecruitmentButtonClick != null)
            RecruitmentButtonClick();
    }

    private void OnTrooperListButtonClick()
    {
        if (TrooperListButtonClick != null)
            TrooperListButtonClick();
    }

    private void OnInventoryButtonClick()
    {
        if (InventoryButtonClick != null)
            InventoryButtonClick();
    }
}
