/*
 * Shows a recruited soldier on a trooper card, plus hint labels chosen by what the recruit
 * contributed. It plays or stops an optional effects playback when the reward view asks for
 * animated or immediate display. Setup draws the card from the soldier's signature and then picks
 * the labels; the upgrade case also reads the player's current army.
 */
using System;
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class UIRecruitedTrooperCard : RewardComponentView
{
    /// <summary>Showed card of trooper.</summary>
    [SerializeField]
    private UITrooperCard trooperCard;

    /// <summary>Label adding text duplicated.</summary>
    [SerializeField]
    private GameObject duplicatedLabelRoot;

    /// <summary>Object whitch adding text about Signature skill.</summary>
    [SerializeField]
    private GameObject signatureLabelRoot;

    /// <summary>Label adding text about Signature skill.</summary>
    [SerializeField]
    private UILabel signatureLabel;

    /// <summary>Effect.</summary>
    [Tooltip("Object responsible for playback of all animations synchronously.")]
    [OptionalProperty]
    [SerializeField]
    private UIEffectsPlayback effectsPlayback;

    /// <summary>Method shows the recruited soldier.</summary>
    /// <param name="recruitedSoldier">Recruited soldier.</param>
    public void Setup(RecruitedSoldier recruitedSoldier)
    {
        trooperCard.Show(recruitedSoldier.SoldierPassport.Signature); 

        SetupLabels(recruitedSoldier);
    }

    /// <summary>
    /// Plays the effects.
    /// </summary>
    protected override void ShowValueAnimated()
    {
        // effectsPlayback is optional, so when it is unassigned both display modes do nothing.
        if (effectsPlayback)
        {
            effectsPlayback.Play();
        }
    }

    /// <summary>
    /// Stops the effects.
    /// </summary>
    protected override void ShowValueImmediately()
    {
        if (effectsPlayback)
        {
            effectsPlayback.Stop();
        }
    }

    /// <summary>
    /// Method sets up labels by the soldier's contribution.
    /// </summary>
    /// <param name="recruitedSoldier">Recruited soldier.</param>
    private void SetupLabels(RecruitedSoldier recruitedSoldier)
    {
        // Values with no case here leave both label roots in whatever state an earlier Setup left
        // them.
        switch (recruitedSoldier.Contribution)
        {
            case RecruitedSoldierContribution.Newcommer:
                duplicatedLabelRoot.SetActive(false);
                signatureLabelRoot.SetActive(false);
                break;

            case RecruitedSoldierContribution.UnlockSignatureSkill:
            {
                // Unlock shows both the duplicate marker and the unlock hint, whose text comes
                // from the RecruitmentScreen translation category.
                duplicatedLabelRoot.SetActive(true);
                signatureLabelRoot.SetActive(true);
                const string SignatureAbilityUnlockedHint = "SignatureAbilityUnlockedHint";
                signatureLabel.text = Loc.GetTranslation("RecruitmentScreen", SignatureAbilityUnlockedHint);
                break;
            }

            case RecruitedSoldierContribution.UpgradeSignatureSkill:
            {
                duplicatedLabelRoot.SetActive(true);
                // The soldier is looked up by passport Id in the player's army, so it must already
                // be there. Its signature skill must be a SoldierSignatureSkill, or the cast
                // throws InvalidCastException.
                IArmy army = GameContext.Game.Player.Army;
                PlayerSoldier soldier = army.GetSoldier(recruitedSoldier.SoldierPassport.Id);
                var signatureSkill = (SoldierSignatureSkill)soldier.Skills.SignatureSkill;
                // At the maximum level no further upgrade is hinted, so only the duplicate label
                // stays visible.
                if (signatureSkill.IsMaxParametersLevelReached)
                {
                    signatureLabelRoot.SetActive(false);
                }
                else
                {
                    signatureLabelRoot.SetActive(true);
                    const string SignatureAbilityLevelUpHint = "SignatureAbilityLevelUpHint";
                    signatureLabel.text = Loc.GetTranslation("RecruitmentScreen", SignatureAbilityLevelUpHint);
                }

                break;
            }
        }
    }
}
