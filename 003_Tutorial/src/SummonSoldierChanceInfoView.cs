/*
 * Shows one trooper card per recruit presentation item from a fixed array of cards. It rejects
 * lists longer than the array, hides all cards, and hides itself when the list is empty. It then
 * builds a signature from each item and shows the card at the same index.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration.Data;


public class SummonSoldierChanceInfoView : MonoBehaviour {
    [SerializeField] UITrooperCard[] trooperCards;

    public void Setup(IList<DraftCardRecruitPresentationConfig> items) {
        // Too many items throws before any card is changed.
        if (items.Count > trooperCards.Length) {
            var message = string.Format("The maximum count of items in Summon Soldier Chance Info View = {0}, but you want set {1}.",
                                        trooperCards.Length,
                                        items.Count);
            throw new InvalidOperationException(message);
        }

        // All cards are hidden first, so cards from an earlier, longer list do not stay visible.
        foreach (var trooper in trooperCards) {
            trooper.gameObject.SetActive(false);
        }

        gameObject.SetActive(items.Count != 0);

        for (int i = 0; i < items.Count; i++) {
            var itemInfo = items[i];
            // Both class and specialization must be set. An item missing either throws after the
            // earlier cards are already shown; for example, if the third item is incomplete, cards
            // 0 and 1 stay visible.
            if (itemInfo.SoldierClass != null && itemInfo.SoldierSpecialization != null) {
                var signature = new SoldierSignature(itemInfo.SoldierRarity,
                                                     itemInfo.SoldierClass.Value,
                                                     itemInfo.SoldierSpecialization.Value);
                trooperCards[i].Show(signature, false);
                trooperCards[i].gameObject.SetActive(true);
            } else {
                throw new InvalidOperationException("You are trying to show trooper card with empty Class and Specialization");
            }
        }
    }
}
