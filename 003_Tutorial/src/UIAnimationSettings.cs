/*
 * ScriptableObject asset holding shared animation tuning values, exposed through read-only
 * properties. UIScaleCurveTransition uses the four tile curves, choosing the appear or disappear
 * pair by direction, and reads AnimationTime as its default duration. The fly, slide and drag
 * values are only stored and exposed here.
 */
using Dranera.Unity;
using Dranera.Utils.Unity.Editor;
using UnityEngine;


public class UIAnimationSettings : ScriptableObject
{
    #region Inspector

	/// <summary>
	/// The four tile curves have no default and stay null until they are assigned in the asset.
	/// UIScaleCurveTransition evaluates them without a null check.
	/// </summary>
	[Separator("Tiles Appearing", true)]
	[SerializeField] private AnimationCurve tileAppearCurve;
	[SerializeField] private AnimationCurve tileDisappearCurve;
	[SerializeField] private AnimationCurve tileAlphaAppearCurve;
	[SerializeField] private AnimationCurve tileAlphaDisappearCurve;
	/// <summary>
	/// UIScaleCurveTransition copies this value in Awake, so editing the asset later does not
	/// change an already awakened transition.
	/// </summary>
	[SerializeField] private float animationTime = 0.18f;
    [SerializeField] private float tilesAppearDelay = 0.02f;
  
    [SerializeField] private float tileFlyTime = 0.2f;
    /// <summary>
    /// EaseInOut(0, 0, 1, 1) goes from 0 at time 0 to 1 at time 1, with flat tangents at both ends.
    /// </summary>
    [SerializeField] private AnimationCurve campaignViewFlyCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [Separator("Sliding Pages", true)]
    [SerializeField] private AnimationCurve slideCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
    [SerializeField] private float slideTime = 0.3f;
    /// <summary>
    /// 50 / 1000f gives 0.05.
    /// </summary>
    [SerializeField] private float sensivity = 50 / 1000f;
    [SerializeField] private float speedToggle = 2;
    [SerializeField] private float inertion = 0.8f;

	#endregion


	#region Properties

    public AnimationCurve TileAppearCurve
    {
        get { return tileAppearCurve; }
    }

	public AnimationCurve TileDisappearCurve
	{
		get { return tileDisappearCurve; }
	}

	public AnimationCurve TileAlphaAppearCurve
	{
		get { return tileAlphaAppearCurve; }
	}

	public AnimationCurve TileAlphaDisappearCurve
	{
		get { return tileAlphaDisappearCurve; }
	}

	public float AnimationTime
	{
		get { return animationTime; }
	}

	public float TilesAppearDelay
	{
		get { return tilesAppearDelay; }
	}

	public float TileFlyTime
	{
		get { return tileFlyTime; }
	}

	public AnimationCurve CampaignViewFlyCurve
	{
		get { return campaignViewFlyCurve; }
	}

	public float SlideTime
	{
		get { return slideTime; }
	}

	public AnimationCurve SlideCurve
	{
		get { return slideCurve; }
	}

	public float Sensivity
	{
		get { return sensivity; }
	}

	public float SpeedToggle
	{
		get { return speedToggle; }
	}

	public float Inertion
	{
		get { return inertion; }
	}


	#endregion
}
