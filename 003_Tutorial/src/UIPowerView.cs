/*
 * Shows a soldier's power as plain text next to a view of the soldier's class.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class UIPowerView : MonoBehaviour
{
    [SerializeField]
    private UILabel powerLabel;

    [SerializeField]
    private SoldierClassView soldierClassView;

    public void Setup(SoldierClass soldierClass, int power)
    {
        powerLabel.text = power.ToString();
        soldierClassView.Show(soldierClass);
    }
}
