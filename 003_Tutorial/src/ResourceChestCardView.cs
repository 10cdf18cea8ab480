/*
 * Card for a currency reward. It shows its count as "+N" and plays the cash collect sound for Cash
 * and the gold sound for any other resource type.
 */
using Dranera.Unity.Extension;

public class ResourceChestCardView : ChestCardView
{
    private VisualizableRewardComponent resourceType;

    public void Setup(string iconName, string name, int count, VisualizableRewardComponent resourceType)
    {
        base.Setup(iconName, name, count);
        // Stored after the base setup; only PlayCollectSFX reads it.
        this.resourceType= resourceType;
    }

    protected override string GetCountFormat()
    {
        return @"+{0}";
    }

    protected override void PlayCollectSFX()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(resourceType == VisualizableRewardComponent.Cash ? AudioKeys.UISfx.CollectCash : AudioKeys.UISfx.CollectGold);
    }
}
