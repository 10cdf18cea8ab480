using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// The representation of an alien object of some hierarchical level rendered on the Tutorial hierarchy level.
    /// <see cref="Contents"/> is rendered on the tutorial level, but the position value corresponds to the config
    /// according to <see cref="PivotGlobal"/> object on the <see cref="SourceLayer"/> of that object. Tutorial level can
    /// has its own pivot transform (<see cref="TutorialScreenAlienContents"/>.
    /// </summary>
    /// <example>
    /// Tutorial arrow can point at the object placed in game hierarchy using that object pivot specified
    /// in <see cref="PivotGlobal"/>.
    /// </example>
    public class TutorialScreenAlienContents
    {
        /// <summary>
        /// Kept private so PivotGlobal builds fresh pivot data from the live transform on every
        /// read.
        /// </summary>
        private readonly Transform pivotGlobal;

        public TutorialScreenAlienContents(Transform contents, Transform pivotGlobal, bool isDynamic)
        {
            this.pivotGlobal = pivotGlobal;
            this.Contents = contents;
            this.IsDynamic = isDynamic;
            // The layer is captured once here, so a later layer change on the pivot is not seen.
            this.SourceLayer = pivotGlobal.gameObject.layer;
        }

        public Transform Contents { get; private set; }

        public PivotInfo PivotGlobal
        {
            get
            {
                // A new value is made per read, so dynamic contents follow the pivot as it moves.
                return new PivotInfo(this.pivotGlobal, false);
            }
        }

        public bool IsDynamic { get; private set; }

        public int SourceLayer { get; private set; }
    }
}
