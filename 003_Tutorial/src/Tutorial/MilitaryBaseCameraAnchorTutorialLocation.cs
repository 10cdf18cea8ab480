/*
 * Tutorial location that is current while the military base camera rests on one given anchor.
 */
namespace Tutorial
{
    public sealed class MilitaryBaseCameraAnchorTutorialLocation : TutorialLocation
    {
        private MilitaryBaseCameraAnchorId anchorId;

        public MilitaryBaseCameraAnchorTutorialLocation(MilitaryBaseCameraAnchorId anchorId)
        {
            this.anchorId = anchorId;
        }

        protected override bool IsCurrent()
        {
            var cameraManager = MilitaryBaseCameraManager.Instance;

            // A camera still in transition does not count, and a missing manager yields false.
            if (cameraManager != null)
                return cameraManager.IsCameraAnchoredTo(this.anchorId) && cameraManager.IsCameraInTransition == false;

            return false;
        }
    }
}
