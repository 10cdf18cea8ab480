/*
 * Rebuilds a soldier avatar's look from a "blank" prefab chosen by its signature.
 * SetupAvatarSignature calls SetupBody, which builds a Resources path and loads the blank. Player
 * troopers are keyed by rarity and class, and enemies by specialization and a mapped class name.
 * SetupSoldierUsingBlank then removes any old hat and gives player soldiers a cloned hat and head
 * accessories. Last, it copies the blank's mesh, materials and bounds onto the avatar's renderer
 * and remaps the blank's bone list onto the avatar's own bones by name. Every bone lookup is a
 * name match, so blank and avatar skeletons need the same bone names.
 */
using UnityEngine;

public static class AvatarSignatureAssembler
{
    private const string DIFFUSE_SHADER_PATH = "Mobile/DiffuseHalfLambert";
    private const string GRADIENT_SHADER_PATH = "Mobile/GradientMapHalfLambert_R";
    private const string HAT_NAME_PREFIX = "Hat";

    public static void SetupAvatarSignature(SoldierAvatar avatar)
    {
        SetupBody(avatar);
    }

    /// <summary>
    /// Returns the first transform whose name contains substring, case-sensitive and anywhere in
    /// the name, or null when none matches. The search follows GetComponentsInChildren order, which
    /// includes inactive objects and parent itself.
    /// </summary>
    private static GameObject GetChildWithNameSubstring(Transform parent, string substring)
    {
        GameObject childObject = null;
        Transform[] allChildren = parent.GetComponentsInChildren<Transform>(true);
        foreach (var child in allChildren)
        {
            string childName = child.name;
            if (childName.Contains(substring))
            {
                childObject = child.gameObject;
                break;
            }
        }
        return childObject;
    }

    private static void RemoveHat(SoldierAvatar avatar)
    {
        var hatObject = GetChildWithNameSubstring(avatar.transform, HAT_NAME_PREFIX);
        if (hatObject)
        {
            // Destroy is deferred to the end of the frame, so the hat is unparented and
            // deactivated first to take it out of the avatar's hierarchy at once. In the editor
            // outside play mode Destroy is not allowed, hence DestroyImmediate there.
            hatObject.transform.parent = null;
            hatObject.SetActive(false);
            if (!Application.isPlaying && Application.isEditor)
            {
                Object.DestroyImmediate(hatObject);
            }
            else
            {
                Object.Destroy(hatObject);
            }
        }
    }

    private static void SetupBody(SoldierAvatar avatar)
    {
        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        string blankPrefabPath = GetBlankPrefabPath(avatar.SoldierSignature);
        GameObject blank = resourceHelper.LoadPrefab(blankPrefabPath);
        // A missing blank only logs an error and leaves the avatar as it was. This includes the
        // "Unknown" path built for unmapped enemies.
        if (blank)
        {
            SetupSoldierUsingBlank(blank, avatar);
        }
        else
        {
            Logger.LogError(string.Format("Class {0} with spec {1} is not supported.", avatar.SoldierSignature.Class, avatar.SoldierSignature.Specialization));
        }
    }

    private static void SetupSoldierUsingBlank(GameObject blank, SoldierAvatar soldierAvatar)
    {
        // Only the first skinned renderer of each object is used; an object with none makes the
        // [0] index throw.
        var blankRenderer = blank.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];
        var soldierRenderer = soldierAvatar.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];
        RemoveHat(soldierAvatar);
        if (Dranera.Troopers.Common.Utils.SoldierSpecializationUtils.IsPlayerSoldier(soldierAvatar.SoldierSpecialization))
        {
            // The hat is looked up among the blank's direct children as "Hat" followed by the
            // class and specialization names, e.g. class Scout with specialization X gives
            // "HatScoutX". Without a match the soldier stays hatless.
            Transform hat = blank.transform.FindChild(string.Format("{0}{1}{2}", HAT_NAME_PREFIX, soldierAvatar.SoldierClass, soldierAvatar.SoldierSpecialization));
            if (hat != null)
            {
                var soldierHat = Object.Instantiate(hat.gameObject);
                SetupHat(soldierAvatar, soldierRenderer, soldierHat);
            }
            SetupAccessories(blankRenderer, soldierAvatar);
        }

        // The mesh is replaced before CopyBones because the new bones array must follow the blank
        // mesh's bone order, not the old mesh's.
        soldierRenderer.sharedMesh = blankRenderer.sharedMesh;
        soldierRenderer.sharedMaterials = blankRenderer.sharedMaterials;
        soldierRenderer.localBounds = blankRenderer.localBounds;

        CopyBones(blankRenderer, soldierRenderer);
    }

    private static void SetupAccessories(SkinnedMeshRenderer blank, SoldierAvatar soldierAvatar)
    {
        // Remove current head stuff
        for (int i = soldierAvatar.HeadBone.childCount - 1; i >= 0; i--)
        {
            // Walks backwards because DestroyImmediate removes a child at once and shrinks
            // childCount. In play mode Destroy is deferred, so the old children stay until frame
            // end alongside the new clones.
            Transform child = soldierAvatar.HeadBone.GetChild(i);
            if (!Application.isPlaying && Application.isEditor)
            {
                Object.DestroyImmediate(child.gameObject);
            }
            else
            {
                Object.Destroy(child.gameObject);
            }
        }

        // Setup new head stuff
        Transform blankHead = FindBone(blank, "Trooper_Head");
        // Every child of the blank's Trooper_Head bone is cloned under the avatar's HeadBone.
        // SetParent keeps the world pose by default, so local position and rotation are copied
        // afterward; scale is not copied.
        for (int i = 0; i < blankHead.childCount; i++)
        {
            Transform child = blankHead.GetChild(i);
            var childObject = Object.Instantiate(child.gameObject);
            childObject.transform.SetParent(soldierAvatar.HeadBone);
            childObject.transform.localPosition = child.localPosition;
            childObject.transform.localRotation = child.localRotation;
        }
    }

    /// <summary>
    /// Binds a cloned hat's skinned renderer to the avatar's skeleton. The hat is parented to the
    /// avatar root, then its root bone and each bone slot are swapped for the target renderer's
    /// bone of the same name. Null slots stay null, and a name missing from the target falls back
    /// through FindBone.
    /// </summary>
    private static void SetupHat(SoldierAvatar avatar, SkinnedMeshRenderer targetRenderer, GameObject hat)
    {
        Transform hatTransform = hat.transform;
        SkinnedMeshRenderer hatRenderer = hatTransform.GetComponent<SkinnedMeshRenderer>();
        hatTransform.parent = avatar.transform;

        hatRenderer.rootBone = FindBone(targetRenderer, hatRenderer.rootBone.name);
        Transform[] bones = new Transform[hatRenderer.bones.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            Transform b = hatRenderer.bones[i];
            if (b != null)
            {
                Transform bone = FindBone(targetRenderer, b.name);
                bones[i] = bone;
            }
        }
        hatRenderer.bones = bones;
    }

    /// <summary>
    /// Builds a new bones array of the source's length, index for index, replacing each source bone
    /// with the target's same-named bone. Every lookup runs against the target's old bone list,
    /// since the array is assigned only at the end.
    /// </summary>
    private static void CopyBones(SkinnedMeshRenderer sourceRenderer, SkinnedMeshRenderer targetRenderer)
    {
        Transform[] bones = new Transform[sourceRenderer.bones.Length];
        for (int i = 0; i < bones.Length; i++)
        {
            Transform b = sourceRenderer.bones[i];
            if (b != null)
            {
                Transform bone = FindBone(targetRenderer, b.name);
                bones[i] = bone;
            }
        }
        targetRenderer.bones = bones;
    }

    /// <summary>
    /// Linear search of the renderer's bone list by exact name, skipping null entries. On a miss it
    /// logs an error and tries a direct child of the renderer's own transform, which may also be
    /// null.
    /// </summary>
    private static Transform FindBone(SkinnedMeshRenderer targetRenderer, string name)
    {
        foreach (Transform t in targetRenderer.bones)
        {
            if (t && name == t.name)
            {
                return t;
            }
        }
        Debug.LogError(string.Format("Can't find bone with name {0}. Game object {1}", name, targetRenderer.gameObject.name));
        return targetRenderer.transform.FindChild(name);
    }

    private static string GetBlankPrefabPath(Dranera.Troopers.Common.SoldierSignature soldierSignature)
    {
        string prefabPath;
        if (Dranera.Troopers.Common.Utils.SoldierSpecializationUtils.IsEnemySoldier(soldierSignature.Specialization))
        {
            prefabPath = GetEnemyPrefabPath(soldierSignature.Class, soldierSignature.Specialization);
        }
        else
        {
            // Player troopers use the enum names, e.g. rarity R and class C give
            // "Soldiers/Blanks/Troopers/R/C".
            prefabPath = string.Format("{0}{1}/{2}", "Soldiers/Blanks/Troopers/", soldierSignature.Rarity, soldierSignature.Class);
        }
        return prefabPath;
    }

    /// <summary>
    /// Each enemy location has a regular and a boss case. Regular ones use the location folder plus
    /// the mapped class name, so Jungle with Scout gives "Soldiers/Blanks/Enemies/Jungle/Agent".
    /// Bosses ignore class and use "Boss". Other specializations return "Unknown", which then fails
    /// to load in SetupBody.
    /// </summary>
    private static string GetEnemyPrefabPath(Dranera.Troopers.Common.SoldierClass soldierClass, Dranera.Troopers.Common.SoldierSpecialization soldierSpecialization)
    {
        switch (soldierSpecialization)
        {
            case Dranera.Troopers.Common.SoldierSpecialization.Jungle:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Jungle", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.JungleBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Jungle", "Boss");
            case Dranera.Troopers.Common.SoldierSpecialization.EagleNest:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "EagleNest", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.EagleNestBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "EagleNest", "Boss");
            case Dranera.Troopers.Common.SoldierSpecialization.Manhattan:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Manhattan", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.ManhattanBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Manhattan", "Boss");
            case Dranera.Troopers.Common.SoldierSpecialization.Bangkok:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Bangkok", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.BangkokBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Bangkok", "Boss");
            case Dranera.Troopers.Common.SoldierSpecialization.Career:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Career", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.CareerBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "Career", "Boss");
            case Dranera.Troopers.Common.SoldierSpecialization.SevernyLane:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "SevernyLane", ConvertEnemyClassToPrefabName(soldierClass));
            case Dranera.Troopers.Common.SoldierSpecialization.SevernyLaneBoss:
                return string.Format("{0}{1}/{2}", "Soldiers/Blanks/Enemies/", "SevernyLane", "Boss");
        }
        return "Unknown";
    }

    /// <summary>
    /// Collapses the six handled classes into three prefab names, two classes each; any other class
    /// yields "Unknown", which makes the enemy path unloadable.
    /// </summary>
    private static string ConvertEnemyClassToPrefabName(Dranera.Troopers.Common.SoldierClass soldierClass)
    {
        switch (soldierClass)
        {
            case Dranera.Troopers.Common.SoldierClass.Heavy:
            case Dranera.Troopers.Common.SoldierClass.HeavyTank:
                return "Heavy";
            case Dranera.Troopers.Common.SoldierClass.Scout:
            case Dranera.Troopers.Common.SoldierClass.Support:
                return "Agent";
            case Dranera.Troopers.Common.SoldierClass.Agent:
            case Dranera.Troopers.Common.SoldierClass.Paramedic:
                return "Maniac";
        }
        return "Unknown";
    }

    private static Vector2 GetGradientMapYPositions(float bodyColorOffset, SoldierAvatar avatar)
    {
        int gradientMapVariationsCount = avatar.GradientMapVariationsCount;
        float gradientMapVariationSize = 1f / gradientMapVariationsCount;
        float gradientMapOffset = gradientMapVariationSize * (gradientMapVariationsCount - bodyColorOffset - 1) + (gradientMapVariationSize / 4);
        float anotherGradientMapOffset = gradientMapOffset + (gradientMapVariationSize / 2);
        return new Vector2(gradientMapOffset, anotherGradientMapOffset);
    }
}
