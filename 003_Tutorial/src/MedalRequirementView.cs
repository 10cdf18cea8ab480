/*
 * Shows one medal requirement as the medal's icon plus a "count/required" label. The count is
 * tinted with the bad color while it is below the requirement and with the good color otherwise.
 * Clicking the view shows a localized hint about needing medals to rank up.
 */
using UnityEngine;

public class MedalRequirementView : MonoBehaviour
{
    [SerializeField]
    private UISprite medalIconSprite;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private Color goodColor = Color.green;
    [SerializeField]
    private Color badColor = Color.red;

    /// <summary>
    /// Assumes both serialized references are assigned; the icon is set first, then the label.
    /// </summary>
    public void Setup(Medal medal, int count, int required)
    {
        SetupMedalIcon(medal);
        SetupLabels(count, required);
    }

    private void SetupMedalIcon(Medal medal)
    {
        medalIconSprite.TrySetSpritePicture(MedalUtils.GetSpriteName(medal), false);
    }

    private void SetupLabels(int count, int required)
    {
        // The label's own current color is captured as a hex string so the markup can switch back
        // to it for the "/required" part after the tinted count.
        string defaultColor = ColorUtility.ToHtmlStringRGBA(countLabel.color);
        string goodColor = ColorUtility.ToHtmlStringRGBA(this.goodColor);
        string badColor = ColorUtility.ToHtmlStringRGBA(this.badColor);
        // For example, count 2 and required 3 gives "[bad]2[default]/3", while count 3 or more
        // uses the good color; equality counts as met.
        countLabel.text = string.Format("[{2}]{0}[{3}]/{1}", count, required, count < required ? badColor : goodColor, defaultColor);
    }

    private void OnClick()
    {
        string text = Loc.GetTranslation("SoldierPreviewScreen", "MedalsRankUpHint");

        UIHintController hintController = Singleton<UIHintController>.Instance;
        hintController.ShowHint(text, Constants.Colors.WHITE);
    }
}
