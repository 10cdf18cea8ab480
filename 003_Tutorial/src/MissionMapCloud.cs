/*
 * Animates one cloud crossing the mission map and keeps it in step with the map zoom. Initialize
 * must supply the zoom tracker before Fly is called. Fly randomizes alpha, size and slide
 * duration, records the zoom at launch and starts the slide. Update then grows and fades the cloud
 * as the zoom moves away from that launch value. When the slide reports Shown, the cloud hides
 * again and raises FlewAway with itself.
 */
using System;
using UnityEngine;

public sealed class MissionMapCloud : MonoBehaviour
{
	private const float MIN_CLOUD_INITIAL_ALPHA = 0.5f;
	private const float MAX_CLOUD_INITIAL_ALPHA = 1.0f;

	private const float MIN_CLOUD_INITIAL_SCALE_FACTOR = 0.7f;
	private const float MAX_CLOUD_INITIAL_SCALE_FACTOR = 1.5f;

	private const float MIN_CLOUD_FLY_DURATION = 7;
	private const float MAX_CLOUD_FLY_DURATION = 8;

	private const float CLOUD_INVISIBLE_MAP_NORM_ZOOM = 0.65f;

	private const float MIN_CLOUD_SCALE_FACTOR = 0.3f;
	private const float MAX_CLOUD_SCALE_FACTOR = 3;

	[Tooltip("Default scale of the cloud.")]
	[SerializeField]
	private float cloudScale = 12f;

	[Tooltip("Object responsible for animating of the object flying.")]
	[SerializeField]
	private SlidingObject sliding;

	[Tooltip("Object which visualizes the cloud itself.")]
	[SerializeField]
	private Renderer cloud;

	private MissionMapPositioningStateTracker mapPositioningStateTracker;

	private float previousMapNormZoom;
	private float initialSize;
	private float initialMapNormZoom;
	private float initialAlpha;

	public event Action<MissionMapCloud> FlewAway;

	private void Awake()
	{
		// Hidden at once, so the cloud stays invisible until Fly.
		sliding.Hide(true);

		this.sliding.Shown += Sliding_Shown;
	}

	private void Update()
	{
		if (IsMapZoomUpdated())
		{
			UpdateCloudZoom(this.mapPositioningStateTracker.NormalizedZoom);

			this.previousMapNormZoom = this.mapPositioningStateTracker.NormalizedZoom;
		}
	}

	public void Initialize(MissionMapPositioningStateTracker mapPositioningStateTracker)
	{
		this.mapPositioningStateTracker = mapPositioningStateTracker;
	}

	public void Fly()
	{
		SetupCloud();

		this.sliding.AnimDuration = GetFlyDuration();
		this.sliding.Show(false);
	}

	private void SetupCloud()
	{
		var initialColor = GetInitialCloudColor();
		this.initialSize = GetInitialCloudSize();
		this.initialAlpha = initialColor.a;
		this.previousMapNormZoom = this.initialMapNormZoom = this.mapPositioningStateTracker.NormalizedZoom;

		this.cloud.material.color = initialColor;
		SetCloudSize(initialSize);
	}

	private Color GetInitialCloudColor()
	{
		// A lerp between two whites always gives white, so only alpha varies.
		var defaultColor = Color.Lerp(Color.white, Color.white, UnityEngine.Random.value);
		float cloudAlpha = GetCloudAlpha();

		return new Color(defaultColor.r, defaultColor.g, defaultColor.b, cloudAlpha);
	}

	private float GetCloudAlpha()
	{
		// At or beyond 0.65 normalized zoom a new cloud starts fully transparent. Below that,
		// alpha is random in 0.5..1.
		if (this.mapPositioningStateTracker.NormalizedZoom >= CLOUD_INVISIBLE_MAP_NORM_ZOOM)
		{
			return 0f;
		}

		return UnityEngine.Random.Range(MIN_CLOUD_INITIAL_ALPHA, MAX_CLOUD_INITIAL_ALPHA);
	}

	private float GetFlyDuration()
	{
		return UnityEngine.Random.Range(MIN_CLOUD_FLY_DURATION, MAX_CLOUD_FLY_DURATION);
	}

	private float GetInitialCloudSize()
	{
		return UnityEngine.Random.Range(MIN_CLOUD_INITIAL_SCALE_FACTOR, MAX_CLOUD_INITIAL_SCALE_FACTOR) * this.cloudScale;
	}

	private bool IsMapZoomUpdated()
	{
		// Returns false until Initialize runs. Mathf.Approximately ignores tiny float jitter.
		return (this.mapPositioningStateTracker != null) && !Mathf.Approximately(this.previousMapNormZoom, this.mapPositioningStateTracker.NormalizedZoom);
	}

	private void UpdateCloudZoom(float mapNormZoom)
	{
		UpdateCloudAlpha(mapNormZoom);
		UpdateCloudSize(mapNormZoom);
	}

	private void UpdateCloudAlpha(float mapNormZoom)
	{
		var alphaFactor = GetCloudAlphaFactor(mapNormZoom);
		SetCloudAlpha(this.initialAlpha * alphaFactor);
	}

	private void UpdateCloudSize(float mapNormZoom)
	{
		// Size follows the zoom change since launch. Launched at 0.3 and now at 0.5, the factor is
		// 1.2, so a size of 12 becomes 14.4, clamped to 3.6..36 for a cloudScale of 12.
		float mapNormZoomFactor = mapNormZoom + (1 - this.initialMapNormZoom);
		var newCloudSize = Mathf.Clamp(this.initialSize * mapNormZoomFactor, this.cloudScale * MIN_CLOUD_SCALE_FACTOR, this.cloudScale * MAX_CLOUD_SCALE_FACTOR);
		SetCloudSize(newCloudSize);
	}

	private float GetCloudAlphaFactor(float mapNormZoom)
	{
		// Fades linearly from full at the launch zoom to zero at 0.65. Example: launched at 0.3, a
		// zoom of 0.475 gives 1 - 0.175 / 0.35 = 0.5. Zooming below the launch value stays at 1.
		return Mathf.Clamp01(1f - (mapNormZoom - this.initialMapNormZoom) / (CLOUD_INVISIBLE_MAP_NORM_ZOOM - this.initialMapNormZoom));
	}

	private void SetCloudAlpha(float alpha)
	{
		var cloudColor = this.cloud.material.color;
		this.cloud.material.color = new Color(cloudColor.r, cloudColor.g, cloudColor.b, alpha);
	}

	private void SetCloudSize(float cloudSize)
	{
		this.cloud.transform.localScale = cloudSize * Vector3.one;
	}

	private void Sliding_Shown()
	{
		this.sliding.Hide(true);

		OnFlewAway();
	}

	private void OnFlewAway()
	{
		// Copying the delegate before the null check stops a concurrent unsubscribe from nulling
		// it between the test and the call.
		var handler = FlewAway;
		if (handler != null)
		{
			handler(this);
		}
	}
}
