/*
 * Animation commands for a battle unit: lasting states such as idle, steady, levitate, stun and
 * weakness, and one-shot actions such as attacks, hit reactions, death and teleports.
 * AnimationFinished tells listeners that an animation has completed.
 */
using System;

public interface IAnimLibrary
{
    event Action AnimationFinished;

    void StartIdle();

    void StartSteady();

    void Attack();

    void SecondaryAttack();

    void FatalAttack();

    void Suffer(WeaponAttackInfo weaponAttackInfo, float recoveryNormTime);

    void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo);

    /// <summary>
    /// Lets a caller time a hit reaction for the same WeaponAttackInfo that it passes to Suffer.
    /// </summary>
    float GetSufferingDuration(WeaponAttackInfo weaponAttackInfo);

    void Victory();

    void LevelUp();

    void BecomeBurned();

    void BecomeDefenseless();

    void Death();

    void LieDown();

    void StartLevitate();

    void EndLevitate();
    void Jump();
    void HideWeapon();

    void InstantKarmaLieDown();

    void SetSpeed(float speed);

    void MoveForward();

    void MoveBackward();

    void DrinkPotion();

    void StartStun();

    void StartWeakness();

    void TeleportationIn();

    void TeleportationOut();

    void Reload();

    void Knockback();

    void Provoke();
    void InstantKarma();
}
