/*
 * Drops a held weapon. Start hides the two helper bodies and keeps the weapon kinematic. Detach
 * shows them, frees the weapon from its parent and into physics, and starts a coroutine. The
 * coroutine pushes the impact-point body upward, then after one second raises Complete and
 * destroys the weapon.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class WeaponDetachBehaviour : EquipmentDetachBehaviour
{
    private const float PUSH_FORCE_VALUE = 20000;
    private const float DROPPED_WEAPON_LIFE_TIME = 1f;

    [SerializeField]
    private Rigidbody centreOfMass;

    [SerializeField]
    private Rigidbody pointOfImpact;

    private Rigidbody weaponRigidbody;

    private void Awake()
    {
        this.weaponRigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        centreOfMass.gameObject.SetActive(false);
        pointOfImpact.gameObject.SetActive(false);
        this.weaponRigidbody.isKinematic = true;
    }

    private IEnumerator LifetimeCoroutine()
    {
        centreOfMass.useGravity = true;
        pointOfImpact.AddForce(new Vector3(0, 1, 0) * PUSH_FORCE_VALUE);
        yield return new WaitForSeconds(DROPPED_WEAPON_LIFE_TIME);
        OnComplete();
        Destroy(this.gameObject);
    }

    public override void Detach()
    {
        centreOfMass.gameObject.SetActive(true);
        pointOfImpact.gameObject.SetActive(true);
        weaponRigidbody.isKinematic = false;
        // Unparenting lets the weapon fall freely instead of following the soldier's transform.
        this.transform.parent = null;
        StartCoroutine(LifetimeCoroutine());
    }
}
