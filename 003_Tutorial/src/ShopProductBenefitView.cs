/*
 * Renders one ShopProductBenefit. It sets the name, background colour and icon. It then chooses
 * between two description labels and shows or hides the compensation picture and amount, depending
 * on whether the amount is positive. Every toggled element is set on each call, so a reused view
 * does not keep the previous benefit's compensation state.
 */
using UnityEngine;

public class ShopProductBenefitView : MonoBehaviour {
    [Tooltip("Background sprite of the view.")]
    [SerializeField] UISprite backgroundSprite;

    [Tooltip("Label showing the short-hand of the shop product benefit.")]
    [SerializeField] UILabel benefitNameLabel;

    [Tooltip("Label showing the description of the shop product benefit, when player has compensation for acquiring of a shop product.")]
    [SerializeField] UILabel benefitDescriptionWithCompensation;
    [Tooltip("Label showing the description of the shop product benefit, when player doesn't have any compensation for acquiring of a shop product.")]
    [SerializeField] UILabel benefitDescriptionNoCompensation;

    [Tooltip("Icon view of describing the benefit.")]
    [SerializeField] BenefitIconView benefitIconView;

    [Tooltip("Scale of the picture describing resource of compensation for acquiring of a shop product.")]
    [SerializeField] float compensationResourcePictureScale = 0.8f;
    [Tooltip("Picture describing resource of compensation for acquiring of a shop product.")]
    [SerializeField] UISprite compensationResourcePicture;
    [Tooltip("Label showing the amount of compensation for acquiring of a shop product.")]
    [SerializeField] UILabel compensationAmountLabel;

    public void Setup(ShopProductBenefit benefit, Color backgroundColor) {
        benefitNameLabel.text = benefit.Name;
        backgroundSprite.color = backgroundColor;

        benefitIconView.SetBenefitIcon(benefit.BenefitIcon);

        // Only a positive amount counts, so zero or negative amounts hide the compensation.
        bool hasCompensation = benefit.CompensationAmount > 0;
        ShowDescription(benefit.Description, hasCompensation);
        if (hasCompensation) {
            ShowCompensation(benefit);
        }
        else {
            HideCompensation();
        }
    }

    void ShowDescription(string benefitDescription, bool hasCompensation) {
        // Exactly one of the two description labels is active, chosen by hasCompensation.
        benefitDescriptionNoCompensation.gameObject.SetActive(!hasCompensation);
        benefitDescriptionWithCompensation.gameObject.SetActive(hasCompensation);

        // Both labels receive the text, whichever of them is visible.
        benefitDescriptionWithCompensation.text = benefitDescription;
        benefitDescriptionNoCompensation.text = benefitDescription;
    }

    void ShowCompensation(ShopProductBenefit benefit) {
        // Picture depends only of type of a shop product compensation (hardcurrency).
        compensationResourcePicture.gameObject.SetActive(true);
        // The scale comes from compensationResourcePictureScale, which is 0.8 unless set in the
        // inspector.
        compensationResourcePicture.SetWidgetScale(compensationResourcePictureScale);

        // Amount of a compensation.
        compensationAmountLabel.gameObject.SetActive(true);
        // For example, an amount of 50 shows "+50".
        compensationAmountLabel.text = "+" + benefit.CompensationAmount;
    }

    /// <summary>
    /// Hides both compensation widgets, which is used when the amount is not positive.
    /// </summary>
    void HideCompensation() {
        compensationResourcePicture.gameObject.SetActive(false);
        compensationAmountLabel.gameObject.SetActive(false);
    }
}
