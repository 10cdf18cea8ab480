/*
 * Forces a fixed world rotation, given in Euler degrees, after Update every frame.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotation = new Vector3(-90, -130, 0);
    protected void LateUpdate()
    {
        this.transform.rotation = Quaternion.Euler(rotation);
    }
}
