/*
 * Wait step that finds a tagged trooper context menu on start and listens for its ConsumableUsed
 * event. It completes when the used consumable matches the configured one. If no menu is found,
 * the step is interrupted at once.
 */
using Dranera.Troopers.Common;
using JetBrains.Annotations;

namespace Tutorial
{
	/// <summary>Allows to track battle soldier consumable usage.</summary>
	public sealed class WaitBattleSoldierConsumableUse : WaitUserAction
	{
		private readonly GameObjectTagName contextMenuTag;
		private readonly ConsumableItemName consumable;

		private TrooperActionsContextFloatingView contextMenu;

		public WaitBattleSoldierConsumableUse([NotNull] ITutorialActionPointer actionPointer,
			[NotNull] TutorialLocation requiredLocation, GameObjectTagName contextMenuTag, ConsumableItemName consumable)
			: base(actionPointer, requiredLocation)
		{
			this.contextMenuTag = contextMenuTag;
			this.consumable = consumable;
		}

		protected override void OnStart()
		{
			this.contextMenu = GameObjectTag.GetTaggedComponent<TrooperActionsContextFloatingView>(this.contextMenuTag, true);

			if (this.contextMenu)
				this.contextMenu.ConsumableUsed += this.ContextMenu_ConsumableUsed;
			else
				this.Interrupt();
		}

		protected override void OnFinish()
		{
			if (this.contextMenu)
			{
				// Unsubscribes and drops the reference, so a later start looks the menu up again.
				this.contextMenu.ConsumableUsed -= this.ContextMenu_ConsumableUsed;
				this.contextMenu = null;
			}
		}

		private void ContextMenu_ConsumableUsed(int count, ConsumableItemName selectedConsumable)
		{
			// Other consumables and the count are ignored, and the step keeps waiting.
			if (selectedConsumable == this.consumable)
				this.Complete();
		}
	}
}
