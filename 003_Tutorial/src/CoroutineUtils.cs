/*
 * Lets code without a MonoBehaviour run coroutines, on one hidden host object created on first use
 * and kept across scene loads. The StartCoroutine overloads return handles that are already
 * running. GetCoroutine returns an unstarted handle for a finite body. Wait returns the raw
 * Coroutine, so a caller can yield on it.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineUtils
{
	private static CoroutineExecutionContext context;
	
	public static CoroutineExecution StartCoroutine(IEnumerator coroutineExecutionBlock)
	{
		CoroutineExecution execution = new CoroutineExecution(Context, coroutineExecutionBlock);
		execution.Start();
		return execution;
	}
	
	public static Coroutine Wait(IEnumerator coroutineExecutionBlock)
	{
		return Context.StartCoroutine(coroutineExecutionBlock);
	}
	
	public static CoroutineExecution StartCoroutine(FiniteCoroutine.FiniteCoroutineExecutionBlock coroutineExecutionBlock)
	{
		CoroutineExecution execution = GetCoroutine(coroutineExecutionBlock);
		execution.Start();
		return execution;
	}
	
	public static CoroutineExecution GetCoroutine(FiniteCoroutine.FiniteCoroutineExecutionBlock coroutineExecutionBlock)
	{
		FiniteCoroutine finiteCoroutine = new FiniteCoroutine(coroutineExecutionBlock);
		CoroutineExecution execution = new CoroutineExecution(Context, finiteCoroutine);
		return execution;
	}
	private static CoroutineExecutionContext Context
	{
		get
		{
			// Unity's == also treats a destroyed host as null, so a new host is created if the old
			// one was destroyed.
			if (context == null)
			{
				context = CreateContext();
			}
			return context;
		}
	}
	
	private static CoroutineExecutionContext CreateContext()
	{
		GameObject gameObject = new GameObject("CoroutineExecutionContext");
		Object.DontDestroyOnLoad(gameObject);
		// Keeps the host out of the Hierarchy view.
		gameObject.hideFlags = HideFlags.HideInHierarchy;
		return gameObject.AddComponent<CoroutineExecutionContext>();
	}
}
