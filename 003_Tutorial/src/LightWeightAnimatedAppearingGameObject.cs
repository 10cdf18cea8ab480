/*
 * Shows an appearing object that lives in a LightWeightGameObject. Show asks the holder to enable
 * or instantiate it, then finds the AnimatedAppearingGameObject on the loaded object and forwards
 * Show to it. Hide only disables the holder.
 */
using UnityEngine;
using JetBrains.Annotations;

/// <summary>
/// LightWeightAnimatedAppearingGameObject provides base functionality
/// for instantiating not usually visible objects in by demand of showing
/// animated appearing game object.
/// </summary>
[SelectionBase]
[UsedImplicitly]
public sealed class LightWeightAnimatedAppearingGameObject : AnimatedAppearingGameObject
{
    [SerializeField]
    [Tooltip("Game object which can be loaded in scene by demand of activation.")]
    private LightWeightGameObject lightWeightGameObject = null;

    private AnimatedAppearingGameObject animatedAppearingObject;

    public override bool IsVisible
    {
        // False while nothing has been cached, for example before the first Show finishes.
        get { return animatedAppearingObject && animatedAppearingObject.IsVisible; }
    }

    public override void Show(bool isAnimated)
    {
        System.Action finishEnablingAction = () =>
        {
            // Unity's boolean test treats a destroyed object as false, so after the holder
            // destroys and reloads its object, the component is looked up again.
            if (!animatedAppearingObject)
            {
                CacheAnimatedAppearingObject();
            }

            ShowAnimatedGameObject(isAnimated);
        };

        lightWeightGameObject.StartEnabling(finishEnablingAction);
    }

    public override void Hide()
    {
        lightWeightGameObject.Disable();
    }

    private void CacheAnimatedAppearingObject()
    {
        if (lightWeightGameObject.GameObject)
        {
            animatedAppearingObject = lightWeightGameObject.GameObject.GetComponent<AnimatedAppearingGameObject>();
        }
    }

    private void ShowAnimatedGameObject(bool isAnimated)
    {
        if (animatedAppearingObject)
        {
            animatedAppearingObject.Show(isAnimated);
        }
    }
}
