/*
 * Shows the battle result as one active label and one of three weapon animations. Win, Draw and
 * Lost each activate their own label and animation object, deactivate the other two, and play the
 * chosen animation.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class BattleResultView : MonoBehaviour
{
    [SerializeField]
    private UILabel defeatLabel;

    [SerializeField]
    private UILabel drawLabel;

    [SerializeField]
    private UILabel victoryLabel;

    [SerializeField]
    private Animation drawWeaponAnimation;

    [SerializeField]
    private Animation loseWeaponAnimation;

    [SerializeField]
    private Animation winWeaponAnimation;

    public void Show(BattleWaveResult result)
    {
        SetEnabledApropriateLabel(result);

        Play3DPartAnimation(result);
    }

    private void Play3DPartAnimation(BattleWaveResult result)
    {
        // Defaults to the win animation. A result outside the three cases plays it without
        // changing which objects are active.
        Animation animation = winWeaponAnimation; 

        switch (result)
        {
            case BattleWaveResult.Win:
                animation = winWeaponAnimation;
                winWeaponAnimation.gameObject.SetActive(true);
                drawWeaponAnimation.gameObject.SetActive(false);
                loseWeaponAnimation.gameObject.SetActive(false);
                break;
            case BattleWaveResult.Draw:
                animation = drawWeaponAnimation;
                winWeaponAnimation.gameObject.SetActive(false);
                drawWeaponAnimation.gameObject.SetActive(true);
                loseWeaponAnimation.gameObject.SetActive(false);
                break;
            case BattleWaveResult.Lost:
                animation = loseWeaponAnimation;
                winWeaponAnimation.gameObject.SetActive(false);
                drawWeaponAnimation.gameObject.SetActive(false);
                loseWeaponAnimation.gameObject.SetActive(true);
                break;
        }

        animation.Play();
    }

    private void SetEnabledApropriateLabel(BattleWaveResult result)
    {
        // For a value outside the three cases, all labels keep their current active state.
        switch (result)
        {
            case BattleWaveResult.Draw:
                drawLabel.gameObject.SetActive(true);
                victoryLabel.gameObject.SetActive(false);
                defeatLabel.gameObject.SetActive(false);
                break;
            case BattleWaveResult.Lost:
                drawLabel.gameObject.SetActive(false);
                victoryLabel.gameObject.SetActive(false);
                defeatLabel.gameObject.SetActive(true);
                break;
            case BattleWaveResult.Win:
                drawLabel.gameObject.SetActive(false);
                victoryLabel.gameObject.SetActive(true);
                defeatLabel.gameObject.SetActive(false);
                break;
        }        
    }
}
