/*
 * Marks the button of one consumable on a soldier's action context menu, which is found through a
 * tag, by enabling a highlight component under that button. Show does not mark at once: it starts
 * a coroutine that waits half a second, then searches the menu's active buttons and enables the
 * highlight of the first one whose consumable matches. Hide disables any enabled highlight and
 * stops the pending coroutine, so a Hide that arrives within the delay leaves nothing marked.
 */
using System.Collections;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Meta;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// Represent tutorial pointer that observe and mark game object button on soldier action context menu.
    /// </summary>
    public sealed class BattleSoldierActionContextMenuConsumablePointer : ITutorialActionPointer
    {
        private const float SHOW_BUTTON_POINTER_DELAY = 0.5f;
        private readonly GameObjectTagName battleSoldierActionContextMenuTag;
        private readonly ConsumableItemName consumable;
        private TutorialInteractionTargetHighlight buttonPointer;
        private CoroutineExecution showCoroutine;

        public BattleSoldierActionContextMenuConsumablePointer(GameObjectTagName battleSoldierActionContextMenuTag, ConsumableItemName consumable)
        {
            this.battleSoldierActionContextMenuTag = battleSoldierActionContextMenuTag;
            this.consumable = consumable;
        }

        public void Show()
        {
            ShowButtonPointer();
        }

        public void Hide()
        {
            HideButtonPointer();
        }
        
        #region Show button pointer

        private IEnumerator ShowButtonPointerDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            // The search runs only after the wait, so buttons the menu creates or activates within
            // the delay are found; if none matches, buttonPointer stays null and nothing is
            // enabled.
            buttonPointer = GetButtonPointer();
            if (buttonPointer)
            {
                buttonPointer.Enable();
            }
        }

        private void ShowButtonPointer()
        {
            this.showCoroutine = CoroutineUtils.StartCoroutine(ShowButtonPointerDelayed(SHOW_BUTTON_POINTER_DELAY));
        }

        private void HideButtonPointer()
        {
            if (buttonPointer)
            {
                buttonPointer.Disable();
                buttonPointer = null;
            }

            if (this.showCoroutine != null)
            {
                this.showCoroutine.Stop();
                this.showCoroutine = null;
            }
        }

        private TutorialInteractionTargetHighlight GetButtonPointer()
        {
            IList<UIConsumableButton> buttons = GetConsumableButtons();
            foreach (var button in buttons)
            {
                if (button.ConsumableName == consumable)
                {
                    return button.GetComponentInChildren<TutorialInteractionTargetHighlight>();
                }
            }
            return null;
        }

        private IList<UIConsumableButton> GetConsumableButtons()
        {
            GameObject parent = GameObjectTag.GetObject(battleSoldierActionContextMenuTag);
            if (parent)
            {
                // Passing false skips inactive buttons, so a button that is currently hidden is
                // not marked.
                return parent.GetComponentsInChildren<UIConsumableButton>(false);
            }
            // With no tagged menu the search runs over an empty array, so GetButtonPointer returns
            // null.
            return new UIConsumableButton[0];
        }
        #endregion
    }
} 
