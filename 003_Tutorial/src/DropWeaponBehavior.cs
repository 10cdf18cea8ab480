/*
 * Detaches a weapon from its holder and lets it fall before removing it. Start hides the two
 * physics bodies. Drop shows them and unparents the object, then starts a coroutine that turns on
 * gravity for one body, pushes the other upward and destroys the whole object two seconds later.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class DropWeaponBehavior : MonoBehaviour
{
    private const float DROPPED_WEAPON_LIFE_TIME = 2f;
    private const float PUSH_FORCE_VALUE = 20000f;

    [SerializeField]
    private Rigidbody centreOfMass;

    [SerializeField]
    private Rigidbody pointOfImpact;

    private void Start()
    {
        centreOfMass.gameObject.SetActive(false);
        pointOfImpact.gameObject.SetActive(false);
    }

    public void Drop()
    {
        centreOfMass.gameObject.SetActive(true);
        pointOfImpact.gameObject.SetActive(true);

        // Clearing the parent stops the holder's movement from carrying the weapon along while it
        // falls.
        transform.parent = null;
        StartCoroutine(LifetimeCoroutine(DROPPED_WEAPON_LIFE_TIME));
    }

    private IEnumerator LifetimeCoroutine(float lifetime)
    {
        centreOfMass.useGravity = true;
        pointOfImpact.AddForce(Vector3.up * PUSH_FORCE_VALUE);

        yield return new WaitForSeconds(lifetime);

        Destroy(gameObject);
    }
}
