/*
 * Keeps one static registry that maps tag names to game objects. Each tagged object adds itself
 * when it wakes and removes itself when it is destroyed, and static lookups return the object or a
 * component under it. The first object registered for a tag keeps that tag; later objects with the
 * same tag are refused with a warning. Because the registry is static, every instance shares it,
 * and it outlives scene changes, holding an object until that object's OnDestroy runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Mark game object with specified game object tag name.
    /// </summary>
    public sealed class GameObjectTag : MonoBehaviour
    {
        #region Inspector fields

        [SerializeField]
        private GameObjectTagName tagName;

        #endregion

        /// <summary>
        /// Get tag name associated with that game object.
        /// </summary>
        public GameObjectTagName Tag
        {
            get { return tagName; }
        }

        private static Dictionary<GameObjectTagName, GameObject> taggedGameObjectsCache
            = new Dictionary<GameObjectTagName, GameObject>();

        private void Awake()
        {
            Add(tagName, gameObject);
        }
        private void OnDestroy()
        {
            Remove();
        }

        /// <summary>
        /// Find game object with specified tag.
        /// </summary>
        public static GameObject GetObject(GameObjectTagName tag)
        {
            if (taggedGameObjectsCache.ContainsKey(tag))
            {
                return taggedGameObjectsCache[tag];
            }
            // A missing tag logs a warning and returns null, so GetTaggedComponent also returns
            // null for it without logging its own error.
            Logger.LogWarning(string.Format("Cannot find game object with tag: {0}", tag), "TUTORIAL");
            return null;
        }

        /// <summary>
        /// Find component on a game object specified by tag.
        /// </summary>
        public static T GetTaggedComponent<T>(GameObjectTagName tag, bool logError = true)
            where T : class
        {
            GameObject taggedGameObject = GetObject(tag);
            if (taggedGameObject)
            {
                // Inactive children are searched too, so a component on a hidden part of the
                // tagged object is still returned.
                T component = taggedGameObject.GetComponentInChildren<T>(includeInactive: true);

                if (logError && component == null)
                {
                    Logger.LogError(string.Format("Cannot find component {0} on a game object with tag {1}.", typeof(T), tag), "TUTORIAL");
                }

                return component;
            }
            return null;
        }

        private static void Add(GameObjectTagName tag, GameObject go)
        {
            if (!taggedGameObjectsCache.ContainsKey(tag))
            {
                taggedGameObjectsCache[tag] = go;
            }
            else
            {
                Logger.LogWarning(string.Format("Reject to register object {0} with tag {1}. Tag is already associated with game object {2}", go.name, tag, taggedGameObjectsCache[tag].name), "TUTORIAL");
            }
        }

        private void Remove()
        {
            GameObject registered;
            // Only the registered object removes the entry, so destroying a refused duplicate
            // leaves the first owner's registration intact.
            if (taggedGameObjectsCache.TryGetValue(tagName, out registered) && registered == gameObject)
            {
                taggedGameObjectsCache.Remove(tagName);
            }
        }
    }
}
