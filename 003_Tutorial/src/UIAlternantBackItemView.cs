/*
 * Base view for list rows whose background alternates between two colors that subclasses can
 * override. Setting IsEven picks the color. Reading it compares the background's current color
 * with EvenColor, so any other tint reads as odd.
 */
using UnityEngine;

public abstract class UIAlternantBackItemView : MonoBehaviour
{
    [SerializeField]
    private UISprite background;

    public bool IsEven
    {
        get { return background.color == EvenColor; }
        set { background.color = value ? EvenColor : OddColor; }
    }

    protected virtual Color32 EvenColor
    {
        get { return new Color32((byte)128, (byte)121, (byte)76, (byte)255); } // 80794c
    }

    protected virtual Color32 OddColor
    {
        get { return new Color32((byte)151, (byte)142, (byte)89, (byte)255); } // 978e59
    }

    protected virtual UISprite Background
    {
        get { return this.background; }
    }
}
