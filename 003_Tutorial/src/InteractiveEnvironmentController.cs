using System;
using UnityEngine;

/// <summary>
/// Shows a randomly chosen pivot of the interactive environment.
/// </summary>
public sealed class InteractiveEnvironmentController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] pivots;

	private void Start()
	{
		// Every pivot starts hidden; Show then enables one at random.
		for (int i = 0; i < pivots.Length; i++)
		{
			var currentPivot = pivots[i];
			currentPivot.SetActive(false);
		}
	}

	public void Show()
	{
		// The int overload of Random.Range excludes the upper bound, so every index is valid; an
		// empty array would throw.
		var randomIndex = UnityEngine.Random.Range(0, pivots.Length);
		pivots[randomIndex].SetActive(true);
	}
}
