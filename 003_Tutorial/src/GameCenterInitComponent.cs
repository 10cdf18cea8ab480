/*
 * Reports itself initialized as soon as Initialize is called, doing nothing else.
 */
using UnityEngine;

public class GameCenterInitComponent : MonoBehaviour, IGameInitComponent
{
    public bool IsInitialized { get; private set; }

    public void Initialize()
    {
        IsInitialized = true;
    }
}
