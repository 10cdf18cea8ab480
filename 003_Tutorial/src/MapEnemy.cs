/*
 * Fills an enemy map object from EnemyObjectData. It builds a soldier avatar at private rank,
 * using the weapon resolved from the enemy's skill and a signature parsed from its prefab id, and
 * shows the rating as label text.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.MissionMap;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using UnityEngine;

public sealed class MapEnemy : InteractiveMapEnvironment
{
	[SerializeField]
	private UILabel strengthLabel;
	[SerializeField]
	private UICenterWidgets uiCenterWidgets;
	[SerializeField]
	private Transform soldierRoot;

	public void Setup(EnemyObjectData enemyObjectData)
	{
		SetupEnemySoldier(enemyObjectData);
		SetupEnemyStrength(enemyObjectData.Rating);
	}

	private void SetupEnemyStrength(int rating)
	{
		strengthLabel.text = rating.ToString();
		uiCenterWidgets.Reposition();
	}

	private void SetupEnemySoldier(EnemyObjectData enemyObjectData)
	{
		var weaponName = SkillUtils.GetWeaponBySkill(enemyObjectData.Weapon);
		var soldierSignature = SoldierSignature.Parse(enemyObjectData.PrefabId);
		var soldierAvatar = SoldierAssembler.CreateSoldierAvatarWithWeapon(weaponName, soldierSignature, SoldierRank.Private);
		var soldierTransform = soldierAvatar.gameObject.transform;
		// The avatar is parented under soldierRoot, its transform is reset there, and this
		// object's layer is applied to it and all its children.
		soldierTransform.parent = soldierRoot;
		soldierTransform.Reset();
		soldierTransform.SetLayerRecursively(gameObject.layer);
	}
}
