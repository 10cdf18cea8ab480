/*
 * Holds a delegate that builds a coroutine body from a completion callback. Each Create call
 * invokes it again, giving a new enumerator bound to that callback.
 */
using System;
using System.Collections;

public sealed class FiniteCoroutine
{
	private readonly FiniteCoroutine.FiniteCoroutineExecutionBlock coroutineExecutionBlock;
	
	public FiniteCoroutine(FiniteCoroutine.FiniteCoroutineExecutionBlock coroutineExecutionBlock)
	{
		this.coroutineExecutionBlock = coroutineExecutionBlock;
	}
	
	public IEnumerator Create(Action onFinished)
	{
		return coroutineExecutionBlock(onFinished);
	}
	
	public delegate IEnumerator FiniteCoroutineExecutionBlock(Action onFinished);
}
