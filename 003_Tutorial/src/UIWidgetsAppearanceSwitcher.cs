/*
 * Shows a control as enabled or disabled by giving its inner widgets one of two serialized colors.
 * Widgets that are UILabels also switch their effect style. The state is applied only when
 * IsActive is set, so the initial true value is not pushed to the widgets by itself.
 */
using UnityEngine;

public class UIWidgetsAppearanceSwitcher : UIControlAppearanceSwitcher
{
  [SerializeField]
  private UIWidget[] innerWidgets;
  [SerializeField]
  private UILabel.Effect disabledLabelEffect;

  private bool isActive = true;

  [SerializeField]
  private Color enabledWidgetColor = Color.white;
  [SerializeField]
  private Color diabledWidgetColor = Color.grey;
  [SerializeField]
  private UILabel.Effect enabledLabelEffect = UILabel.Effect.Outline;

  public override bool IsActive
  {
    get
    {
      return isActive;
    }
    set
    {
      isActive = value;
      UpdateState();
    }
  }

  private void UpdateState()
  {
    foreach (UIWidget widget in this.innerWidgets)
    {
      widget.color = this.isActive ? this.enabledWidgetColor : this.diabledWidgetColor;
      // Only labels get the effect change; other widgets are just recolored.
      UILabel label = widget as UILabel;
      if (label != null)
      {
        label.effectStyle = this.isActive ? this.enabledLabelEffect : this.disabledLabelEffect;
      }
    }
  }
}
