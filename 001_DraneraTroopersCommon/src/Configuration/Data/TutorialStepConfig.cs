/*
 * One tutorial step: a text message and the user action to wait for. The constructor creates both,
 * so neither starts as null.
 */
namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialStepConfig
    {
        public TutorialStepConfig()
        {
            Message = new TutorialTextMessage();
            WaitUserAction = new TutorialWaitUserAction();
        }

        public TutorialTextMessage Message { get; set; }

        public TutorialWaitUserAction WaitUserAction { get; set; }
    }
}
