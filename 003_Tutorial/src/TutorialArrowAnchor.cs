/*
 * Tutorial highlight that shows an animated arrow at a pivot. Enable creates the arrow from its
 * prefab on first use, anchors it and starts its animation. Disable undoes the anchoring and hides
 * the arrow, keeping the instance for reuse. Anchoring either parents the arrow to the pivot
 * directly or, when tutorial-screen rendering is set and the tagged alien-contents access exists,
 * hands the arrow to that manager. The manager then places it on the tutorial layer at the pivot's
 * screen position.
 */
using Dranera.Utils.Unity.Editor;
using JetBrains.Annotations;
using Tutorial;
using UnityEngine;

public sealed class TutorialArrowAnchor : TutorialInteractionTargetHighlight
{
    [Tooltip("Prefab of the tutorial arrow.")]
    [SerializeField]
    private TutorialArrow arrowPrefab;

    [Tooltip("Pivot where the arrow must be placed.")]
    [SerializeField]
    private Transform arrowPivot;

    [Tooltip("Value indicating whether the arrow must be rendered on tutorial screen.")]
    [FieldName("Render on tutorial screen")]
    [SerializeField]
    private bool isRenderOnTutorialScreen;

    [Tooltip("Value indicating whether the object the arrow should point at is dynamic.")]
    [SerializeField]
    private bool isArrowDynamic;

    private TutorialArrow arrow;
    private TutorialScreenAlienContents arrowScreenContents;

    public override void Enable()
    {
        this.InitializeArrow();
        this.SetArrowAnchor(this.arrowPivot);
        this.ShowArrow();
    }

    public override void Disable()
    {
        // Nothing to undo if Enable never created the arrow.
        if (this.arrow)
        {
            this.ResetArrowAnchor();
            this.HideArrow();
        }
    }

    private void InitializeArrow()
    {
        if (!this.arrow)
            this.arrow = this.CreateArrow();
    }

    private void ShowArrow()
    {
        this.arrow.gameObject.SetActive(true);
        this.arrow.Play();
    }

    private void HideArrow()
    {
        this.arrow.Stop();
        this.arrow.gameObject.SetActive(false);
    }

    private void SetArrowAnchor([NotNull] Transform pivot)
    {
        if (this.isRenderOnTutorialScreen)
            this.SetArrowAnchorThroughTutorialScreen(pivot);
        else
            this.SetArrowAnchorDirectly(pivot);
    }

    private void ResetArrowAnchor()
    {
        // Only the tutorial-screen path needs undoing; a directly parented arrow stays under its
        // pivot while hidden.
        if (this.isRenderOnTutorialScreen)
        {
            var tutorialScreenAlienContentsAccess = GameObjectTag.GetTaggedComponent<ITutorialScreenAlienContentsAccess>(
                GameObjectTagName.TutorialScreenAlienContentsAccess, true);

            if (tutorialScreenAlienContentsAccess != null)
            {
                tutorialScreenAlienContentsAccess.Detach(this.arrowScreenContents);
                this.arrowScreenContents = null;
                // After detaching, the arrow goes back under arrowPivot with its local transform
                // reset, the same state that direct anchoring gives.
                this.arrow.transform.SetParent(this.arrowPivot);
                this.arrow.transform.Reset();
            }
        }
    }

    private void SetArrowAnchorThroughTutorialScreen([NotNull] Transform pivot)
    {
        var tutorialScreenAlienContentsAccess = GameObjectTag.GetTaggedComponent<ITutorialScreenAlienContentsAccess>(
            GameObjectTagName.TutorialScreenAlienContentsAccess, true);

        if (tutorialScreenAlienContentsAccess != null)
        {
            this.SetArrowOnTutorialScreen(tutorialScreenAlienContentsAccess);
        }
        else
        {
            // Without the alien-contents manager, the arrow falls back to direct parenting, so it
            // still appears.
            this.SetArrowAnchorDirectly(pivot);
        }
    }

    private void SetArrowOnTutorialScreen(ITutorialScreenAlienContentsAccess tutorialScreenAlienContentsAccess)
    {
        this.arrowScreenContents = new TutorialScreenAlienContents(this.arrow.transform, this.arrowPivot, this.isArrowDynamic);
        // The manager sets the arrow's position but not its direction, so the pivot's local
        // rotation is copied onto the arrow's rotating pivot.
        this.arrow.SetDirection(this.arrowPivot.localRotation);
        tutorialScreenAlienContentsAccess.Attach(this.arrowScreenContents);
    }

    private void SetArrowAnchorDirectly([NotNull] Transform pivot)
    {
        this.arrow.transform.SetParent(pivot);
        this.arrow.transform.Reset();
    }

    private TutorialArrow CreateArrow()
    {
        // The instance is created unparented; the anchoring that follows in Enable places it.
        var arrowInstance = Instantiate(this.arrowPrefab.gameObject) as GameObject;

        return arrowInstance.GetComponent<TutorialArrow>();
    }
}
