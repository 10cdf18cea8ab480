/*
 * Holds a soldier's avatar and its animation library, and forwards clip overrides, level-ups and
 * shadow toggling to them. ExecuteAction records each action under a fresh id, wrapped in a
 * sequence whose last step erases that id, and then executes the original action. When the object
 * is destroyed, CleanUp breaks every wrapper still recorded. SetSoldierAvatar has to run first,
 * because LevelUp uses the library it caches.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Unity;
using Dranera.Unity.Extension;
using UnityEngine;

public class AnimatedSoldier : MonoBehaviour
{
    protected IAnimLibrary animLibrary;

    /// <summary>
    /// Keyed by execution id; holds the wrapper sequences, not the bare actions.
    /// </summary>
    private Dictionary<int, ExecutingAction> scheduledIndexedActions = new Dictionary<int, ExecutingAction>();

    protected AudioController AudioController
    {
        get { return PersistentGenericSingleton<AudioController>.Instance; }
    }

    public SoldierAvatar Avatar { get; private set; }

    private void OnDestroy()
    {
        CleanUp();
    }

    public virtual void SetSoldierAvatar(SoldierAvatar avatar)
    {
        Avatar = avatar;
        animLibrary = Avatar.AnimLibrary;
    }

    public void OverrideAnimationClip(string animationName, AnimationClip animationClip)
    {
        Avatar.AnimLibrary.OverrideAnimationClip(animationName, animationClip);
    }

    public void LevelUp()
    {
        animLibrary.LevelUp();
    }

    /// <summary>
    /// Only the first BlobShadow found among the children is toggled; if there is none, nothing
    /// happens.
    /// </summary>
    public void ToggleShadow(bool isActive)
    {
        BlobShadow shadow = GetComponentInChildren<BlobShadow>();
        if (shadow != null)
        {
            shadow.gameObject.SetActive(isActive);
        }
    }

    protected void ExecuteAction(ExecutingAction action)
    {
        var id = GetNextActionExecutionId();
        // The erase step captures this id, so it removes exactly this entry even after later
        // actions are added.
        var actionWithDisposer = ExecutingAction.CreateSequence(new[] { action, new FunctionalityAction(() => EraseActionExecution(id)) });
        scheduledIndexedActions.Add(id, actionWithDisposer);
        
        action.Execute();
    }

    private void EraseActionExecution(int executionId)
    {
        if (scheduledIndexedActions.ContainsKey(executionId))
        {
            scheduledIndexedActions.Remove(executionId);
        }
    }

    /// <summary>
    /// Ids are one past the largest key still recorded, or 0 when none are: with keys {0, 2} the
    /// next id is 3. After every entry is erased, numbering starts again at 0.
    /// </summary>
    private int GetNextActionExecutionId()
    {
        if (scheduledIndexedActions.Count > 0)
        {
            var lastId = scheduledIndexedActions.Keys.Max(key => key);
            return lastId + 1;
        }
        
        return 0;
    }

    /// <summary>
    /// Break is called on each recorded wrapper sequence, so any action still tracked at
    /// destruction is broken.
    /// </summary>
    private void CleanUp()
    {
        foreach (var action in scheduledIndexedActions)
        {
            var actionExecution = action.Value;
            actionExecution.Break();
        }
    }
}
