/*
 * Shows a trooper card with a health bar, a zero-health icon and an optional rating. The bar
 * displays lost health, not remaining health.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class UITrooperCardWithHealth : MonoBehaviour
{
    [SerializeField]
    private UITrooperCard trooperCard;

    [SerializeField]
    private UIProgressBar progressBar;

    [SerializeField]
    private GameObject zeroHealthIcon;

    [SerializeField]
    [Dranera.Utils.Unity.Editor.OptionalProperty]
    private UILabel ratingLabel;

    [SerializeField]
    [Dranera.Utils.Unity.Editor.OptionalProperty]
    private UILayout ratingLayout;

    public void Initialize(SoldierSignature signature, int rating, float healthPercentage)
    {
        trooperCard.Show(signature);
        // Health is clamped to 0..1 and inverted, so 0.3 health fills the bar to 0.7.
        SetProgressbarValue(1 - Mathf.Clamp01(healthPercentage));
        // The icon uses the unclamped value, so it shows only when health is approximately 0.
        zeroHealthIcon.SetActive(Mathf.Approximately(healthPercentage, 0));
        SetRating(rating);
    }

    private void SetHealthPrecentage(float health)
    {
        if (!this.IsDestroyed() && gameObject.activeInHierarchy)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", progressBar.value,
                "to", 1 - Mathf.Clamp01(health),
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutSine,
                "onupdate", "SetProgressbarValue"));
        }
        else
        {
            SetProgressbarValue(1 - Mathf.Clamp01(health));
        }
    }

    private void SetProgressbarValue(float value)
    {
        progressBar.value = value;
    }

    private void SetRating(int rating)
    {
        // Both rating references are optional and are skipped when unassigned.
        if (ratingLabel != null)
        {
            ratingLabel.text = rating.ToString();
        }

        if (ratingLayout != null)
        {
            ratingLayout.Reposition();
        }
    }
}
