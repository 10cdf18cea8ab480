/*
 * Animates a drone that flies into view, attacks a target and flies off-screen again, using iTween
 * paths and a legacy Animation on its root child. Initialize must come first: it picks a hover
 * point beside the target along a random direction, which FlyIn, FlyOut and the rotations all
 * build on. FlyIn enters from a point above the camera's view, or from the current position if
 * already flying, and FlyOut returns above the view before hiding the root. isInMotion is set by
 * the iTween start callback and cleared on hide; while it holds, Update keeps a dust effect under
 * the drone when it flies low.
 */
using System.Collections;
using UnityEngine;

public sealed class Quadrocopter : MonoBehaviour
{
    private const string ATTACK_ANIMATION_NAME = "Attack";
    private const string MOVE_ANIMATION_NAME = "Move";

    private const string QUADROCOPTER_MOVE = "QUADROCOPTER_MOVE";

    private const float LERP_COEFFICIENT = 200f;

    [SerializeField]
    private GameObject root = null;

    [SerializeField]
    private Transform initialBulletPosition = null;

    [SerializeField]
    private ParticleSystem dust = null;

    [SerializeField]
    private float dustHeight = 0.3f;

    [SerializeField]
    private float heigthForDustToApper = 3f;

    [SerializeField]
    private float initialHeightAdd = 1f;

    [SerializeField]
    private float initialDistance = 5f;

    [SerializeField]
    private float attackHeight = 1.5f;

    [SerializeField]
    private float attackDistance = 2f;

    private Vector3 spot;
    private Vector3 middle;
    private Vector3 targetPosition;
    private Vector3 disposition;
    private Vector3 randomDir;

    private Quaternion oppositeRotation;
    private Quaternion targetRotation;

    private bool isInMotion;

    public Transform InitialBulletPivot
    {
        get { return initialBulletPosition; }
    }

    public bool IsInMotion
    {
        get { return isInMotion; }
    }

    /// <summary>
    /// Reads whether this object is active in the hierarchy, while the setter only toggles the root
    /// child and the motion flag.
    /// </summary>
    public bool IsVisible
    {
        get { return gameObject.activeInHierarchy; }
        set
        {
            if (value)
            {
                SetActive();
            }
            else
            {
                SetInactive();
            }
        }
    }

    private AudioController AudioController 
    {
        get { return PersistentGenericSingleton<AudioController>.Instance; }
    }

    private void Update()
    {
        if (IsInMotion)
        {
            UpdateDust();
        }
    }

    public void Initialize(Transform targetTransform)
    {
        targetPosition = targetTransform.position;
        // The hover point lies attackDistance from the target along its forward, turned by up to
        // 45 degrees either way, and raised by attackHeight; with the defaults that is 2 units out
        // and 1.5 up.
        float randomAngle = Random.Range(-45f, 45f);
        randomDir = Quaternion.Euler(0f, randomAngle, 0f) * targetTransform.forward;
        disposition = targetPosition + randomDir * attackDistance;
        disposition = disposition + new Vector3(0, attackHeight, 0);

        // A drone still flying keeps its state, so a following FlyIn continues from its current
        // position.
        if (!IsInMotion)
        {
            SetInactive();
        }
    }

    public void Attack()
    {
        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.AssaultM16, transform);
        root.GetComponent<Animation>().CrossFade(ATTACK_ANIMATION_NAME);
    }

    public void FlyIn(float time)
    {
        CalculateFlyInPositions();
        CalculateRotations();

        transform.position = spot;
        // A drone already flying keeps its rotation and has its running tweens stopped by name,
        // since new ones take over.
        if (!IsInMotion)
        {
            transform.rotation = oppositeRotation;
        }
        else
        {
            iTween.StopByName(gameObject, QUADROCOPTER_MOVE);
        }

        root.GetComponent<Animation>().Play(MOVE_ANIMATION_NAME);
        // onstart calls SetActive by message when the tween begins, which shows the root and sets
        // isInMotion.
        var parameters = new Hashtable
        {
            { "name", QUADROCOPTER_MOVE },
            { "path", new Vector3[] { spot, middle, disposition } },
            { "time", time },
            { "onstart", "SetActive" },
            { "easetype", iTween.EaseType.easeOutQuad }
        };
        iTween.MoveTo(gameObject, parameters);

        parameters = new Hashtable()
        {
            { "name", QUADROCOPTER_MOVE },
            { "rotation", targetRotation.eulerAngles },
            { "time", time },
            { "easetype", iTween.EaseType.easeOutSine }
        };
        iTween.RotateTo(gameObject, parameters);

        AudioController.PlayBattleSfx(AudioKeys.Battle.BattleSfx.Quadrocopter, transform);
    }

    public void FlyOut(float time)
    {
        var endPosition = CalculateInvisiblePoint(disposition);
        root.GetComponent<Animation>().CrossFade(MOVE_ANIMATION_NAME);

        var parameters = new Hashtable
        {
            { "name", QUADROCOPTER_MOVE },
            { "position", endPosition },
            { "time", time },
            { "easetype", iTween.EaseType.easeInQuad },
            { "oncomplete", "SetInactive" },
            { "oncompletetarget", gameObject }
        };
        iTween.MoveTo(gameObject, parameters);

        // The turn back to face away runs linearly and lasts 1.5 times as long as the move.
        parameters = new Hashtable()
        {
            { "name", QUADROCOPTER_MOVE },
            { "rotation", oppositeRotation.eulerAngles },
            { "time", time * 1.5f },
            { "easetype", iTween.EaseType.linear }
        };
        iTween.RotateTo(gameObject, parameters);
    }

    private void SetActive()
    {
        isInMotion = true;
        root.SetActive(true);
    }

    private void SetInactive()
    {
        isInMotion = false;

        var emission = dust.emission;
        emission.enabled = false;
        root.SetActive(false);
    }

    private void UpdateDust()
    {
        // Dust is shown only below heigthForDustToApper and is pinned at dustHeight directly under
        // the drone.
        if (heigthForDustToApper > transform.position.y)
        {
            var emission = dust.emission;
            emission.enabled = true;
            dust.transform.position = new Vector3(transform.position.x, dustHeight, transform.position.z);
        }
        else
        {
            var emission = dust.emission;
            emission.enabled = false;
        }
    }

    private void CalculateRotations()
    {
        // targetRotation faces back toward the target along -randomDir; oppositeRotation faces
        // away and is used before entering and while leaving.
        targetRotation = Quaternion.LookRotation(-randomDir, Vector3.up);
        oppositeRotation = Quaternion.LookRotation(randomDir, Vector3.up);
    }

    private void CalculateFlyInPositions()
    {
        if (IsInMotion)
        {
            spot = transform.position;
        }
        else
        {
            spot = disposition + randomDir * initialDistance;
            spot = CalculateInvisiblePoint(spot);
        }

        // middle sits a third of the way from the hover point horizontally but two thirds of the
        // way up; e.g. hover y 1.5 and start y 9 give offset.y 7.5 and middle y 9 - 2.5 = 6.5, so
        // most of the descent comes late.
        var offset = spot - disposition;
        middle = disposition + offset / 3f;
        middle.y = spot.y - offset.y / 3f;
    }
    
    private Vector3 CalculateInvisiblePoint(Vector3 position)
    {
        var idealCamera = Singleton<BattleCameraManager>.Instance.FadingCamera.Camera;

        Vector3 screenPoint = idealCamera.WorldToViewportPoint(position);
        // Moves the point to the top edge of the viewport (y = 1), keeps the same distance from
        // the camera along the ray through it, then lifts it by initialHeightAdd to put it out of
        // view.
        screenPoint = new Vector3(screenPoint.x, 1f, screenPoint.z);
        Ray ray = idealCamera.ViewportPointToRay(screenPoint);
        var offset = (position - idealCamera.transform.position).magnitude;

        return ray.GetPoint(offset) + new Vector3(0f, initialHeightAdd, 0f);
    }
}
