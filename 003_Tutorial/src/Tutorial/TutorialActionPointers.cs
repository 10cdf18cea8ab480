/*
 * Four implementations of ITutorialActionPointer, each turning Show and Hide into visual cues in
 * the scene. Two of them run coroutine cycles: each cycle shows a cue, waits for a UI change,
 * drops the cue and starts the next cycle, and Hide stops the cycle that is running. A third
 * spawns a prefab at a world position. The fourth enables a highlight on an item of a tagged view
 * and moves it whenever the view reports new equipment. Tagged objects are looked up only once the
 * pointer is shown, and when one is missing the pointer shows nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dranera.Architecture.Logging;
using Dranera.Architecture.Trace;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Points at an attacker battle soldier while the soldier action context menu is closed, and
    /// repeats this over every open and close of that menu.
    /// </summary>
    public sealed class PlayerBattleSoldierInteractionPointer : ITutorialActionPointer
    {
        private readonly IResourceHelper resources;
        private readonly GameObjectTagName battleSoldierActionContextMenuTag;
        /// <summary>
        /// Created on first need and reused across cycles; Hide hides it but keeps the instance.
        /// </summary>
        private ITutorialActionPointer soldierPointer;
        /// <summary>
        /// Each cycle stores the handle of the cycle it starts here, so Hide stops the latest one.
        /// </summary>
        private CoroutineExecution soldierPointerVisibilityTracking;

        public PlayerBattleSoldierInteractionPointer(IResourceHelper resources, GameObjectTagName battleSoldierActionContextMenuTag)
        {
            this.resources = resources;
            this.battleSoldierActionContextMenuTag = battleSoldierActionContextMenuTag;
        }

        public void Show()
        {
            ShowSoldierPointer();
        }

        public void Hide()
        {
            HideSoldierPointer();
        }

        private void ShowSoldierPointer()
        {
            soldierPointerVisibilityTracking = CoroutineUtils.StartCoroutine(TrackSoldierPointerVisibility());
        }

        private void HideSoldierPointer()
        {
            // The pointer is hidden here because stopping the coroutine while it waits for the
            // menu to open skips the coroutine's own hide step.
            if (soldierPointer != null)
            {
                soldierPointer.Hide();
            }

            if (soldierPointerVisibilityTracking != null)
            {
                soldierPointerVisibilityTracking.Stop();
                soldierPointerVisibilityTracking = null;
            }
        }

        private IEnumerator TrackSoldierPointerVisibility()
        {
            // Looked up again on every cycle; when no tagged menu is found, the coroutine ends and
            // no further cycle starts.
            var menu = GameObjectTag.GetTaggedComponent<TrooperActionsContextFloatingView>(battleSoldierActionContextMenuTag, true);

            if (menu)
            {
                // With the menu open, the cycle only waits for it to close; the next cycle then
                // finds it closed and shows the pointer.
                if (menu.IsVisible)
                {
                    yield return CoroutineUtils.Wait(WaitContextMenuClosed(menu));
                }
                else
                {
                    soldierPointer = GetSoldierPointer();
                    soldierPointer.Show();

                    yield return CoroutineUtils.Wait(WaitContextMenuOpened(menu));

                    soldierPointer.Hide();
                }

                // Starts a new cycle and stores its handle; this coroutine finishes right after.
                ShowSoldierPointer();
            }
        }

        private ITutorialActionPointer GetSoldierPointer()
        {
            // Camp.Attacker selects which side's soldier the inner pointer targets.
            return soldierPointer ?? (soldierPointer = new BattleSoldierInteractionPointer(Camp.Attacker, resources));
        }

        private IEnumerator WaitContextMenuOpened(TrooperActionsContextFloatingView menu)
        {
            if (menu)
            {
                // Polls once per frame.
                while (menu.IsVisible == false)
                {
                    yield return null;
                }
            }
        }

        private IEnumerator WaitContextMenuClosed(TrooperActionsContextFloatingView menu)
        {
            if (menu)
            {
                while (menu.IsVisible)
                {
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Spawns a pointer prefab at a world position and, when the prefab carries a Billboard, turns
    /// it to face the linked camera.
    /// </summary>
    public sealed class GameObjectInteractionTutorialPointer : ITutorialActionPointer
    {
        private readonly IResourceHelper resources;
        private readonly ICameraLinker lookAtCameraLinker;
        private readonly string pointerObjectPath;
        /// <summary>
        /// Kept so that a position set before Show is used when the pointer object is created.
        /// </summary>
        private Vector3 objectGlobalPosition;
        private GameObject pointerObject;

        public GameObjectInteractionTutorialPointer(
            Vector3 objectGlobalPosition,
            IResourceHelper resources,
            ICameraLinker lookAtCameraLinker,
            string pointerObjectPath)
        {
            this.objectGlobalPosition = objectGlobalPosition;
            this.resources = resources;
            this.lookAtCameraLinker = lookAtCameraLinker;
            this.pointerObjectPath = pointerObjectPath;
        }

        public void Show()
        {
            pointerObject = CreatePointerObject();

            if (pointerObject)
            {
                pointerObject.transform.position = objectGlobalPosition;
            }
        }

        public void Hide()
        {
            // Unity's bool check on an object is false both for null and for an object already
            // destroyed, so calling Hide again does nothing.
            if (pointerObject)
            {
                UnityEngine.Object.Destroy(pointerObject);
            }
        }

        public void SetObjectGlobalPosition(Vector3 objectGlobalPosition)
        {
            this.objectGlobalPosition = objectGlobalPosition;

            if (pointerObject)
            {
                pointerObject.transform.position = objectGlobalPosition;
            }
        }

        private GameObject CreatePointerObject()
        {
            var prefab = resources.LoadPrefab(pointerObjectPath);

            if (prefab)
            {
                var instance = UnityEngine.Object.Instantiate(prefab);

                // The true argument makes the search include inactive children.
                var instanceBillboard = instance.GetComponentInChildren<Billboard>(true);

                if (instanceBillboard)
                {
                    instanceBillboard.SetLookAtCamera(lookAtCameraLinker.Camera);
                }

                return instance;
            }

            // When the prefab cannot be loaded, Show and SetObjectGlobalPosition only store the
            // position.
            return null;
        }
    }

    /// <summary>
    /// Highlights one equipment item that the tagged groups view picks, and moves the highlight to
    /// a new pick each time the view reports updated equipment.
    /// </summary>
    public sealed class EquipmentSelectionPointer : ITutorialActionPointer
    {
        private readonly GameObjectTagName equipmentGroupsViewTag;
        private EquipmentGroupsView equipmnetGroupsView;
        private GameObject equipmentItem;

        public EquipmentSelectionPointer(GameObjectTagName equipmentGroupsViewTag)
        {
            this.equipmentGroupsViewTag = equipmentGroupsViewTag;
        }

        public void Show()
        {
            equipmnetGroupsView = GameObjectTag.GetTaggedComponent<EquipmentGroupsView>(equipmentGroupsViewTag, true);

            if (equipmnetGroupsView)
            {
                ShowEquipmentItemHighlight();

                // Subscribed only when the view was found; CleanUp, called from Hide, removes the
                // handler.
                equipmnetGroupsView.EquipmentUpdated += EquipmnetGroupsView_EquipmentUpdated;
            }
        }

        public void Hide()
        {
            HideEquipmentItemHighlight();

            CleanUp();
        }

        private void CleanUp()
        {
            if (equipmnetGroupsView)
            {
                equipmnetGroupsView.EquipmentUpdated -= EquipmnetGroupsView_EquipmentUpdated;
            }

            equipmentItem = null;
            equipmnetGroupsView = null;
        }

        private void ShowEquipmentItemHighlight()
        {
            // When this yields no item, nothing is highlighted and nothing is logged.
            equipmentItem = equipmnetGroupsView.GetRandomEquipmentItem();

            if (equipmentItem)
            {
                var highlight = equipmentItem.GetComponent<TutorialInteractionTargetHighlight>();

                if (highlight)
                {
                    highlight.Enable();
                }
                else
                {
                    Logger.LogError(string.Format(
                        "Cannot find component {0} on the equipment item.",
                        typeof(TutorialInteractionTargetHighlight)), "TUTORIAL");
                }
            }
        }

        private void HideEquipmentItemHighlight()
        {
            if (equipmentItem)
            {
                var highlight = equipmentItem.GetComponent<TutorialInteractionTargetHighlight>();

                if (highlight)
                {
                    highlight.Disable();
                }
            }
        }

        private void EquipmnetGroupsView_EquipmentUpdated()
        {
            // The old item's highlight is disabled before equipmentItem is overwritten by the new
            // pick.
            HideEquipmentItemHighlight();
            ShowEquipmentItemHighlight();
        }
    }

    /// <summary>
    /// While training is set up, highlights an inactive badge when the training price can be
    /// covered and an active badge when it cannot, and picks again after each change in
    /// affordability or in the number of used training slots.
    /// </summary>
    public sealed class InitializeSoldierTrainingPointer : ITutorialActionPointer
    {
        private readonly IPriceCollector priceCollector;
        private readonly GameObjectTagName soldierTrainingViewTag;

        private SoldierTrainingView trainingView;
        private CoroutineExecution priceCheckCoroutine;
        private TutorialInteractionTargetHighlight badgeHighlight;

        public InitializeSoldierTrainingPointer(IPriceCollector priceCollector, GameObjectTagName soldierTrainingViewTag)
        {
            this.priceCollector = priceCollector;
            this.soldierTrainingViewTag = soldierTrainingViewTag;
        }

        public void Show()
        {
            trainingView = GameObjectTag.GetTaggedComponent<SoldierTrainingView>(soldierTrainingViewTag, true);

            if (trainingView)
            {
                StartActionPointerVisualization();
            }
        }

        public void Hide()
        {
            StopActionPointerVisualization();
        }

        private void StartActionPointerVisualization()
        {
            priceCheckCoroutine = CoroutineUtils.StartCoroutine(CheckTrainingPriceCoroutine());
        }

        private void StopActionPointerVisualization()
        {
            // With trainingView null, HasTrainingSetupChanged reports a change.
            trainingView = null;

            HideBadgePointer();

            if (priceCheckCoroutine != null)
            {
                priceCheckCoroutine.Stop();
                priceCheckCoroutine = null;
            }
        }

        /// <summary>
        /// One cycle: highlight, wait for a change, remove the highlight, then start the next
        /// cycle, which stores its handle in priceCheckCoroutine so that Hide stops the current
        /// one.
        /// </summary>
        private IEnumerator CheckTrainingPriceCoroutine()
        {
            ShowBadgePointer();

            yield return CoroutineUtils.Wait(TrainingSetupChangedAwait());

            HideBadgePointer();

            StartActionPointerVisualization();
        }

        private void ShowBadgePointer()
        {
            // If the collector can cover the price this is false and an inactive badge is
            // highlighted; if it cannot, an active badge.
            var showActiveBadge = !priceCollector.CanCoverPrice(GetTrainingPrice());

            badgeHighlight = GetBadgeHighlight(showActiveBadge);

            if (badgeHighlight != null)
            {
                badgeHighlight.Enable();
            }
            else
            {
                Logger.LogError(string.Format(
                    "Cannot find component {0} on a badge.", typeof(TutorialInteractionTargetHighlight)),
                    "TUTORIAL");
            }
        }

        private void HideBadgePointer()
        {
            if (badgeHighlight != null)
            {
                badgeHighlight.Disable();
                badgeHighlight = null;
            }
        }

        private TutorialInteractionTargetHighlight GetBadgeHighlight(bool forActiveBadge)
        {
            var badge = forActiveBadge ? trainingView.GetRandomActiveBadge() : trainingView.GetRandomInactiveBadge();

            if (badge)
            {
                // Null when the badge has no highlight child; ShowBadgePointer then logs an error,
                // so a missing badge logs two errors.
                return badge.GetComponentInChildren<TutorialInteractionTargetHighlight>();
            }

            Logger.LogError(string.Format("There is no {0} badge.", forActiveBadge ? "active" : "inactive"), "TUTORIAL");

            return null;
        }

        private IEnumerator TrainingSetupChangedAwait()
        {
            if (trainingView)
            {
                // Takes the affordability and the used slot count at the start; the loop below
                // polls once per frame until either value differs.
                var couldCoverPrice = priceCollector.CanCoverPrice(GetTrainingPrice());
                var trainingSlotsUsedCount = trainingView.SoldierTrainingProcess.TrainigSlotsUsedCount;

                while (!HasTrainingSetupChanged(couldCoverPrice, trainingSlotsUsedCount))
                {
                    yield return null;
                }
            }
        }

        private bool HasTrainingSetupChanged(bool couldCoverPrice, int previouslyTrainingSlotsUsedCount)
        {
            if (trainingView)
            {
                return priceCollector.CanCoverPrice(GetTrainingPrice()) != couldCoverPrice ||
                    trainingView.SoldierTrainingProcess.TrainigSlotsUsedCount != previouslyTrainingSlotsUsedCount;
            }

            // A view gone during the wait counts as a change, so the waiting loop ends instead of
            // polling forever.
            return true;
        }

        private Price GetTrainingPrice()
        {
            return trainingView.SoldierTrainingProcess.GetTrainPrice();
        }
    }
}
