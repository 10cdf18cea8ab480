/*
 * Wraps one coroutine body that runs on a given CoroutineExecutionContext and can be stopped
 * later. Built from a FiniteCoroutine, the body is created with OnFinished as its callback, so
 * Finished fires when the body calls it. Built from a plain IEnumerator, Finished is never raised.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class CoroutineExecution
{
	private readonly CoroutineExecutionContext context;
	
	private readonly IEnumerator coroutineExecutionBlock;
	
	private Coroutine coroutine;
	
	public CoroutineExecution(CoroutineExecutionContext context, IEnumerator coroutineExecutionBlock)
	{
		this.context = context;
		this.coroutineExecutionBlock = coroutineExecutionBlock;
		IsCoroutineFinite = false;
	}
	
	public CoroutineExecution(CoroutineExecutionContext context, FiniteCoroutine finiteCoroutine)
	{
		this.context = context;
		coroutineExecutionBlock = finiteCoroutine.Create(OnFinished);
		IsCoroutineFinite = true;
	}
	
	public event Action Finished;

	public bool IsCoroutineFinite { get; private set; }

	public void Start()
	{
		coroutine = context.StartCoroutine(coroutineExecutionBlock);
	}
	
	public void Stop()
	{
		// Unity's object check treats a destroyed context as false, so StopCoroutine is skipped
		// after the host is gone.
		if (coroutine != null && context)
		{
			context.StopCoroutine(coroutine);
			coroutine = null;
		}
	}

	private void OnFinished()
	{
		Action finished = Finished;
		if (finished != null)
		{
			finished();
		}
	}
}
