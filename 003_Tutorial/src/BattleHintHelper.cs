/*
 * Shows floating combat text over a battle unit through the shared HintController singleton:
 * damage as a negative number, and localized miss and dodge labels. The two structured damage
 * overloads follow one rule: red text at triple scale for critical hits, and white at the default
 * scale otherwise. The plain integer overload and the miss and dodge hints are always white. Every
 * hint stays on screen for the same fixed time, which DefaultShowingTime exposes to other code.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public static class BattleHintHelper
{
    private const float DEFAULT_SHOWING_TIME = 0.825f;
    /// <summary>
    /// Passed as the last ShowHint argument only for critical hits; the non-critical calls omit it
    /// and so get ShowHint's own default.
    /// </summary>
    private const float CRITICAL_HINT_SCALE = 3f;

    public static void ShowDamageHint(Transform transform, Dranera.Troopers.Common.Simulation.DamageLogItem damageLogItem)
    {
        // For an Amount of 25 the hint reads "-25", because the minus sign is added here rather
        // than taken from the value.
        var damageHint = string.Format("-{0}", damageLogItem.Amount);
        if (damageLogItem.IsCritical)
        {
            Singleton<HintController>.Instance.ShowHint(
                transform,
                damageHint,
                Color.red,
                BattleHintHelper.DEFAULT_SHOWING_TIME,
                null,
                BattleHintHelper.CRITICAL_HINT_SCALE);
        }
        else
        {
            Singleton<HintController>.Instance.ShowHint(
                transform,
                damageHint,
                Color.white,
                BattleHintHelper.DEFAULT_SHOWING_TIME);
        }
    }

    public static void ShowDamageHint(Transform transform, ShotDamage damage)
    {
        var damageHint = string.Format("-{0}", damage.Amount);
        if (damage.IsCritical)
        {
            Singleton<HintController>.Instance.ShowHint(
                transform,
                damageHint,
                Color.red,
                BattleHintHelper.DEFAULT_SHOWING_TIME,
                null,
                BattleHintHelper.CRITICAL_HINT_SCALE);
        }
        else
        {
            Singleton<HintController>.Instance.ShowHint(
                transform,
                damageHint,
                Color.white,
                BattleHintHelper.DEFAULT_SHOWING_TIME);
        }
    }

    /// <summary>
    /// Used where only a raw amount is known, so there is no critical styling: always white at the
    /// default scale.
    /// </summary>
    public static void ShowDamageHint(Transform transform, int damage)
    {
        var damageHint = string.Format("-{0}", damage);
        Singleton<HintController>.Instance.ShowHint(
        transform,
        damageHint,
        Color.white,
        BattleHintHelper.DEFAULT_SHOWING_TIME);
    }

    public static void ShowMissHint(Transform transform)
    {
        // The text is looked up in the "Battle" localization table, so it follows the current
        // language.
        var missHint = Loc.GetTranslation("Battle", "MissHint");
        Singleton<HintController>.Instance.ShowHint(
            transform,
            missHint,
            Color.white,
            BattleHintHelper.DEFAULT_SHOWING_TIME);
    }

    public static void ShowDodgeHint(Transform transform)
    {
        string dodgeHint = Loc.GetTranslation("Battle", "DodgeHint");
        Singleton<HintController>.Instance.ShowHint(
            transform,
            dodgeHint,
            Color.white,
            BattleHintHelper.DEFAULT_SHOWING_TIME);
    }

    /// <summary>
    /// Lets other code time its effects against how long a hint stays visible.
    /// </summary>
    public static float DefaultShowingTime
    {
        get
        {
            return DEFAULT_SHOWING_TIME;
        }
    }
}
