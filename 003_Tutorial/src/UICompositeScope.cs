/*
 * Combines several UI scopes into one. It is entered when an entry scope becomes active and exits
 * once none of its scopes is active. Without explicit entry points, every member can enter it.
 * With entry points, missing entry scopes are added to the members, and only they raise Entered.
 * The wasActivated flag records that an entry happened, so non-entry members can keep the scope
 * active but cannot start it.
 */
using System;
using System.Collections.Generic;

public sealed class UICompositeScope : IUIScope
{
    public event Action Entered;
    public event Action Exit;

    private readonly List<IUIScope> scopes;
    private bool wasActivated;

    public UICompositeScope(IEnumerable<IUIScope> scopes, params IUIScope[] entryPoints)
    {
        this.scopes = new List<IUIScope>(scopes);

        if (entryPoints.Length == 0)
        {
            foreach (var scope in this.scopes)
            {
                scope.Entered += EntryPoint_Entered;
            }

            // A scope already active at construction counts as entered without raising Entered.
            this.wasActivated = IsAnyScopeActive(this.scopes);
        }
        else
        {
            foreach (var entryScope in entryPoints)
            {
                if (!this.scopes.Contains(entryScope))
                {
                    this.scopes.Add(entryScope);
                }
            }

            foreach (var entryScope in entryPoints)
            {
                entryScope.Entered += EntryPoint_Entered;
            }

            this.wasActivated = IsAnyScopeActive(entryPoints);
        }

        foreach (var scope in this.scopes)
        {
            // Every member, entry or not, is watched for Exit, so the last one to go inactive ends
            // the composite.
            scope.Exit += Scope_Exit;
        }
    }

    public bool IsActive
    {
        // Example with entry E and member M: M active while E never entered gives false. After E
        // enters and then exits, M still being active keeps it true. Once M exits too, Exit fires.
        get { return wasActivated && IsAnyScopeActive(scopes); }
    }

    /// <summary>
    /// Unlike the entry handler, this raises Entered again even when already activated, as long as
    /// any member is active.
    /// </summary>
    public void Enter()
    {
        if (IsAnyScopeActive(scopes))
        {
            wasActivated = true;
            OnEntered();
        }
    }

    private bool IsAnyScopeActive(IEnumerable<IUIScope> scopes)
    {
        foreach (var scope in scopes)
        {
            if (scope.IsActive)
            {
                return true;
            }
        }

        return false;
    }

    private void Scope_Exit()
    {
        // Exit fires only once per activation, when the last active member goes inactive.
        if (wasActivated && !IsAnyScopeActive(scopes))
        {
            wasActivated = false;
            OnExit();
        }
    }

    private void EntryPoint_Entered()
    {
        if (!wasActivated)
        {
            wasActivated = true;
            OnEntered();
        }
    }

    private void OnEntered()
    {
        Action handler = Entered;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnExit()
    {
        Action handler = Exit;
        if (handler != null)
        {
            handler();
        }
    }
}
