/*
 * Moves the dynamic 2D part to the up or bottom pivot's local position. The end-of-battle
 * presenter picks one by whether the reward is empty.
 */
using UnityEngine;

public sealed class EndBattleDynamicViewShifter : MonoBehaviour
{
    [SerializeField]
    private Transform dynamicPart2D;

    [SerializeField]
    private Transform upPivot2DDynamicPart;

    [SerializeField]
    private Transform bottomPivot2DDynamicPart;

    public void ShiftUp()
    {
        dynamicPart2D.localPosition = upPivot2DDynamicPart.localPosition;
    }

    public void ShiftDown()
    {
        dynamicPart2D.localPosition = bottomPivot2DDynamicPart.localPosition;
    }
}
