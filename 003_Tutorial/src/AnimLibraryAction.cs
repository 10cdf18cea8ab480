/*
 * Base for actions on a fighting soldier: keeps the soldier passed in and exposes its avatar's
 * current animation library to subclasses.
 */
using Dranera.Unity;

public abstract class AnimLibraryAction : ExecutingAction
{
    protected readonly FightingAnimatedSoldier animatedSoldier;

    protected AnimLibraryAction(FightingAnimatedSoldier animatedSoldier)
    {
        this.animatedSoldier = animatedSoldier;
    }

    protected IAnimLibrary AnimLibrary
    {
        get { return animatedSoldier.Avatar.AnimLibrary; }
    }
}
