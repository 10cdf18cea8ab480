/*
 * Animates a sprite as a sliding bar by moving two of its anchor offsets along designer curves,
 * one for the tail and one for the head. Play and Stop start or end sliding, and the Space key
 * toggles between them on each frame. While sliding, Update advances a timer and turns it into a
 * progress value from 0 to 1 that drives the anchors. Initialize runs lazily from Start, Play or
 * Stop, and it must succeed before the bar can move, which requires an anchored sprite.
 */
using UnityEngine;
using Dranera.Utils.Unity;

[RequireComponent(typeof(UISprite))]
public sealed class UIAnimatedSlidingBar : UIControlAnimation
{
    private const float BAR_MOVEMENT_WAY_LENGTH = 1f;

    [Tooltip("Curve which describes behaviour of the tail (left anchor) of the slider.")]
    [SerializeField]
    private AnimationCurve tailCurve;

    [Tooltip("Curve which describes behaviour of the head (right anchor) of the slider.")]
    [SerializeField]
    private AnimationCurve headCurve;

    [Tooltip("Sliding speed factor.")]
    [SerializeField]
    private float speed = 1f;

    [Tooltip("Value indicating whether the animation should loop.")]
    [SerializeField]
    private bool loop = true;

    [Tooltip("Direction of the sliding.")]
    [SerializeField]
    private SlidingDirection slidingDirection = SlidingDirection.BottomToTop;

    private UISprite sprite;
    /// <summary>
    /// Travel length in pixels. For LeftToRight it is the width of the left anchor's target widget,
    /// otherwise that widget's height; both directions read the left anchor target.
    /// </summary>
    private int size;

    private bool isInitialized;

    private bool isSliding;
    private float time;
    private float progress;

	public override void Play()
	{
	    Initialize();
	    // Sliding starts only on an anchored sprite, because SetSliderValue writes anchor offsets.
	    if (sprite.isAnchored)
	    {
            StartSliding();
	    }
        else
        {
            Debug.LogWarning("UIAnimatedSlidingBar: Need to setup anchors.");
        }
	}

	public override void Stop()
	{
	    Initialize();
	    isSliding = false;
		sprite.enabled = false;
	}

	// Use this for initialization
	private void Start ()
	{
	    Initialize();
	}
	
	// Update is called once per frame
	private void Update ()
	{
	    WaitInput();
        if (isSliding)
        {
            Slide();
        }
	}

    private void Initialize()
    {
        if (!isInitialized)
        {
            sprite = gameObject.GetComponent<UISprite>();
            // The bar stays hidden until StartSliding enables it.
            sprite.enabled = false;

            if (sprite.isAnchored)
            {
                size = slidingDirection == SlidingDirection.LeftToRight
                    ? sprite.leftAnchor.target.GetComponent<UIWidget>().width
                    : sprite.leftAnchor.target.GetComponent<UIWidget>().height;

                isInitialized = true;
            }
            else
            {
                Logger.LogWarning("UIAnimatedSlidingBar: Need to setup anchors.");
            }
        }
    }

    private void StartSliding()
    {
        time = 0;
        progress = 0;
        // The anchors are placed at the progress-0 position before the sprite is enabled again.
        SetSliderValue(0);
        isSliding = true;
        sprite.enabled = true;
    }

    private void WaitInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (!isSliding)
            {
                Play();
            }
            else
            {
                Stop();
            }
        }
    }

    private void Slide()
    {
        time += Time.deltaTime;

        if (loop)
        {
            // Progress repeats every cycle of 1/speed seconds. With speed 2 the cycle is 0.5 s, so
            // time 0.7 gives (0.7 % 0.5) * 2 = 0.4.
            progress = (time % (1f / speed)) * speed;
        }
        else
        {
            bool isFinished = IsCycleFinished();
            progress = isFinished ? 1f : progress = (time % (1f / speed)) * speed;
            // A non-looping run pins progress at 1 once a full cycle has passed, and Stop then
            // hides the sprite.
            if (isFinished) Stop();
        }

        SetSliderValue(progress);
    }

    private bool IsCycleFinished()
    {
        float cycleDuration = 1f / speed;
        return time > cycleDuration;
    }

    private void SetSliderValue(float progress)
    {
        if (slidingDirection == SlidingDirection.LeftToRight)
        {
            // Each offset is the curve value scaled by size and truncated to an int: size 200 and
            // a curve value of 0.35 give 70.
            sprite.leftAnchor.absolute = (int) (size*tailCurve.Evaluate(progress));
            sprite.rightAnchor.absolute = (int) (size*headCurve.Evaluate(progress));
        }
        else if (slidingDirection == SlidingDirection.BottomToTop)
        {
            sprite.bottomAnchor.absolute = (int) (size*tailCurve.Evaluate(progress));
            sprite.topAnchor.absolute = (int) (size*headCurve.Evaluate(progress));
        }
    }

    private enum SlidingDirection
    {
        LeftToRight,
        BottomToTop
    }
}
