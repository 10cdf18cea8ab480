/*
 * Plays an optional ambient scene on load. After a random delay, and only when a random roll
 * reaches appearanceChance, a snake follows the first iTween path, sinks, waits three seconds,
 * resurfaces and leaves along the second path. Each phase is chained through iTween oncomplete
 * callbacks sent by name to this object's methods, so renaming FirstPhaseEnded, SecondPhaseEnded
 * or ThirdPhaseEnded breaks the chain. Separately, a collider named "SolidSnake" hitting the
 * trigger pulses the godzilla "scare" animator flag.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Handles godzilla and snake animations.
/// </summary>
public sealed class GodzillaAnimationController : MonoBehaviour
{
    private const float HIDDEN_SNAKE_HEIGHT = -1.16f;
    private const float UNHIDDEN_SNAKE_HEIGHT = -0.84f;

    [SerializeField]
    private Animator godzillaAnimator;
    [SerializeField]
    private Animator snakeAnimator;
    [SerializeField]
    private GameObject snake;
    [SerializeField]
    private iTweenPath firstPath;
    [SerializeField]
    private iTweenPath secondPath;
    [SerializeField]
    private CollisionTrigger trigger;

    [Tooltip("Minimum value of delay between animation loop.")]
    [SerializeField]
    private float minDelay = 4;

    [Tooltip("Maximum value of delay between animation loop.")]
    [SerializeField]
    private float maxDelay = 20;

    [Tooltip("Solid Snake Speed")]
    [SerializeField]
    private float snakeSpeed = 1f;

    [SerializeField]
    private float appearanceChance = 0.75f;

    private void Start()
    {
        // The trigger is optional. Without it the scare reaction never fires.
        if(trigger != null)
        {
            trigger.Collided += Trigger_Collided;
        }

        var animationDelay = UnityEngine.Random.Range(minDelay, maxDelay);

        var randomFloat = UnityEngine.Random.Range(0.0f, 1.0f);
        // The snake runs when the roll is at least appearanceChance, so with 0.75 it appears on
        // roughly a quarter of loads.
        if (randomFloat >= appearanceChance)
        {
            StartCoroutine(MoveSnake(animationDelay));
        }
    }

    private void Trigger_Collided(Collider collider)
    {
        if(collider.name == "SolidSnake")
        {
            StartCoroutine(Scare());
        }
    }

    private IEnumerator Scare()
    {
        // The flag is held for one frame and then cleared, so the animator sees a single pulse.
        godzillaAnimator.SetBool("scare", true);

        yield return null;

        godzillaAnimator.SetBool("scare", false);
    }

    private IEnumerator MoveSnake(float delay)
    {
        yield return new WaitForSeconds(delay);

        var vectorPath = firstPath.nodes.ToArray();
        iTween.StopByName(this.gameObject, "MoveToSnake");

        float length = iTween.PathLength(vectorPath);

        // Deriving the time from length over speed keeps a constant pace: a 10-unit path at speed
        // 1 takes 10 seconds with linear easing.
        float time = length / snakeSpeed;

        Hashtable movingHash = new Hashtable();
        movingHash.Add("name", "MoveToSnake");
        movingHash.Add("path", vectorPath);
        movingHash.Add("orienttopath", true);
        movingHash.Add("time", time);
        movingHash.Add("easetype", iTween.EaseType.linear);
        movingHash.Add("oncomplete", "FirstPhaseEnded");
        movingHash.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(snake, movingHash);
    }

    private void FirstPhaseEnded()
    {
        // Freezes the snake's own animation while it sinks and waits.
        snakeAnimator.speed = 0;

        // Only the local height changes, so the snake sinks in place over half a second.
        var targetPosition = new Vector3(snake.transform.localPosition.x, HIDDEN_SNAKE_HEIGHT, snake.transform.localPosition.z);

        Hashtable hash = new Hashtable();
        hash.Add("position", targetPosition);
        hash.Add("time", 0.5f);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.easeOutExpo);
        hash.Add("oncomplete", "SecondPhaseEnded");
        hash.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(this.snake, hash);
    }

    private void SecondPhaseEnded()
    {
        StartCoroutine(ThirdPhase());
    }

    private IEnumerator ThirdPhase()
    {
        yield return new WaitForSeconds(3.0f);

        var targetPosition = new Vector3(snake.transform.localPosition.x, UNHIDDEN_SNAKE_HEIGHT, snake.transform.localPosition.z);
        Hashtable hash = new Hashtable();
        hash.Add("position", targetPosition);
        hash.Add("time", 0.5f);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.easeOutExpo);
        hash.Add("oncomplete", "ThirdPhaseEnded");
        hash.Add("oncompletetarget", this.gameObject);

        iTween.MoveTo(this.snake, hash);
    }

    private void ThirdPhaseEnded()
    {
        var vectorPath = secondPath.nodes.ToArray();

        // Resumes the animation for the final path. That tween has no completion callback, so the
        // chain ends there.
        snakeAnimator.speed = 1;
        iTween.StopByName(this.gameObject, "MoveToSnake");

        float length = iTween.PathLength(vectorPath);

        float time = length / snakeSpeed;

        Hashtable movingHash = new Hashtable();
        movingHash.Add("name", "MoveToSnake");
        movingHash.Add("path", vectorPath);
        movingHash.Add("orienttopath", true);
        movingHash.Add("time", time);
        movingHash.Add("easetype", iTween.EaseType.linear);

        iTween.MoveTo(snake, movingHash);
    }
}
