/*
 * Manages one slot of the fighting-squad editor. A slot is set up as hidden, locked or unlocked,
 * and then holds at most one SquadTrooperView. SetItem and SetItemSilent both parent the trooper
 * under root and refresh the synergy tiles, but only SetItem plays a click, runs the scale-in
 * animation and raises SoldierSet. RemoveItem undoes the placement and raises SoldierRemoved. The
 * synergy tiles are paired by index, with synergySkillViews holding each tile's content and
 * transitionItems its show and hide animation. A click on any tile opens a popup for the matching
 * synergy of the current soldier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class FightingSquadEditingSlotView : MonoBehaviour
{
    /// <summary>
    /// Time for scaling with curve.
    /// </summary>
    [Tooltip("Time for scaling with curve.")]
    [SerializeField]
    private float scaleTime = 0.2f;

    /// <summary>
    /// Array of views visualizing synergy skills.
    /// </summary>
    [Tooltip("Array of views visualizing synergy skills.")]
    [SerializeField]
    private SoldierSynergySkillInteractiveView[] synergySkillViews;

    /// <summary>
    /// Curve for scaling when item is set into the slot.
    /// </summary>
    [Tooltip("Curve for scaling when item is set into the slot.")]
    [SerializeField]
    private AnimationCurve scaleCurve;

    [SerializeField]
    private UITransition[] transitionItems;

    [SerializeField]
    private UITable synergyTable;

    [SerializeField]
    private UIEventButton lockedItemButton;

    [SerializeField]
    private GameObject lockedRoot;

    [SerializeField]
    private UILabel requiredLevelLabel;

    [SerializeField]
    private Transform root;

    [SerializeField]
    private UIEffectsPlayback uiEffectsPlayback;

    private Coroutine synergyAnimateCoroutine;

    /// <summary>
    /// Pause between the start of one synergy tile's show transition and the start of the next.
    /// </summary>
    private float tilesAppearDelay = 0.01f;

    /// <summary>
    /// Scale given to synergy views whose skill is inactive; views with an active skill use 1.
    /// </summary>
    private const float INACTIVE_SCALE_VALUE = 0.7f;

    public event Action<SquadTrooperView> SoldierSet;
    public event Action<SquadTrooperView> SoldierRemoved;

    #region SlotView Properties

    public bool IsEmpty { get; private set; }

    public bool IsLocked { get; private set; }

    public SquadTrooperView Item { get; private set; }

    #endregion

    #region SlotView logic

    private void Awake()
    {
        // Both the normal click and the disabled click of a synergy view lead to the same popup.
        this.lockedItemButton.Click += this.LockedItemButton_Click;
        foreach (SoldierSynergySkillInteractiveView synergySkillView in this.synergySkillViews)
        {
            synergySkillView.Clicked += this.SynergySkillView_Clicked;
            synergySkillView.ClickedToDisabled += this.SynergySkillView_Clicked;
        }
    }

    public void InitializeLocked(int unlockLevel)
    {
        this.Initialize(true);
        // Shows the level one above unlockLevel, so an unlockLevel of 4 displays level 5.
        this.requiredLevelLabel.text = PlayerLocUtils.GetShortLocalizedLevel(unlockLevel + 1);
    }

    public void InitializeUnlocked()
    {
        this.Initialize(false);
    }

    public void InitializeHidden()
    {
        // A hidden slot counts as empty and not locked, so SquadSetup skips it and SetItem on it
        // is not rejected.
        this.gameObject.SetActive(false);
        this.IsEmpty = true;
        this.IsLocked = false;
    }

    public void SetItem(SquadTrooperView item)
    {
        // On a locked slot the call only logs an error: the item is not moved and no event is
        // raised.
        if (!this.IsLocked)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);
            this.SetItemIntoSlot(item);
            this.RefreshSynergyState();
            StartCoroutine(this.AnimateCoroutine());
            this.OnSoldierSet(item);
        }
        else
        {
            Logger.LogError("Fighting squad slot is locked.", "MILITARY_BASE");
        }
    }

    /// <summary>
    /// Same placement as SetItem, but with no sound, no scale animation and no SoldierSet event.
    /// FightingSquadView uses it to fill slots from the stored squad.
    /// </summary>
    public void SetItemSilent(SquadTrooperView item)
    {
        if (!this.IsLocked)
        {
            this.SetItemIntoSlot(item);
            this.RefreshSynergyState();
        }
        else
        {
            Logger.LogError("Fighting squad slot is locked.", "MILITARY_BASE");
        }
    }

    public void RemoveItem()
    {
        if (!this.IsEmpty)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ButtonClick);
            var lastItem = this.RemoveItemFromSlot();
            this.InitializeSynergySkillViews();
            // Stops the scale-in coroutine, which reads Item (now null), and the staggered synergy
            // tile coroutine.
            this.StopAllCoroutines();
            this.OnSoldierRemoved(lastItem);
        }
        else
        {
            Logger.LogError("Slot is empty already.", "MILITARY_BASE");
        }
    }

    public void RefreshSynergyState()
    {
        if (this.Item != null)
        {
            // Fills and shows one tile per synergy entry. The previous staggered animation is
            // stopped before a new one starts, so only one runs at a time.
            this.SetupSynergyInfo(this.Item.Soldier.Skills.SynergyInfo.ToArray());
            if (this.synergyAnimateCoroutine != null)
            {
                this.StopCoroutine(this.synergyAnimateCoroutine);
            }
            this.synergyAnimateCoroutine = this.StartCoroutine(this.SynergyAnimateCoroutine(this.Item.Soldier.Skills.SynergyInfo.Count()));
        }
        else
        {
            this.InitializeSynergySkillViews();
        }
    }

    public void ShowUnlockAnimation()
    {
        this.uiEffectsPlayback.Play();
    }
    #endregion

    #region GameViewState members

    public void ResetState()
    {
        this.StopAllCoroutines();
        if (this.Item != null)
        {
            this.IsEmpty = true;
            this.Item = null;
        }
    }
    #endregion

    #region Event handlers

    private void LockedItemButton_Click()
    {
        string text = Loc.GetTranslation("BattleSquadEdititngScreen", "LockedSlotHint");
        Singleton<UIHintController>.Instance.ShowHint(text, Constants.Colors.WHITE);
    }

    private void SynergySkillView_Clicked(SynergySkillInfo skill)
    {
        this.ShowSynergyInfo(skill);
    }
    #endregion

    #region Private implementation

    private void ShowSynergyInfo(SynergySkillInfo skill)
    {
        if (this.Item != null)
        {
            // Looks up the current soldier's own synergy entry with the clicked tile's Buddy.
            // First throws if the soldier has no such entry.
            SynergySkillInfo synergySkillInfo =
                this.Item.Soldier.Skills.SynergyInfo.First(item => item.Buddy.Equals(skill.Buddy));
            PopupManager.ShowSynegryInfoPopup(synergySkillInfo);
        }
    }

    private void Initialize(bool isLocked)
    {
        this.InitializeSynergySkillViews();
        this.IsEmpty = true;
        this.IsLocked = isLocked;
        this.lockedRoot.SetActive(isLocked);
        this.gameObject.SetActive(true);
    }

    private void SetItemIntoSlot(SquadTrooperView item)
    {
        this.Item = item;
        this.IsEmpty = false;
        item.transform.SetParent(this.root);
        item.transform.Reset(true);
        // The slot turns off the trooper's drag restriction, and RemoveItemFromSlot turns the
        // angle restriction back on, matching how reserve views are created.
        item.DisableDragRestriction();
    }

    private SquadTrooperView RemoveItemFromSlot()
    {
        var lastItem = this.Item;
        this.IsEmpty = true;
        this.Item = null;
        lastItem.EnableAngleDragRestriction();
        return lastItem;
    }

    private void InitializeSynergySkillViews()
    {
        // Hides every tile instantly and deactivates it, however many synergy entries the soldier
        // has.
        foreach (UITransition transition in this.transitionItems)
        {
            transition.Hide(true);
            transition.gameObject.SetActive(false);
        }
    }

    private void SetupSynergyInfo(IList<SynergySkillInfo> synergy)
    {
        // Each synergy entry needs its own view. transitionItems is indexed the same way, so it
        // needs at least as many entries.
        if (synergy.Count > this.synergySkillViews.Length)
        {
            throw new InvalidOperationException("Synergy entities count more than icons on UI.");
        }

        for (int i = 0; i < synergy.Count; i++)
        {
            var skill = synergy[i];
            var synergySkillView = this.synergySkillViews[i];
            var transitionItem = this.transitionItems[i];
            synergySkillView.Setup(skill, skill.IsSkillActive);
            synergySkillView.SetScale(skill.IsSkillActive ? 1f : INACTIVE_SCALE_VALUE);
            transitionItem.gameObject.SetActive(true);
            transitionItem.Show(true);
        }
        // The table is repositioned only after all tiles for this soldier have been activated.
        this.synergyTable.Reposition();
    }

    private IEnumerator SynergyAnimateCoroutine(int count)
    {
        // Waits a frame, instantly hides the first count tiles, then waits another frame and shows
        // them one by one. For example, with 3 entries and a 0.01 s delay, tile 1 starts about
        // 0.01 s after tile 0 and tile 2 about 0.02 s after it; each wait lasts at least one
        // frame.
        yield return null;
        for (int i = 0; i < count ; i++)
        {
            UITransition item = this.transitionItems[i];
            item.Hide(true);
        }

        yield return null;

        int index = 0;
        while(index < count)
        {
            UITransition item = this.transitionItems[index];
            item.Show();
            yield return new WaitForSeconds(this.tilesAppearDelay);
            index++;
        }
    }

    private IEnumerator AnimateCoroutine()
    {
        yield return null;
        // Samples the curve at the normalized time currentTime/scaleTime, from 0 toward 1. With
        // scaleTime 0.2 and 0.1 s elapsed, the curve is read at 0.5. The loop exits before
        // reaching 1, so the last line sets the final scale to exactly one.
        for (float currentTime = 0; currentTime < this.scaleTime; currentTime += Time.deltaTime)
        {
            this.Item.transform.localScale = Vector2.one*this.scaleCurve.Evaluate(currentTime/this.scaleTime);
            yield return null;
        }
        this.Item.transform.localScale = Vector3.one;
    }

    private void OnSoldierSet(SquadTrooperView soldier)
    {
        // The delegate is copied before the null check, so a handler removed between the check and
        // the call cannot cause a null invocation.
        var handler = this.SoldierSet;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    private void OnSoldierRemoved(SquadTrooperView soldier)
    {
        var handler = this.SoldierRemoved;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    #endregion
}
