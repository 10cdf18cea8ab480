/*
 * Renders one chat message into a single label as a colour-tagged user name followed by the
 * message text. Each mask wraps a format placeholder in a colour tag. For example, user "Ann"
 * saying "hi" gives "[ffe13cff]Ann: [ffffff]hi".
 */
using UnityEngine;

public class ChatMessageView : MonoBehaviour
{
    [SerializeField]
    protected UILabel textLabel;

    public void Setup(ChatMessage message)
    {
        string formattedUserName = string.Format(GetUserNameTextMask(), message.UserName);
        string formattedMessageText = string.Format(GetMessageTextMask(), message.Message);

        textLabel.text = formattedUserName + formattedMessageText;
    }

    private string GetAllianceNameTextMask()
    {
        const char Space = ' ';
        const string TextColor = "[5bb9f1ff]";
        return TextColor + "={0}=" + Space;
    }

    private string GetUserNameTextMask()
    {
        const char Space = ' ';
        const string TextColor = "[ffe13cff]";
        return TextColor + "{0}:" + Space;
    }

    private string GetMessageTextMask()
    {
        const string TextColor = "[ffffff]";
        return TextColor + "{0}";
    }
}
