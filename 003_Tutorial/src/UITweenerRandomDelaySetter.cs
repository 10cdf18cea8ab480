/*
 * On Awake, sets the tweener's delay to a random value in [0, 1) from one shared generator.
 */
using UnityEngine;

public class UITweenerRandomDelaySetter : MonoBehaviour
{
    private static readonly System.Random random = new System.Random();
    [SerializeField]
    private UITweener uiTweener;

    private void Awake()
    {
        uiTweener.delay = GetRandomDelay();
    }

    private float GetRandomDelay()
    {
        return (float)random.NextDouble();
    }
}
