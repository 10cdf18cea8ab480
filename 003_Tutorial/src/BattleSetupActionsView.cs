/*
 * Builds and animates the list of per-soldier setup actions: a Replace button when army editing is
 * allowed, and Heal or Revive consumable buttons when healing is allowed and the caller permits
 * them. Buttons are taken from the shared pool, parented under the content table and subscribed to
 * here. Initialize first returns any earlier buttons to the pool, so one instance can be
 * re-initialized for different soldiers. Show reveals the items one by one in a coroutine and
 * raises Shown at the end, while Hide cuts them off at once. Clicks are forwarded as
 * ActionSelected or ConsumableSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dranera.Troopers.Common;

public class BattleSetupActionsView : MonoBehaviour
{
    [SerializeField]
    private UITable contentTable;

    [SerializeField]
    private BattleSetupActionButtonsPool viewsPool;

    /// <summary>
    /// Seconds waited after revealing each item; with one action, two consumables and a value of
    /// 0.1, Shown fires roughly 0.3 s plus a few frames after Show.
    /// </summary>
    [SerializeField]
    private float itemsAppearDelay = 0.1f;

    private Coroutine animateCoroutine;

    /// <summary>
    /// Buttons this view has currently taken from the pool; Reset returns every one of them and
    /// empties both lists.
    /// </summary>
    private List<UIBattleSetupActionButton> battleSetupActionButtons = new List<UIBattleSetupActionButton>();
    private List<UIConsumableButton> consumableButtons = new List<UIConsumableButton>();

    public event Action<BattleSetupActionName> ActionSelected;
    public event Action<ConsumableItemName> ConsumableSelected;
    public event Action Shown;

    public void Initialize(ISquadMetaController missionController, bool canHeal, bool canRevive)
    {
        // Buttons from an earlier call are returned before new ones are taken, so repeated calls
        // do not pile up items.
        Reset();

        if (missionController.IsEditArmyAvailable)
        {
            var button = SetupActionButton(BattleSetupActionName.Replace);
            battleSetupActionButtons.Add(button);
        }

        // Both consumable buttons depend on the controller allowing healing; canHeal and canRevive
        // only narrow that down for the current soldier.
        if (missionController.IsHealingsAvailable)
        {
            if (canHeal)
            {
                var button = SetupConsumableButton(ConsumableItemName.Heal, missionController);
                consumableButtons.Add(button);
            }
            if (canRevive)
            {
                var button = SetupConsumableButton(ConsumableItemName.Revive, missionController);
                consumableButtons.Add(button);
            }
        }

        contentTable.Reposition();
    }

    /// <summary>
    /// Refreshes count and limit on the consumable buttons that already exist, without adding or
    /// removing any; if the set of allowed consumables changes, Initialize has to be called
    /// instead.
    /// </summary>
    public void UpdateView(ISquadMetaController missionController, bool canHeal, bool canRevive)
    {
        if (missionController.IsHealingsAvailable)
        {
            foreach (var button in consumableButtons)
            {
                var count = missionController.ConsumablesStateProvider.GetConsumablesCount(button.ConsumableName);
                var limit = missionController.ConsumablesStateProvider.GetConsumablesLimit(button.ConsumableName);

                button.Initialize(button.ConsumableName, count, limit, missionController.ConsumableRefilling);
            }
        }
    }

    public void Show()
    {
        animateCoroutine = StartCoroutine(AnimateItems());
    }

    /// <summary>
    /// Stops any reveal in progress, then disables input and zeroes alpha on every button, so none
    /// is left clickable or half visible.
    /// </summary>
    public void Hide()
    {
        if (animateCoroutine != null)
        {
            StopCoroutine(animateCoroutine);
        }

        foreach (var button in battleSetupActionButtons)
        {
            button.ButtonCollider.enabled = false;
            button.ButtonWidget.alpha = 0;
            button.ButtonTransition.Hide(true);
        }

        foreach (var button in consumableButtons)
        {
            button.GetComponent<Collider>().enabled = false;
            button.GetComponent<UIWidget>().alpha = 0;
            button.GetComponent<UITransition>().Hide(true);
        }
    }

    public int GetActiveItemsCount()
    {
        return battleSetupActionButtons.Count + consumableButtons.Count;
    }
    
    private void OnConsumableSelected(ConsumableItemName consumableItemName)
    {
        var handler = ConsumableSelected;
        if (handler != null)
        {
            handler(consumableItemName);
        }
    }

    private void OnBattleSetupActionSelected(BattleSetupActionName actionName)
    {
        var handler = ActionSelected;
        if (handler != null)
        {
            handler(actionName);
        }
    }

    private void OnShown()
    {
        if (Shown != null)
        {
            Shown();
        }
    }

    /// <summary>
    /// Click handlers are removed before each button goes back to the pool, so a button that is
    /// later reused elsewhere no longer calls into this view.
    /// </summary>
    private void Reset()
    {
        if (animateCoroutine != null)
        {
            StopCoroutine(animateCoroutine);
        }

        foreach (var button in battleSetupActionButtons)
        {
            button.Clicked -= BattleSetupActionButton_Clicked;
            viewsPool.PutBattleSetupActionButton(button);;
        }

        foreach (var button in consumableButtons)
        {
            button.Clicked -= ConsumableButton_Clicked;
            viewsPool.PutConsumableButton(button);
        }

        battleSetupActionButtons.Clear();
        consumableButtons.Clear();
    }

    private IEnumerator AnimateItems()
    {
        // The table is laid out and one frame passes before anything is revealed, so the
        // transitions start from the repositioned places.
        contentTable.Reposition();

        yield return null;

        // Action buttons appear first and consumables after them; each button becomes clickable at
        // the moment its show transition starts.
        foreach (var item in battleSetupActionButtons)
        {
            item.GetComponent<Collider>().enabled = true;
            item.GetComponent<UITransition>().Show(false);
            yield return new WaitForSeconds(itemsAppearDelay);
        }

        yield return null;

        foreach (var item in consumableButtons)
        {
            item.GetComponent<Collider>().enabled = true;
            item.GetComponent<UITransition>().Show(false);
            yield return new WaitForSeconds(itemsAppearDelay);
        }

        OnShown();
    }

    private UIBattleSetupActionButton SetupActionButton(BattleSetupActionName actionName)
    {
        var button = viewsPool.GetBattleSetupActionButton();
        // The pooled button is reparented under the table and given an identity local transform,
        // so position, rotation or scale left over from earlier use does not affect the layout.
        button.transform.parent = contentTable.transform;
        button.transform.localPosition = Vector3.zero;
        button.transform.localRotation = Quaternion.identity;
        button.transform.localScale = Vector3.one;

        button.Clicked += BattleSetupActionButton_Clicked;

        return button;
    }

    private UIConsumableButton SetupConsumableButton(ConsumableItemName consumableName, ISquadMetaController missionController)
    {
        var button = viewsPool.GetConsumableButton();
        var count = missionController.ConsumablesStateProvider.GetConsumablesCount(consumableName);
        var limit = missionController.ConsumablesStateProvider.GetConsumablesLimit(consumableName);
        button.Initialize(consumableName, count, limit, missionController.ConsumableRefilling);
        button.transform.parent = contentTable.transform;
        button.transform.localPosition = Vector3.zero;
        button.transform.localRotation = Quaternion.identity;
        button.transform.localScale = Vector3.one;

        button.Clicked += ConsumableButton_Clicked;

        return button;
    }
    
    /// <summary>
    /// Plays the consumable's use sound and then raises ConsumableSelected.
    /// </summary>
    private void ConsumableButton_Clicked(ConsumableItemName consumableItemName)
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.GetConsumableUseSFXKey(consumableItemName));
        OnConsumableSelected(consumableItemName);
    }

    private void BattleSetupActionButton_Clicked(BattleSetupActionName actionName)
    {
        OnBattleSetupActionSelected(actionName);
    }
}
