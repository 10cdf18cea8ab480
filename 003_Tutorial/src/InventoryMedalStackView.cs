/*
 * Wraps a generic item stack view for medals and adds a progress bar and an icon for the medal's
 * parts. Setup fills the stack view from the medal stack. It then sets the bar's text mask and
 * animated value to the part count out of AssembleItemsCount, and loads the part sprite scaled by
 * medalIconScale. Reset clears only the stack view, leaving the parts bar and icon as last set.
 */
using UnityEngine;

public class InventoryMedalStackView : MonoBehaviour
{
    [SerializeField]
    private InventoryItemStackView medalStackView;

    [SerializeField]
    private UIAnimatedProgressbar medalPartsProgress;

    [SerializeField]
    private UISprite medalPartIcon;

    /// <summary>
    /// Widget scale applied to the part icon after each sprite change; defaults to 0.5.
    /// </summary>
    [SerializeField]
    private float medalIconScale = 0.5f;

    public Medal Medal
    {
        get { return (Medal)this.medalStackView.InventoryItem; }
    }

    public int MedalsCount
    {
        get { return this.medalStackView.ItemsCount; }
    }

    public void Setup(InventoryMedalRepresentationData medalRepresentationData)
    {
        this.medalStackView.SetItemStack<Medal>(medalRepresentationData.MedalStack);

        InventoryItemStack<MedalPart> medalPartStack = medalRepresentationData.MedalPartStack;
        SetupMedalParts(medalPartStack.Item, medalPartStack.Count);
    }

    public void Reset()
    {
        this.medalStackView.ResetItemStack();
    }

    private void SetupMedalParts(MedalPart medalPart, int count)
    {
        string mask = this.GetMedalPartsProgressMask(medalPart.AssembleItemsCount);
        this.medalPartsProgress.SetTextMask(mask);
        // The bar animates to count out of AssembleItemsCount, the same maximum used in the mask.
        this.medalPartsProgress.SetValueAnimated(count, medalPart.AssembleItemsCount);

        medalPartIcon.TrySetSpritePicture(MedalUtils.GetSpriteName(medalPart), true);
        medalPartIcon.SetWidgetScale(this.medalIconScale);
    }

    private string GetMedalPartsProgressMask(int maxPartsAmount)
    {
        // For AssembleItemsCount 10 this gives "{0}/10"; the placeholder is left for the progress
        // bar to fill.
        return "{0}/" + maxPartsAmount;
    }
}
