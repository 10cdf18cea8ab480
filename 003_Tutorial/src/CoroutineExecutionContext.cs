/*
 * Empty component used as a host on which coroutines are started and stopped.
 */
using UnityEngine;

public sealed class CoroutineExecutionContext : MonoBehaviour
{
}
