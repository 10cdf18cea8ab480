/*
 * List card for a soldier signature the player does not own. Initialize stores the signature and
 * shows its avatar, and clicks and strong presses pass that signature on through the Click and
 * StrongPress events.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class UINotCollectedTrooperListCard : MonoBehaviour
{
	[Tooltip("Card with trooper avatar picture.")]
	[SerializeField]
	private UITrooperCard trooperCard;

    [SerializeField]
    private UIEventButton button;

    private SoldierSignature soldierSignature;

    public event System.Action<SoldierSignature> Click;

    public event System.Action<SoldierSignature> StrongPress;

    private void Awake()
	{
	    button.Click += Button_Click;
	    button.StrongPress += Button_StrongPress;
	}

	public void Initialize(SoldierSignature soldierSignature)
	{
	    // Stored so that the button handlers can pass it on.
	    this.soldierSignature = soldierSignature;
		trooperCard.Show(soldierSignature);
	}

    private void Button_Click()
    {
        var handler = Click;

        if (handler != null)
        {
            handler(soldierSignature);
        }
    }

    private void Button_StrongPress()
    {
        var handler = StrongPress;

        if (handler != null)
        {
            handler(soldierSignature);
        }
    }
}
