/*
 * Shows a light for a fixed time per call: it is hidden at Start, enabled by ShowFlash and
 * disabled after duration seconds. Overlapping calls each switch the light off when their own wait
 * ends.
 */
using System.Collections;

using UnityEngine;

public sealed class WeaponFlash : MonoBehaviour
{	
    [SerializeField] private GameObject lightSource;
    [SerializeField] private float      duration = 0.167f;

    private void Start()
    {
        lightSource.SetActive(false);
    }

    public void ShowFlash()
    {
        StartCoroutine(ShowFlashCoroutine());
    }

    private IEnumerator ShowFlashCoroutine()
    {
        lightSource.SetActive(true);
        yield return new WaitForSeconds(duration);
        lightSource.SetActive(false);
    }
}
