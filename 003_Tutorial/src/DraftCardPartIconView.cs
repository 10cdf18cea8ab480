/*
 * Shows the sprite for one draft card part, looked up by its name through DraftCardUtils.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class DraftCardPartIconView : MonoBehaviour
{
    [SerializeField]
    private UISprite iconSprite;

    public void Setup(DraftCardPartName draftCardPartName)
    {
        iconSprite.TrySetSpritePicture(DraftCardUtils.GetSpriteName(draftCardPartName), false);
    }
}
