// Stand-in for NGUI: UISlider, a progress bar that the player can drag.
/// <summary>
/// A slider: a progress bar (value, foreground widget, onChange) whose value a drag on it moves.
/// </summary>
public class UISlider : UIProgressBar
{
}
