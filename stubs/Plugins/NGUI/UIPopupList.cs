// Stand-in for NGUI: UIPopupList, a drop-down list of strings (items, the chosen value, onChange).
using System.Collections.Generic;

/// <summary>
/// A drop-down list: keeps its items and the chosen one; choosing another runs onChange.
/// </summary>
public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
            {
                return;
            }
            mSelectedItem = value;
            EventDelegate.Execute(onChange);
        }
    }
}
