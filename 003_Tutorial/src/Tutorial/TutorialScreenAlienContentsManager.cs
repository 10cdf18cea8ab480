/*
 * Shows objects from other layers on the tutorial layer, at the spot where they appear on screen.
 * Attach reparents the contents under contentsPivot, moves it to the Tutorial layer, stores it and
 * places it once. Update re-places only dynamic entries each frame. Detach just drops an entry
 * from the list and leaves its reparenting to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tutorial
{
    public sealed class TutorialScreenAlienContentsManager : MonoBehaviour, ITutorialScreenAlienContentsAccess
    {
        [Tooltip("Camera rendering tutorial.")]
        [SerializeField]
        private Camera cam;

        [Tooltip("Pivot for all attached alien contents.")]
        [SerializeField]
        private Transform contentsPivot;

        private List<TutorialScreenAlienContents> alienContents = new List<TutorialScreenAlienContents>();

        private void Update()
        {
            if (this.alienContents.Count > 0)
                this.UpdateAlienContentsPivots();
        }

        public void Attach(TutorialScreenAlienContents contents)
        {
            this.Attach(contents.Contents);
            this.alienContents.Add(contents);

            // Static contents get their position only here, once at attach time.
            contents.Contents.localPosition = this.TransformToTutorilaScreenPosition(contents);
        }

        public void Detach(TutorialScreenAlienContents contents)
        {
            this.alienContents.Remove(contents);
        }

        private void Attach(Transform contents)
        {
            contents.SetParent(this.contentsPivot);
            contents.Reset();
            // The whole hierarchy is moved, so every child ends up on the Tutorial layer too.
            contents.SetLayerRecursively(LayerMask.NameToLayer("Tutorial"));
            NGUITools.MarkParentAsChanged(contents.gameObject);
        }

        private void UpdateAlienContentsPivots()
        {
            foreach (var content in this.alienContents)
            {
                // only dynamic contents need to be updated
                if (content.IsDynamic)
                    content.Contents.localPosition = this.TransformToTutorilaScreenPosition(content);
            }
        }

        private Vector3 TransformToTutorilaScreenPosition(TutorialScreenAlienContents contents)
        {
            // Maps a pivot through screen space. The camera for the pivot's original layer gives
            // its pixel and depth. The tutorial camera turns that pixel back into a world point,
            // which is made local to contentsPivot with Z set to zero. For example, a local result
            // of (12, -5, 3) becomes (12, -5, 0).
            var sourceCam = NGUITools.FindCameraForLayer(contents.SourceLayer);

            // get screen point of the object
            var screenPoint = sourceCam.WorldToScreenPoint(contents.PivotGlobal.Position);

            // get position on tutorial layer corresponds to the game object's screen point
            var tutorialPIvot = this.cam.ScreenToWorldPoint(screenPoint);
            tutorialPIvot = this.contentsPivot.InverseTransformPoint(tutorialPIvot);

            // drop the Z-coordinate
            return tutorialPIvot - new Vector3(0f, 0f, tutorialPIvot.z);
        }
    }
}
