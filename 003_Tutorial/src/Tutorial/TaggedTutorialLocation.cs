/*
 * A location that is current while the game object registered under a tag exists and is active.
 */
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Location of GameObject with specified tag.
    /// </summary>
    public sealed class TaggedTutorialLocation : TutorialLocation
    {
        private readonly GameObjectTagName tagName;

        public TaggedTutorialLocation(GameObjectTagName tagName)
        {
            this.tagName = tagName;
        }

        public override string ToString()
        {
            return tagName + "TutorialLocation";
        }

        protected override bool IsCurrent()
        {
            GameObject go = GameObjectTag.GetObject(tagName);
            // activeInHierarchy is false if the object or any parent is inactive; a missing tag
            // logs a warning on each check.
            return go != null && go.activeInHierarchy;
        }
    }
}
