/*
 * Two tutorial helpers live here. The first is a location that counts as current once the first
 * PvE campaign mission tile view, found by tag, reports that it is available. The second is a
 * pointer that highlights one occupied reserve soldier slot, preferring one whose soldier is on
 * screen. After enabling the slot's highlight, the pointer starts a coroutine that checks
 * visibility once per second. When the soldier leaves the camera view, the coroutine drops the
 * highlight and picks a new slot. Hide disables the highlight and stops the coroutine.
 */
#region

using System.Collections.Generic;
using System.Linq;
using Dranera.Architecture.Logging;
using Dranera.Architecture.Trace;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

#endregion

namespace Tutorial
{
    public sealed class MissionSelectionLocation : TutorialLocation
    {
        private readonly GameObjectTagName pveCampaignFirstMissionView;

        public MissionSelectionLocation(GameObjectTagName pveCampaignFirstMissionView)
        {
            this.pveCampaignFirstMissionView = pveCampaignFirstMissionView;
        }

        protected override bool IsCurrent()
        {
            var view = GameObjectTag.GetTaggedComponent<PveMissionTileView>(pveCampaignFirstMissionView, true);

            // Unity's bool conversion treats a missing or destroyed view as false, so the location
            // is not current until the tile view exists.
            return view ? view.IsAvailable : false;
        }
    }

    public sealed class ReserveSoldierInteractionPointer : ITutorialActionPointer
    {
        /// <summary>
        /// Used as the WaitForSeconds duration, so visibility is checked once per second.
        /// </summary>
        private const float CHECK_SOLDIER_VISIBILITY_PING_FREQUENCY = 1f;
        private readonly GameObjectTagName playerReserveSoldiersDispositionTag;

        /// <summary>
        /// The handle is kept so that Hide can stop a poll that is still running.
        /// </summary>
        private CoroutineExecution soldierVisibilityCheckCoroutine;
        /// <summary>
        /// Holds the highlight that is currently enabled, or null when nothing is shown; both
        /// ShowSoldierPointer and HideSoldierPointer read and reset it.
        /// </summary>
        private TutorialInteractionTargetHighlight soldierHighlight;

        public ReserveSoldierInteractionPointer(GameObjectTagName playerReserveSoldiersDispositionTag)
        {
            this.playerReserveSoldiersDispositionTag = playerReserveSoldiersDispositionTag;
        }

        public void Show()
        {
            // If no reserve slot holds a soldier, GetTargetSlot returns null and nothing is shown.
            ShowSoldierPointer(GetTargetSlot());
        }

        public void Hide()
        {
            HideSoldierPointer();
            StopSoldierVisibilityCheckCoroutine();
        }

        private void StopSoldierVisibilityCheckCoroutine()
        {
            if (soldierVisibilityCheckCoroutine != null)
            {
                soldierVisibilityCheckCoroutine.Stop();
            }
        }

        private void ShowSoldierPointer(SoldierSlot slot)
        {
            if (slot != null)
            {
                // A slot without a TutorialInteractionTargetHighlight component gets no highlight
                // and no polling coroutine.
                soldierHighlight = slot.GetComponent<TutorialInteractionTargetHighlight>();

                if (soldierHighlight)
                {
                    soldierHighlight.Enable();

                    soldierVisibilityCheckCoroutine = CoroutineUtils.StartCoroutine(SoldierVisibilityCheckCoroutine(slot));
                }
            }
        }

        private void HideSoldierPointer()
        {
            if (soldierHighlight != null)
            {
                soldierHighlight.Disable();
                // Clearing the field makes a repeated Hide, or the coroutine's own call, do
                // nothing.
                soldierHighlight = null;
            }
        }

        private SoldierSlot GetTargetSlot()
        {
            IList<SoldierSlot> slots = GetReserveSoldierSlots();
            // Shuffling before the searches varies which qualifying slot is chosen.
            slots.Shuffle();

            // An occupied visible slot wins, then any occupied slot, then null. For example, slots
            // [empty, occupied off-screen, occupied visible] always yield the visible one,
            // whatever the shuffle order.
            return slots.FirstOrDefault(s => !s.IsEmpty && IsSoldierVisible(s)) ?? slots.FirstOrDefault(s => !s.IsEmpty);
        }

        private IList<SoldierSlot> GetReserveSoldierSlots()
        {
            var dispositionGameObject = GameObjectTag.GetObject(playerReserveSoldiersDispositionTag);

            if (dispositionGameObject)
            {
                // The array returned here is what gets shuffled, so the scene's own order is not
                // touched.
                return dispositionGameObject.GetComponentsInChildren<SoldierSlot>();
            }

            return new SoldierSlot[0];
        }

        private bool IsSoldierVisible(SoldierSlot slot)
        {
            return slot.SoldierPivot.position.IsVisible(MilitaryBaseCameraManager.Instance.Camera);
        }

        private IEnumerator<WaitForSeconds> SoldierVisibilityCheckCoroutine(SoldierSlot slot)
        {
            // If the slot is already off screen, the loop body never runs and a new target is
            // chosen after one frame.
            while (IsSoldierVisible(slot))
            {
                yield return
                    new WaitForSeconds(CHECK_SOLDIER_VISIBILITY_PING_FREQUENCY);
            }

            // Waits one frame before swapping targets.
            yield return null;
            HideSoldierPointer();
            // If the new slot is also off screen, its coroutine ends at once and picks again a
            // frame later.
            ShowSoldierPointer(GetTargetSlot());
        }
    }
}
