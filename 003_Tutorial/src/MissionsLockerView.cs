/*
 * Shows or hides a panel that gives the localized level needed to unlock missions.
 */
using UnityEngine;

public class MissionsLockerView : MonoBehaviour
{
    [SerializeField]
    private UICenterWidgets centerWidgets;

    [SerializeField]
    private UILabel descriptionLabel;

    public void ShowLocker(int requiredLevel)
    {
        gameObject.SetActive(true);
        var format = Loc.GetTranslation("ScenariosScreen", "RequiredLevelUnreachedText");
        // Shows requiredLevel + 1, so a value of 4 is displayed as 5.
        descriptionLabel.text = string.Format(format, requiredLevel + 1);
        centerWidgets.Reposition();
    }

    public void HideLocker()
    {
        gameObject.SetActive(false);
    }
}
