/*
 * Switches the chat HUD between the collapsed and expanded views, with a background transition
 * driving the change. A toggle flips isExpanded, activates the target view and starts the
 * background show or hide. The transition's Shown or Hidden callback then deactivates the other
 * view, shows the target view and swaps the background sprite and color. Event handlers are
 * attached only between Show and Hide.
 */
using System.Collections;
using UnityEngine;

public class MainChatView : MonoBehaviour
{
    private const string COLLAPSED_CHAT_BACKGROUND_SPRITE_NAME = "HudButtonBackground";
    private const string EXPANDED_CHAT_BACKGROUND_SPRITE_NAME = "PanelsBackground";
    [SerializeField]
    private UITransition backgroundTransition;
    [SerializeField]
    private ExpandedChatView expandedChatView;
    [SerializeField]
    private CollapsedChatView collapsedChatView;
    [SerializeField]
    private UIEventButton chatButton;
    [SerializeField]
    private UISprite background;
    [SerializeField]
    private GameObject contentRoot;
    /// <summary>
    /// Holds the target state chosen at toggle time, not whether the transition has finished.
    /// </summary>
    private bool isExpanded;
    private readonly Color collapsedChatBackgroundColor = new Color(1f, 1f, 1f, 1f);
    private readonly Color expandedChatBackgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.55f);

    public bool IsExpanded
    {
        get { return this.isExpanded; }
    }

    private void Start()
    {
        this.isExpanded = false;
    }

    public void Show()
    {
        this.AddEventHandlers();
        this.contentRoot.SetActive(true);
        StartCoroutine(UpdateBackground());
    }

    public void Hide()
    {
        this.RemoveEventHandlers();
        this.contentRoot.SetActive(false);
    }

    private void AddEventHandlers()
    {
        this.chatButton.Click += this.ChatButton_Click;
        this.backgroundTransition.Shown += this.BackgroundTransition_Shown;
        this.backgroundTransition.Hidden += this.BackgroundTransition_Hidden;
        this.expandedChatView.CloseButtonClick += this.ExpandedChatView_CloseButtonClick;
        this.collapsedChatView.NeedExpandChat += this.CollapsedChatView_NeedExpandChat;
    }

    private void RemoveEventHandlers()
    {
        this.chatButton.Click -= this.ChatButton_Click;
        this.backgroundTransition.Shown -= this.BackgroundTransition_Shown;
        this.backgroundTransition.Hidden -= this.BackgroundTransition_Hidden;
        this.expandedChatView.CloseButtonClick -= this.ExpandedChatView_CloseButtonClick;
        this.collapsedChatView.NeedExpandChat -= this.CollapsedChatView_NeedExpandChat;
    }

    /// <summary>
    /// Example from collapsed: isExpanded becomes true, the expanded object is activated, the
    /// collapsed view hides and the background show starts; BackgroundTransition_Shown later shows
    /// the expanded view.
    /// </summary>
    private void ToggleChatView()
    {
        this.isExpanded = !this.isExpanded;

        if (this.isExpanded)
        {
            this.expandedChatView.gameObject.SetActive(true);
            this.collapsedChatView.Hide();
            this.backgroundTransition.Show();
        }
        else
        {
            this.collapsedChatView.gameObject.SetActive(true);
            this.expandedChatView.Hide();
            this.backgroundTransition.Hide();
        }
    }

    /// <summary>
    /// After the end of the frame it forces the collapsed state: background hidden with true
    /// passed, expanded view hidden and deactivated, collapsed view activated and shown.
    /// </summary>
    private IEnumerator UpdateBackground()
    {
        yield return new WaitForEndOfFrame();

        this.isExpanded = false;

        this.backgroundTransition.Hide(true);
        this.expandedChatView.Hide();
        this.collapsedChatView.gameObject.SetActive(true);
        this.collapsedChatView.Show();
        this.expandedChatView.gameObject.SetActive(false);
    }

    private void ExpandedChatView_CloseButtonClick()
    {
        // Unlike the other two triggers, this one toggles without checking whether the transition
        // is in progress.
        this.ToggleChatView();
    }

    private void ChatButton_Click()
    {
        // Clicks are ignored while the background transition runs, so two toggles cannot overlap.
        if (!this.backgroundTransition.IsInProgress)
        {
            this.ToggleChatView();
        }
    }

    private void CollapsedChatView_NeedExpandChat()
    {
        if (!this.backgroundTransition.IsInProgress)
        {
            this.ToggleChatView();
        }
    }

    private void BackgroundTransition_Shown()
    {
        // Runs when expanding completes; the collapsed view is switched off only now, after its
        // hide was started in ToggleChatView.
        this.collapsedChatView.gameObject.SetActive(false);
        this.expandedChatView.Show();
        this.background.spriteName = EXPANDED_CHAT_BACKGROUND_SPRITE_NAME;
        this.background.color = this.expandedChatBackgroundColor;
    }

    private void BackgroundTransition_Hidden()
    {
        // Runs when collapsing completes, the mirror image of BackgroundTransition_Shown.
        this.expandedChatView.gameObject.SetActive(false);
        this.collapsedChatView.Show();
        this.background.spriteName = COLLAPSED_CHAT_BACKGROUND_SPRITE_NAME;
        this.background.color = this.collapsedChatBackgroundColor;
    }
}
