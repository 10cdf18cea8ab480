/*
 * Holds a soldier model's rig and appearance data: bone and slot transforms, the weapon object,
 * the renderer, and the rarity, class and specialization signature. Awake collects the animation
 * library, bullet launcher and detachable equipment from the hierarchy and creates a FootsRoot
 * child. BuildAvatar stores a new signature and has AvatarSignatureAssembler set the avatar up
 * from it. Visibility switches the soldier and weapon renderers on or off, either at once or after
 * a delay, and DropEquipment detaches one piece of equipment by type.
 */
using JetBrains.Annotations;
using UnityEngine;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using System.Collections.Generic;

public sealed class SoldierAvatar : MonoBehaviour
{
	public const int FACE_MATERIAL_INDEX = 1;
	public const int BODY_MATERIAL_INDEX = 0;

	/// <summary>
	/// The fraction passed, together with the renderer, to the RendererLowerPointChecker on
	/// FootsRoot.
	/// </summary>
	private const float RENDERER_SIZE_PERCENT = 0.8f;

	[SerializeField]
	[UsedImplicitly(ImplicitUseKindFlags.Assign)]
	private Rarity soldierRarity;

	[SerializeField]
	[UsedImplicitly(ImplicitUseKindFlags.Assign)]
	private SoldierClass soldierClass;

	[SerializeField]
	[UsedImplicitly(ImplicitUseKindFlags.Assign)]
	private SoldierSpecialization soldierSpecialization;

	[SerializeField]
	private Transform headBone;

	[SerializeField]
	private Transform chestBone;

	[SerializeField]
	private Transform palmBone;

	[SerializeField]
	private Transform leftSlot;

	[SerializeField]
	private Transform rightSlot;

	[SerializeField]
	private Transform weaponObject;

	[SerializeField]
	private int gradientMapVariationsCount = 1;

	[SerializeField]
	private SkinnedMeshRenderer soldierRenderer;

	private List<SoldierDetachableEquipment> detachableEquipment;

	public Transform HeadBone
	{
		get
		{
			return headBone;
		}

		set
		{
			headBone = value;
		}
	}

	public Transform ChestBone
	{
		get
		{
			return chestBone;
		}

		set
		{
			chestBone = value;
		}
	}

	public Transform PalmBone
	{
		get
		{
			return palmBone;
		}

		set
		{
			palmBone = value;
		}
	}

	public Transform FootsBone { get; private set; }

	public Transform LeftSlot
	{
		get
		{
			return leftSlot;
		}

		set
		{
			leftSlot = value;
		}
	}

	public Transform RightSlot
	{
		get
		{
			return rightSlot;
		}

		set
		{
			rightSlot = value;
		}
	}

	public WeaponName Weapon { get; private set; }

	public SoldierClass SoldierClass 
	{
		get
		{
			return soldierClass;
		}
		set
		{
			soldierClass = value;
		}
	}
	
	public SoldierSpecialization SoldierSpecialization 
	{
		get
		{
			return soldierSpecialization;
		}
		set
		{
			soldierSpecialization = value;
		}
	}
	
	public Rarity SoldierRarity 
	{
		get
		{
			return soldierRarity;
		}
		set
		{
			soldierRarity = value;
		}
	}
	
	/// <summary>
	/// Built fresh on each read from the three serialized fields, so changing any one property
	/// changes the next signature.
	/// </summary>
	public SoldierSignature SoldierSignature 
	{
		get
		{
			return new SoldierSignature(SoldierRarity, SoldierClass, SoldierSpecialization);
		}
	}
	
	public Transform WeaponObject
	{ 
		get
		{
			return weaponObject;
		}
		set
		{
			weaponObject = value;
		}
	}

	public SkinnedMeshRenderer SoldierRenderer
	{
		get
		{
			return soldierRenderer;
		}
		set
		{
			soldierRenderer = value;
		}
	}

	public MecanimAnimLibrary AnimLibrary { get; private set; }

	public BulletLauncher BulletLauncher { get; private set; }

	public IAttackEvents AttackEvents { get; private set; }

	public int GradientMapVariationsCount
	{
		get
		{
			return gradientMapVariationsCount;
		}

		set
		{
			gradientMapVariationsCount = value;
		}
	}

	private void Awake()
	{
		AnimLibrary = gameObject.GetComponent<MecanimAnimLibrary>();
		BulletLauncher = gameObject.GetComponent<BulletLauncher>();
		// The same MecanimAnimLibrary component also serves as the attack event source, which the
		// assignment requires to implement IAttackEvents.
		AttackEvents = gameObject.GetComponent<MecanimAnimLibrary>();
		// Cached once in Awake; equipment added to the hierarchy later is not found by
		// DropEquipment.
		detachableEquipment = CacheSoldierEquipment();
		InitializeFootsRoot();
	}

	public void BuildAvatar(SoldierSignature soldierSignature)
	{
		soldierClass = soldierSignature.Class;
		soldierSpecialization = soldierSignature.Specialization;
		soldierRarity = soldierSignature.Rarity;
		// The signature fields are set first, so the avatar passed to the assembler already
		// carries the new signature.
		AvatarSignatureAssembler.SetupAvatarSignature(this);
	}

	public void InitializeWeapon(WeaponName weapon)
	{
		Weapon = weapon;
	}

	public void SetVisible(bool isVisible, float delay = 0)
	{
		// Zero or negative delays act at once, as does any delay below Mathf.Epsilon.
		if (delay < Mathf.Epsilon)
		{
			if (isVisible)
				SetVisible();
			else
				SetInvisible();
		}
		else
		{
			// Invoke looks the method up by its name string, so renaming SetVisible or
			// SetInvisible breaks delayed calls.
			Invoke(isVisible ? "SetVisible" : "SetInvisible", delay);
		}
	}

	public SoldierDetachableEquipment DropEquipment(SoldierDetachableEquipmentType type)
	{
		// Finds the first piece of the given type and removes it from the cache after detaching,
		// so a second call for that type returns the next such piece or null.
		SoldierDetachableEquipment equipment = detachableEquipment.Find(t => t.Type == type);
		if (equipment != null)
		{
			equipment.Detach();
			detachableEquipment.Remove(equipment);
		}

		return equipment;
	}

	private List<SoldierDetachableEquipment> CacheSoldierEquipment()
	{
		SoldierDetachableEquipment[] equipment = GetComponentsInChildren<SoldierDetachableEquipment>();
		return new List<SoldierDetachableEquipment>(equipment);
	}

	private void SetVisible()
	{
		soldierRenderer.enabled = true;

		if (weaponObject != null && weaponObject.GetComponent<Renderer>() != null)
		{
			weaponObject.GetComponent<Renderer>().enabled = true;
			headBone.gameObject.SetActive (true);
		}
	}

	private void SetInvisible()
	{
		soldierRenderer.enabled = false;

		if (weaponObject != null && weaponObject.GetComponent<Renderer>() != null)
		{
			weaponObject.GetComponent<Renderer>().enabled = false;
			headBone.gameObject.SetActive (false);
		}
	}

	private void InitializeFootsRoot()
	{
		// The new object starts at the world origin and keeps that world position when it is
		// parented; its world rotation is then set to identity.
		var root = new GameObject("FootsRoot");
		var checker = root.AddComponent<RendererLowerPointChecker>();

		FootsBone = root.transform;
		FootsBone.parent = gameObject.transform;
		FootsBone.rotation = Quaternion.identity;

		checker.Initialize(soldierRenderer, RENDERER_SIZE_PERCENT);
	}
}
