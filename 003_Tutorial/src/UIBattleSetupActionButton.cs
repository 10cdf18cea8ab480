/*
 * Button for one battle setup action. On Awake it subscribes to its UIEventButton and sets its
 * icon and localized title from the serialized action name, and each click raises Clicked with
 * that name. It also exposes its own collider, widget and transition, each looked up lazily.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UIEventButton))]
public class UIBattleSetupActionButton : MonoBehaviour
{
    [SerializeField]
    private BattleSetupActionName actionName;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UIEventButton button;

    [SerializeField]
    private UISprite iconSprite;

    private Collider buttonCollider;

    private UIWidget buttonWidget;

    private UITransition buttonTransition;

    /// <summary>
    /// The empty delegate default lets OnClicked raise the event without a null check.
    /// </summary>
    public event Action<BattleSetupActionName> Clicked = delegate { };

    public Collider ButtonCollider
    {
        get
        {
            // Looked up on this GameObject on first access and cached. If the component is absent,
            // the lookup repeats on every access and returns null.
            if (buttonCollider == null)
            {
                buttonCollider = GetComponent<Collider>();
            }

            return buttonCollider;
        }
    }

    public UIWidget ButtonWidget
    {
        get
        {
            if (buttonWidget == null)
            {
                buttonWidget = GetComponent<UIWidget>();
            }

            return buttonWidget;
        }
    }

    public UITransition ButtonTransition
    {
        get
        {
            if (buttonTransition == null)
            {
                buttonTransition = GetComponent<UITransition>();
            }

            return buttonTransition;
        }
    }

    public BattleSetupActionName ActionName
    {
        get
        {
            return actionName;
        }
    }

    private void Awake()
    {
        button.Click += Button_Click;
        // The content depends only on the serialized action name, so it is set once here and not
        // refreshed later.
        SetStaticContent();
    }

    private void SetStaticContent()
    {
        var spriteName = BattleSetupUtils.GetSpriteName(ActionName);
        iconSprite.TrySetSpritePicture(spriteName, true);
        titleLabel.text = BattleSetupUtils.GetLocalizedName(ActionName);
    }

    private void OnClicked()
    {
        Clicked(ActionName);
    }

    private void Button_Click()
    {
        OnClicked();
    }
}
