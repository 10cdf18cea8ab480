/// <summary>
/// Effect that, when applied, adds its fixed value to the target soldier's action points and then
/// raises Applied.
/// </summary>
public class ActionPointsBonusEffect : AnimatedSoldierEffect
{
    private readonly int value;

    public ActionPointsBonusEffect(BattleSoldierView target, int value)
        : base(target, EffectType.ActionPointsBonus)
    {
        this.value = value;
    }

    public override void Apply()
    {
        Target.AddActionPoints(value);
        OnApplied();
    }
}
