/*
 * Wait step that completes on the first Tap event from a tagged TapInteractiveObject; the tap
 * arguments are not inspected.
 */
using JetBrains.Annotations;

namespace Tutorial
{
	public sealed class WaitObjectInteraction : WaitUserAction
	{
		private readonly GameObjectTagName interactiveObjectTag;
		private TapInteractiveObject interactiveObject;

		public WaitObjectInteraction([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation, GameObjectTagName interactiveObjectTag)
			: base(actionPointer, requiredLocation)
		{
			this.interactiveObjectTag = interactiveObjectTag;
		}

		protected override void OnStart()
		{
			this.interactiveObject = GameObjectTag.GetTaggedComponent<TapInteractiveObject>(this.interactiveObjectTag, true);

			// A missing object on start interrupts the step. OnFinish only removes the handler and
			// keeps the reference.
			if (this.interactiveObject)
				this.interactiveObject.Tap += this.InteractiveObject_Tap;
			else
				this.Interrupt();
		}

		protected override void OnFinish()
		{
			if (this.interactiveObject)
				this.interactiveObject.Tap -= this.InteractiveObject_Tap;
		}

		private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
		{
			this.Complete();
		}
	}
}
