/*
 * Drives the chest's Animation component: Show restarts the start clip from a stopped state, and
 * IsSettingUp reports whether that clip is still running.
 */
using UnityEngine;

public class ChestAnimationController : MonoBehaviour
{
    private const string FALL_ANIMATION_CLIP_NAME = "Chest_fall";
    private const string OPEN_ANIMATION_CLIP_NAME = "Chest_open";
    private const string START_ANIMATION_CLIP_NAME = "Chest_start";
    private const float FINISHED_ANIMATION_NORMALIZED_TIME = 0.999f;

    [SerializeField]
    private Animation chestAnimation;

    public bool IsSettingUp
    {
        get
        {
            // Setup counts as over once the clip stops playing or its normalizedTime reaches
            // 0.999.
            return chestAnimation.IsPlaying(START_ANIMATION_CLIP_NAME) && chestAnimation[START_ANIMATION_CLIP_NAME].normalizedTime < FINISHED_ANIMATION_NORMALIZED_TIME;
        }
    }

    public void Show()
    {
        chestAnimation.Stop();
        chestAnimation.Play(START_ANIMATION_CLIP_NAME);
    }
}
