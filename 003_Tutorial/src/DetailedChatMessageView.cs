/*
 * Fills one entry of the detailed chat with avatar, background color, name, message text and
 * relative time, and sizes the text label to the space available. Setup must run before
 * UpdateTimeLabel, which reads the stored message.
 */
using UnityEngine;

public sealed class DetailedChatMessageView : MonoBehaviour
{
    private const int MAX_TEXT_WIDTH_OFFSET = 320;
    [SerializeField]
    private UISprite avatarPicture;
    [SerializeField]
    private UISprite avatarBackground;
    [SerializeField]
    private UILabel textLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UIEffectSequencePlayback sequencePlayback;
    [SerializeField]
    private UILayout messageLayout;
    private ChatMessage chatMessage;

    public void Setup(ChatMessage chatMessage, int maxWidth)
    {
        this.chatMessage = chatMessage;

        this.SetupMessage(chatMessage, maxWidth);

        this.avatarPicture.TrySetSpritePicture(chatMessage.Avatar.AvatarName);
        this.avatarBackground.SetColorAndSaveAlpha(chatMessage.Avatar.Rarity.GetColor());

        this.nameLabel.text = chatMessage.UserName;
        this.timeLabel.text = chatMessage.Time.ToLocalizedTimeAgoFormat();
        this.messageLayout.Reposition();
    }

    /// <summary>
    /// With instant true the effect sequence is played and finished at once. Otherwise it plays
    /// normally.
    /// </summary>
    public void Show(bool instant)
    {
        if (instant)
        {
            this.sequencePlayback.Play();
            this.sequencePlayback.FinishImmediately();
        }
        else
        {
            this.sequencePlayback.Play();
        }
    }

    /// <summary>
    /// Restores the free-resize mode that SetupMessage may have switched to ResizeHeight.
    /// </summary>
    public void Hide()
    {
        this.textLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
    }

    public void UpdateTimeLabel()
    {
        this.timeLabel.text = this.chatMessage.Time.ToLocalizedTimeAgoFormat();
    }

    /// <summary>
    /// UpdateNGUIText loads the label settings before NGUIText measures the single-line size. The
    /// limit is maxWidth minus 320, e.g. 1000 gives 680. If the text is wider, the width is fixed
    /// to the limit and the height grows so the text wraps, then the width shrinks to the printed
    /// width. Otherwise the width equals the measured single-line width.
    /// </summary>
    private void SetupMessage(ChatMessage chatMessage, int maxWidth)
    {
        var textMaxWidth = maxWidth - MAX_TEXT_WIDTH_OFFSET;
        textLabel.text = chatMessage.Message;
        this.textLabel.UpdateNGUIText();
        var messageSizeText = NGUIText.CalculatePrintedSize(chatMessage.Message);

        if (messageSizeText.x > textMaxWidth)
        {
            this.textLabel.width = textMaxWidth;
            this.textLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            this.textLabel.width = (int)textLabel.printedSize.x;
        }
        else
        {
            this.textLabel.width = (int)messageSizeText.x;
            this.textLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        }
    }
}
