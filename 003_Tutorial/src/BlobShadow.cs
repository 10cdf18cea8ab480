/*
 * Keeps a blob shadow under a target object. Each frame it casts a ray straight down from the
 * target, up to 10 units. On a hit it moves to the hit point; on a miss it returns to its starting
 * local position. It then applies a fixed world rotation.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class BlobShadow : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Reference to the object, which should cast shadow")]
	private Transform objectWithShadow;

	[SerializeField]
	[Tooltip("Euler angles, representing additional global rotation of a blob shadow to look upwards")]
	private Quaternion rotation = Quaternion.identity;

	private Transform myTransform;
	
	private RaycastHit hit;

	private Vector3 defaultPosition;
	
	private void Awake()
	{
		myTransform = base.transform;
		// Recorded before the first update, so a miss falls back to the pose set in the scene.
		defaultPosition = myTransform.localPosition;
		UpdateShadow();
	}
	
	private void Update()
	{
		UpdateShadow();
	}
	
	private void UpdateShadow()
	{
		if (!Physics.Raycast(objectWithShadow.position, -Vector3.up, out hit, 10f))
		{
			myTransform.localPosition = defaultPosition;
		}
		else
		{
			myTransform.position = hit.point;
		}
		myTransform.rotation = rotation;
	}
}
