/*
 * Shows a benefit icon by switching on its type. For the Sprite type it casts to SpriteBenefitIcon
 * and sets the picture by sprite name; any other type leaves the picture as it was.
 */
using UnityEngine;

public class BenefitIconView : MonoBehaviour {
    [Tooltip("Picture describing the benefit.")]
    [SerializeField] UISprite benefitPicture;

    public void SetBenefitIcon(BenefitIcon benefitIcon) {
        BenefitIconType type = benefitIcon.BenefitIconType;
        switch (type) {
            case BenefitIconType.Sprite:
                benefitPicture.gameObject.SetActive(true);
                // The cast throws InvalidCastException if an icon of Sprite type is not a
                // SpriteBenefitIcon.
                var spriteBenefitIcon = (SpriteBenefitIcon)benefitIcon;
                benefitPicture.TrySetSpritePicture(spriteBenefitIcon.SpriteName);
                break;
        }
    }
}
