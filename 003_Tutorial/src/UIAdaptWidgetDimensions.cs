using Dranera.Unity;
using UnityEngine;

/// <summary>
/// The adapter of widget dimensions.
/// Makes target widget adapt to dimensions of the pattern one.
/// The adaptation process will start once, when widget is enabled the first time.
/// </summary>
public sealed class UIAdaptWidgetDimensions : MonoBehaviour
{
    [Tooltip("Widget whose dimensions are to be adapted to dimensions of another one.")]
    [SerializeField]
    private UIWidget targetWidget;
    [Tooltip("Widget whose dimensions the pattern.")]
    [SerializeField]
    private UIWidget patternWidget;
    private bool isAdapted;

    private void OnEnable()
    {
        // The flag makes adaptation happen only on the first enable; later enables keep the size
        // already set.
        if (isAdapted) return;
        Evaluate();
    }

    private void Evaluate()
    {
        // Set before the delayed action runs, so a disable and re-enable during the waiting frame
        // does not queue a second adaptation.
        isAdapted = true;

        // Waiting one frame for correct calculation of NGUI widget bounds.
        var actions = new ExecutingAction[]
        {
            new WaitFramesAction(1), 
            new FunctionalityAction(delegate { targetWidget.SetDimensions(patternWidget.width, patternWidget.height); })
        };
        // The pattern size is read only after the one-frame wait, not at enable time.
        ExecutingAction.ExecuteSequence(actions);
    }
}
