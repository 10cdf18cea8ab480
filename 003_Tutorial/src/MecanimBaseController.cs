using System.Linq;
using UnityEngine;

/// <summary>
/// Drives a soldier's mecanim animator by its triggers. A state lasts until another is set; an
/// action plays once, in the state named after its trigger, and is finished when that state has
/// played to its end or has been left (an action that its controller never starts counts as
/// finished after a short wait). On some controllers a trigger also needs the hold trigger that
/// keeps the body's other half where it is (HoldStateFactory).
/// </summary>
public abstract class MecanimBaseController : MonoBehaviour
{
    /// <summary>
    /// How long an action may take to start playing before it counts as finished.
    /// </summary>
    private const float ACTION_START_TIMEOUT = 0.5f;
    private const int ACTIONS_LAYER_INDEX = 0;

    public bool debug;

    private MecanimParameter currentAction;
    private bool isCurrentActionPlaying;
    private float currentActionWaitTime;

    protected Animator Animator { get; private set; }

    /// <summary>
    /// Gives an animation of the controller another clip (e.g. another idle).
    /// </summary>
    public void OverrideAnimationClip(string animationName, AnimationClip animationClip)
    {
        var overrideController = Animator.runtimeAnimatorController as AnimatorOverrideController;
        if (overrideController == null)
        {
            overrideController = new AnimatorOverrideController(Animator.runtimeAnimatorController);
            overrideController.name = Animator.runtimeAnimatorController.name;
        }

        overrideController[animationName] = animationClip;
        Animator.runtimeAnimatorController = overrideController;
    }

    protected static bool HasParameter(string parameterName, Animator animator)
    {
        return animator.parameters.Any(parameter => parameter.name == parameterName);
    }

    protected virtual void Awake()
    {
        Animator = GetComponent<Animator>();
    }

    protected virtual void Update()
    {
        if (currentAction == null)
        {
            return;
        }

        var stateInfo = Animator.GetCurrentAnimatorStateInfo(ACTIONS_LAYER_INDEX);
        bool isPlaying = stateInfo.IsName(currentAction.Name);
        currentActionWaitTime += Time.deltaTime;

        bool isFinished = isPlaying
            ? stateInfo.normalizedTime >= 1f
            : isCurrentActionPlaying || currentActionWaitTime >= ACTION_START_TIMEOUT;
        isCurrentActionPlaying = isPlaying;

        if (isFinished)
        {
            if (debug)
            {
                Logger.Log(string.Format("{0} Action {1} finished", gameObject.name, currentAction), "MECANIM");
            }

            currentAction = null;
            OnActionFinished();
        }
    }

    /// <summary>
    /// Puts the soldier into a lasting state.
    /// </summary>
    protected void SetState(MecanimParameter state)
    {
        SetTrigger(state);
    }

    /// <summary>
    /// Plays an action; OnActionFinished follows when it is over. A new action replaces one in
    /// progress.
    /// </summary>
    protected void TriggerAction(MecanimParameter action)
    {
        currentAction = action;
        isCurrentActionPlaying = false;
        currentActionWaitTime = 0f;
        SetTrigger(action);
    }

    protected virtual void OnActionFinished()
    {
    }

    private void SetTrigger(MecanimParameter parameter)
    {
        if (debug)
        {
            Logger.Log(string.Format("{0} Trigger {1}", gameObject.name, parameter), "MECANIM");
        }

        Animator.SetTrigger(parameter.Hash);

        var controller = Animator.runtimeAnimatorController;
        if (controller != null && HoldStateFactory.IsNeedHoldState(controller.name, parameter))
        {
            Animator.SetTrigger(HoldStateFactory.GetHoldStateParameterInfo(parameter).Hash);
        }
    }
}
