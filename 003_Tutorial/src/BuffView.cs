using UnityEngine;
using Dranera.Troopers.Common.Utils;

/// <summary>
/// Represents view logic for buff.
/// </summary>
public sealed class BuffView : MonoBehaviour
{
    #region Editor Fields

    [Tooltip("Buff/debuff icon.")]
    [SerializeField]
    private UISprite icon;

    [Tooltip("Buff/debuff background.")]
    [SerializeField]
    private UISprite background;

    [Tooltip("Object responsible for animated show/hide of the view as a whole.")]
    [SerializeField]
    private UITransition viewTransition;

    [Tooltip("Buff background color.")]
    [SerializeField]
    private Color buffColor = Color.green;

    [Tooltip("Debuff background color.")]
    [SerializeField]
    private Color debuffColor = Color.red;

    #endregion

    #region Properties

    /// <summary>
    /// Buff.
    /// </summary>
    public BattleSoldierBuff Buff { get; private set; }

    #endregion

    #region Public methods

    /// <summary>
    /// Set up for buff. Default view is hidden.
    /// </summary>
    public void Setup(BattleSoldierBuff buff)
    {
        // The sprite is chosen only by effect; the background colour tells buff from debuff.
        icon.TrySetSpritePicture(BuffUtils.GetSpriteName(buff.Effect), false);
        background.color = buff.IsPositive ? buffColor : debuffColor;

        // Buff is kept so BuffsFrame can find this view again by effect, sign and type.
        Buff = buff;
    }

    /// <summary>
    /// Show buff icon animated.
    /// </summary>
    public void Show()
    {
        // Show passes false and Hide passes true to the same transition flag, so their meaning
        // follows UITransition.
        viewTransition.Show(false);
    }

    /// <summary>
    /// Hide buff icon animated.
    /// </summary>
    public void Hide()
    {
        viewTransition.Hide(true);
    }

    #endregion
}
