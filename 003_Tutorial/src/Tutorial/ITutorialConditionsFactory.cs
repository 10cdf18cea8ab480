/*
 * Turns condition data into a TutorialCondition object.
 */
namespace Tutorial
{
	public interface ITutorialConditionsFactory
	{
		TutorialCondition CreateCondition(ITutorialConditionData data);
	}
}
