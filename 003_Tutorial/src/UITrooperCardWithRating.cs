/*
 * Shows a trooper card and writes its rating into a label, then re-runs the rating layout. Either
 * reference may be unassigned and is then skipped.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class UITrooperCardWithRating : MonoBehaviour
{
    [SerializeField]
    private UITrooperCard trooperCard;

    [SerializeField]
    private UILabel ratingLabel;

    [SerializeField]
    private UILayout ratingLayout;

    public void Initialize(SoldierSignature signature, int rating)
    {
        trooperCard.Show(signature);
        SetRating(rating);
    }

    private void SetRating(int rating)
    {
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
