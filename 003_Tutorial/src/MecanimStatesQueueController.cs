using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controls animation states, which are getting animated one after one from new enqueues states.
/// </summary>
public class MecanimStatesQueueController : MonoBehaviour
{
  /// <summary>
  /// Reference to mecanim animator.
  /// </summary>
  private Animator animator;
  /// <summary>
  /// Reference to animation triggers queue.
  /// </summary>
  private Queue<int> queue;

  private void Start()
  {
    // The animator is fetched in Start; PlayNextAnimation before Start, or before InitilizeQueue,
    // will throw.
    animator = GetComponent<Animator>();
  }

  /// <summary>
  /// Initializes animation queue.
  /// </summary>
  /// <param name="hashesQueue">Queue with animation triggers hashes.</param>
  public void InitilizeQueue(Queue<int> hashesQueue)
  {
    queue = hashesQueue;
  }

  /// <summary>
  /// Plays animation from triggers queue.
  /// </summary>
  public void PlayNextAnimation()
  {
    // Dequeue then re-enqueue makes the queue a cycle: A, B, A, B and so on. An empty queue
    // throws.
    int nextTrigger = queue.Dequeue();
    animator.SetTrigger(nextTrigger);
    queue.Enqueue(nextTrigger);
  }
}
