/*
 * Shows a draft card's sprite and, when the count is positive, a count label. The one-argument
 * Setup passes zero, so it always hides the label.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class DraftCardIconView : MonoBehaviour
{
    [SerializeField]
    private UISprite iconSprite;

    [SerializeField]
    private UILabel countLabel;

    public void Setup(DraftCardName draftCardName)
    {
        Setup(draftCardName, 0);
    }

    public void Setup(DraftCardName draftCardName, int count)
    {
        SetupPicture(draftCardName);
        SetupCountLabel(count);
    }

    private void SetupPicture(DraftCardName draftCardName)
    {
        iconSprite.TrySetSpritePicture(DraftCardUtils.GetSpriteName(draftCardName), false);
    }

    private void SetupCountLabel(int count)
    {
        // Zero or negative counts hide the label instead of showing "0". For example, Setup(name,
        // 3) shows "3" and Setup(name) hides it.
        if (count > 0)
        {
            countLabel.text = count.ToString();
            countLabel.gameObject.SetActive(true);
        }
        else
        {
            countLabel.gameObject.SetActive(false);
        }
    }
}
