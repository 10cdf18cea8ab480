/*
 * Starts a missed shot from the attack info, a target point and a bullet speed.
 */
using System;
using UnityEngine;

public interface IMissedBulletBehaviour {
	event Action Missed;
	event Action MissActionFinished;

	void StartMissBehaviour(WeaponAttackInfo weaponAttackInfo, Vector3 target, float bulletSpeed);
}
