/*
 * Loads a rank-specific texture and sets it as the main texture of every material on the weapon
 * renderer and, if one is assigned, on the additional renderer.
 */
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using Dranera.Troopers.Common.Utils;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class WeaponByRankCustomizer : MonoBehaviour
{
	private const string TEXTURE_NAME_TEMPLATE = "{0}_{1}_C";
	private const string TEXTURE_PATH_TEMPLATE = "Weapons/{0}/{1}";

	[SerializeField]
	private Renderer weaponRenderer;
	[SerializeField]
	[OptionalProperty]
	private Renderer additionalWeaponRenderer;

	public void Setup(WeaponName weapon, SoldierRank soldierRank)
	{
		SetupMaterials(weaponRenderer, weapon, soldierRank);
		if (additionalWeaponRenderer)
		{
			SetupMaterials(additionalWeaponRenderer, weapon, soldierRank);
		}
	}

	private void SetupMaterials(Renderer renderer, WeaponName weapon, SoldierRank soldierRank)
	{
		IResourceHelper resourceHelper = new ResourcesHelper();
		foreach (Material material in renderer.materials)
		{
			// Every material gets the same texture; the path is recomputed and the texture loaded
			// for each material.
			Texture texture = resourceHelper.LoadTexture(GetWeaponTexturePath(weapon, soldierRank));
			material.mainTexture = texture;
		}
	}

	private string GetWeaponTexturePath(WeaponName weapon, SoldierRank soldierRank)
	{
		// Ranks are numbered by their position in SoldierRankUtils.GetAll(), starting at 01: the
		// first rank gives index 0, name "{weapon}_01_C" and path
		// "Weapons/{weapon}/{weapon}_01_C", while a rank not in the list gives 00.
		int textureIndex = SoldierRankUtils.GetAll().FindIndex(r => r == soldierRank);
		string weaponTextureName = string.Format(TEXTURE_NAME_TEMPLATE, weapon, (textureIndex + 1).ToString("D2"));
		return string.Format(TEXTURE_PATH_TEMPLATE, weapon, weaponTextureName);
	}
}
