/*
 * Grid cell component whose coordinates and size are serialized but hidden in the inspector, and
 * set through Initialize.
 */
using System;
using UnityEngine;

[Serializable]
public class Cell : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    private Vector2 coordinates = Vector2.zero;

    [SerializeField]
    [HideInInspector]
    private Vector2 size = Vector2.zero;

    public void Initialize(Vector2 coordinates, Vector2 size)
    {
        this.coordinates = coordinates;
        this.size = size;
    }
}
