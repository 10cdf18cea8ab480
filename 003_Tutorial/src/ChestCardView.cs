/*
 * Base behaviour for a single reward card. Setup fills in its icon, name and count, InitialLoop
 * plays the closed idle clip, and BringIn plays the tap clip while two coroutines watch its
 * normalized time. At 0.15 the reveal sound plays. Past 0.25 the count appears, animated normally
 * or set at once after SpeedUp, and IsInProgress goes back to false. Subclasses may override Hide,
 * the count format and the collect sound.
 */
using System.Collections;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public abstract class ChestCardView : MonoBehaviour
{
    private const string IDLE_CLOSE_ANIMATION_CLIP_NAME = "Papercase_idle_Close";
    private const string IDLE_OPEN_ANIMATION_CLIP_NAME = "Papercase_idle_Open";
    private const string TAP_ANIMATION_CLIP_NAME = "Papercase_tap";
    private const float FINISHED_ANIMATION_NORMALIZED_TIME = 0.25f;
    private const float CARD_REVEAL_ANIMATION_NORMALIZED_TIME = 0.15f;
    private const float ICON_SCALE = 0.0015f;

    [SerializeField]
    private Animation animationComponent;
    [SerializeField]
    private UISprite iconSprite;
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel countLabel;
    [SerializeField]
    private UINumericValueView countFx;
    [SerializeField]
    private UIEffectsPlayback effectsPlayback;
    [SerializeField]
    [Tooltip("Component which help resize icon based on aspect ratio source.")]
    [OptionalProperty]
    private UISpriteResizer spriteResizer;

    private int count;
    private bool isSpeedup;

    /// <summary>
    /// True only while the tap clip plays and has passed a quarter of its length.
    /// </summary>
    private bool IsBroughtIn
    {
        get
        {
            return animationComponent.IsPlaying(TAP_ANIMATION_CLIP_NAME) && animationComponent[TAP_ANIMATION_CLIP_NAME].normalizedTime > FINISHED_ANIMATION_NORMALIZED_TIME;
        }
    }

    public bool IsInProgress
    {
        get;
        private set;
    }

    public virtual void Setup(string iconName, string name, int count)
    {
        this.count = count;
        IsInProgress = false;
        isSpeedup = false;
        iconSprite.TrySetSpritePicture(iconName);

        if (spriteResizer != null)
        {
            spriteResizer.Shrink(iconSprite);
        }

        iconSprite.transform.localScale = new Vector3(ICON_SCALE, ICON_SCALE, ICON_SCALE);
        nameLabel.text = name;
        // The counter starts at 1 and is raised to the real count when the bring-in completes.
        countFx.SetValue(1);
        Hide();
    }

    public void InitialLoop()
    {
        animationComponent.Play(IDLE_CLOSE_ANIMATION_CLIP_NAME);
    }

    public virtual void Hide()
    {
        nameLabel.alpha = 0;
        countLabel.alpha = 0;
    }

    public void BringIn()
    {
        // Stop ends the closed idle loop before the tap clip plays.
        animationComponent.Stop();
        animationComponent.Play(TAP_ANIMATION_CLIP_NAME);
        IsInProgress = true;

        StartCoroutine(WaitForBringInAndStartIdleCoroutine());
        StartCoroutine(PlayCardRevealSFX());
    }

    public void SpeedUp()
    {
        // At five times speed the clip reaches the bring-in point sooner; the coroutine then sets
        // the speed back to 1 and skips the count animation.
        animationComponent[TAP_ANIMATION_CLIP_NAME].speed = 5;
        isSpeedup = true;
    }

    protected virtual string GetCountFormat()
    {
        return "{0}";
    }

    protected virtual void PlayCollectSFX()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.None);
    }

    private IEnumerator PlayCardRevealSFX()
    {
        // Waits until 15% of the tap clip, ahead of the 25% bring-in mark, so the envelope sound
        // comes before the count.
        while (animationComponent[TAP_ANIMATION_CLIP_NAME].normalizedTime < CARD_REVEAL_ANIMATION_NORMALIZED_TIME)
        {
            yield return null;
        }
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestOpenEnvelope);
    }

    private IEnumerator WaitForBringInAndStartIdleCoroutine()
    {
        while (!IsBroughtIn)
        {
            yield return null;
        }
        if (isSpeedup)
        {
            animationComponent[TAP_ANIMATION_CLIP_NAME].speed = 1;
            effectsPlayback.FinishImmediately();
            countFx.SetValue(count, GetCountFormat());
        }
        else
        {
            effectsPlayback.Play();
            countFx.SetValueAnimated(count, GetCountFormat());
        }

        PlayCollectSFX();
        // Clearing both flags lets the card be brought in again with a normal-speed reveal.
        isSpeedup = false;
        IsInProgress = false;
    }
}
