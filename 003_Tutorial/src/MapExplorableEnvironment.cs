/*
 * Keeps tile content active while unknown or discovered, and deactivates it once explored or
 * hidden.
 */
using UnityEngine;

public class MapExplorableEnvironment : MonoBehaviour
{
	public void SetDiscovered()
	{
		gameObject.SetActive(true);
	}

	public void SetExplored()
	{
		gameObject.SetActive(false);
	}

	public void SetUnknown()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
