/*
 * Sends recruitment requests for one draft card or all cards and removes the used cards from the
 * inventory as soon as each request is sent. On server success it turns the results into a
 * per-copy summary and a duplicate reward, adds the soldiers to the army, then raises
 * SoldiersRecruited. usedDraftCards links a request to its success callback: it holds the cards of
 * the latest request and is cleared once their use is logged. ContentsChanged passes subscriptions
 * straight through to the card inventory's update event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class SoldierRecruitmentCenter
{
    public event Action<SoldiersRecruitedEventArgs> SoldiersRecruited;

    public event Action ContentsChanged
    {
        add { draftCardsInventory.InventoryUpdated += value; }
        remove { draftCardsInventory.InventoryUpdated -= value; }
    }

    private readonly Player player;
    private readonly ArmyStateController armyStateController;
    private readonly IRecruitmentComponent recruitmentComponent;
    private readonly IInventoryAccess<DraftCard> draftCardsInventory;
    private readonly ArmyConfiguration armyCfg;
    /// <summary>
    /// Set by Recruit or RecruitAll and read, then cleared, by the success handler.
    /// </summary>
    private InventoryItemStack<DraftCard>[] usedDraftCards;

    public SoldierRecruitmentCenter(Player player, ArmyStateController armyStateController, IRecruitmentComponent recruitmentComponent, IInventoryAccess<DraftCard> draftCardsInventory, ArmyConfiguration armyCfg)
    {
        this.player = player;
        this.armyStateController = armyStateController;
        this.recruitmentComponent = recruitmentComponent;
        this.draftCardsInventory = draftCardsInventory;
        this.armyCfg = armyCfg;
    }

    public InventoryItemStack<DraftCard>[] GetDraftCards()
    {
        return draftCardsInventory.GetItemStacks().ToArray();
    }

    public void Recruit(DraftCard draftCard)
    {
        var recruitSoldiersOperation = recruitmentComponent.RecruitSoldier(draftCard.Identity.Name);
        // One stack holding a single copy of the chosen card.
        usedDraftCards = new[] { new InventoryItemStack<DraftCard>(draftCard, 1) };
        recruitSoldiersOperation.Succeeded += RecruitSoldiers_Succeeded;
        recruitSoldiersOperation.Send();
        // Cards leave the inventory right after sending, before the success callback arrives.
        draftCardsInventory.TakeItems(usedDraftCards);
    }

    public void RecruitAll()
    {
        var recruitSoldiersOperation = recruitmentComponent.RecruitAll();
        // Snapshot of all stacks taken before sending, so it matches the cards removed below.
        usedDraftCards = GetDraftCards();
        recruitSoldiersOperation.Succeeded += RecruitSoldiers_Succeeded;
        recruitSoldiersOperation.Send();
        draftCardsInventory.TakeItems(usedDraftCards);
    }

    /// <summary>
    /// Logs one analytics entry per card copy, e.g. a stack of 3 logs three times, then clears the
    /// record.
    /// </summary>
    private void ConsumeUsedDraftCards()
    {
        foreach (var draftCardStack in usedDraftCards)
        {
            for (int i = 0; i < draftCardStack.Count; i++)
            {
                AnalyticLogger.LogDraftCardUse(draftCardStack.Item.Identity.Name);
            }
        }

        usedDraftCards = null;
    }

    private SoldiersRecruitedEventArgs GetSoldierRecruitedEventArgs(IList<RecruitmentResultData> recruitmentResult, bool isOneSoldierRecruited)
    {
        var recruitmentSummary = GetRecruitedSoldiersSummary(recruitmentResult);
        var reward = GetDuplicatedSoldiersReward(recruitmentSummary);
        return new SoldiersRecruitedEventArgs(recruitmentSummary, reward, isOneSoldierRecruited);
    }

    /// <summary>
    /// Flattens results into one entry per recruited copy; a result with Count 3 adds three
    /// entries.
    /// </summary>
    private IList<RecruitedSoldier> GetRecruitedSoldiersSummary(IList<RecruitmentResultData> recruitmentResult)
    {
        var recruitmentSummary = new List<RecruitedSoldier>(recruitmentResult.Count);
        foreach (var soldierRecruitmentResult in recruitmentResult)
        {
            var recruitedSoldierSummary = GetRecruitedSoldierSummary(soldierRecruitmentResult);
            recruitmentSummary.AddRange(recruitedSoldierSummary);
        }

        return recruitmentSummary;
    }

    private IEnumerable<RecruitedSoldier> GetRecruitedSoldierSummary(RecruitmentResultData soldierRecruitmentResult)
    {
        // Newcomer status is read from the army as it stands before these results are added.
        if (IsSoldierNewcommer(soldierRecruitmentResult.RookiePassport))
        {
            return GetNewcommerRecruitmentSummary(soldierRecruitmentResult.RookiePassport, soldierRecruitmentResult.Count);
        }

        return GetDuplicatedSoldierRecruitmentSummary(soldierRecruitmentResult.RookiePassport, soldierRecruitmentResult.Count);
    }

    private bool IsSoldierNewcommer(ISoldierPassport soldierPassport)
    {
        return !armyStateController.Army.HasSoldier(soldierPassport.Signature);
    }

    /// <summary>
    /// For a soldier not yet in the army, the first copy joins, the second unlocks the signature
    /// skill and later ones upgrade it. Count 4 gives Newcommer, UnlockSignatureSkill,
    /// UpgradeSignatureSkill, UpgradeSignatureSkill.
    /// </summary>
    private IEnumerable<RecruitedSoldier> GetNewcommerRecruitmentSummary(ISoldierPassport soldierPassport, int count)
    {
        var recruitmentSummary = new List<RecruitedSoldier>(count);
        for (int i = 0; i < count; i++)
        {
            var recruitmentContribution = RecruitedSoldierContribution.Newcommer;
            if (i == 1)
            {
                recruitmentContribution = RecruitedSoldierContribution.UnlockSignatureSkill;
            }
            else if (i > 1)
            {
                recruitmentContribution = RecruitedSoldierContribution.UpgradeSignatureSkill;
            }

            var recruitedSoldier = new RecruitedSoldier(soldierPassport, recruitmentContribution);
            recruitmentSummary.Add(recruitedSoldier);
        }

        return recruitmentSummary;
    }

    private IEnumerable<RecruitedSoldier> GetDuplicatedSoldierRecruitmentSummary(ISoldierPassport soldierPassport, int count)
    {
        var recruitmentSummary = new List<RecruitedSoldier>(count);
        // If the owned soldier's signature skill is still locked, the first copy unlocks it and
        // the rest upgrade. E.g., Count 3 gives 2 upgrades, so index 0 unlocks while 1 and 2
        // upgrade. If the skill is already unlocked, every copy upgrades.
        var signatureSkillUpgradesCount = IsSoldierUnlockSignatureSkill(soldierPassport) ? count - 1 : count;
        for (int i = 0; i < count; i++)
        {
            var recruitmentContribution = RecruitedSoldierContribution.UnlockSignatureSkill;
            if (i >= count - signatureSkillUpgradesCount)
            {
                recruitmentContribution = RecruitedSoldierContribution.UpgradeSignatureSkill;
            }

            var recruitedSoldier = new RecruitedSoldier(soldierPassport, recruitmentContribution);
            recruitmentSummary.Add(recruitedSoldier);
        }

        return recruitmentSummary;
    }

    /// <summary>
    /// Reports false when the army has no soldier for the signature, which makes every copy count
    /// as an upgrade.
    /// </summary>
    private bool IsSoldierUnlockSignatureSkill(ISoldierPassport soldierPassport)
    {
        var soldier = armyStateController.Army.GetSoldier(soldierPassport.Signature);
        if (soldier != null)
        {
            return !soldier.Skills.IsSignatureSkillUnlocked;
        }

        return false;
    }

    /// <summary>
    /// Each non-newcomer entry adds the configured duplicate reward for its rarity and class; a new
    /// soldier recruited 3 times earns two rewards.
    /// </summary>
    private ApplicableReward GetDuplicatedSoldiersReward(IList<RecruitedSoldier> recruitmentSummary)
    {
        var playerReward = new PlayerReward();
        foreach (var item in recruitmentSummary.Where(item => item.Contribution != RecruitedSoldierContribution.Newcommer))
        {
            var soldierPassport = item.SoldierPassport;
            var reward = armyCfg.GetDuplicateRecruitReward(soldierPassport.Rarity, soldierPassport.Class);
            playerReward.Add(reward);
        }

        return new ApplicableReward(playerReward, player);
    }

    private void Recruit(IList<RecruitmentResultData> recruitmentResult)
    {
        armyStateController.RecruitSoldiers(recruitmentResult);
    }

    private void RecruitSoldiers_Succeeded(RecruitSoldiersSucceededEventArgs e)
    {
        // Order matters: the summary and reward are built before the soldiers are added, so
        // newcomer and unlock checks see the army as it was.
        var eventArgs = GetSoldierRecruitedEventArgs(e.RecruitmentResult, e.IsOneSoldierRecruited);
        ConsumeUsedDraftCards();
        Recruit(e.RecruitmentResult);
        OnSoldiersRecruited(eventArgs);
    }

    private void OnSoldiersRecruited(SoldiersRecruitedEventArgs e)
    {
        var handler = SoldiersRecruited;
        if (handler != null)
        {
            handler(e);
        }
    }
}
