/*
 * Scales this object once at Start so its width-to-height ratio matches the screen. It sizes from
 * a 2570 by 1500 reference, whose ratio ASPECT holds.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public class FitScreenScaler : MonoBehaviour
{
	private const float WIDTH = 2570f;
	
	private const float HEIGHT = 1500f;
	
	private const float ASPECT = 1.7133334f;
	
	private void Start()
	{
		Vector2 size = NGUITools.screenSize;
		float screenRatio = size.x / size.y;
		// On a narrower screen such as 4:3 (1.333), height becomes round(2570 / 1.333) = 1928 and
		// width about 2571. Otherwise height stays 1500 and width grows with the ratio.
		float planeCoeff = ((ASPECT > screenRatio) ? Mathf.RoundToInt(WIDTH / screenRatio) : HEIGHT);
		base.transform.localScale = new Vector3(planeCoeff * screenRatio, planeCoeff, 1f);
	}
}
