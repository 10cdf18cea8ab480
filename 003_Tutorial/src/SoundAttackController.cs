/*
 * Plays the weapon's attack sound at the soldier each time its attack animation raises Attacking.
 * Start only attaches the handler for melee weapons, so other weapons get no sound from this
 * component.
 */
using UnityEngine;

using Dranera.Troopers.Common.Simulation;

/// <summary>
/// Responsible for playing sound bound to character's attack animation.
/// </summary>
public sealed class SoundAttackController : MonoBehaviour
{
    private SoldierAvatar soldierAvatar;

    private AudioController AudioController { get { return PersistentGenericSingleton<AudioController>.Instance; } }

    private void Start()
    {
        soldierAvatar = GetComponent<SoldierAvatar>();
        var weaponName = soldierAvatar.Weapon;
        if (BattleVisualizationUtils.IsMeleeWeapon(weaponName))
            soldierAvatar.AttackEvents.Attacking += AttackEvents_Attacking;
    }

    private void AttackEvents_Attacking()
    {
        // The sound key always uses the primary attack type, whatever attack is playing.
        var weaponAttackInfo = new WeaponAttackInfo(soldierAvatar.Weapon, WeaponAttackType.Primary);
        var resourceName = AudioKeys.Battle.GetWeaponAttackSfx(weaponAttackInfo, 1);
        AudioController.PlayBattleSfx(resourceName, soldierAvatar.transform);
    }
}
