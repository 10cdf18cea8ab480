namespace Tutorial
{
    public sealed class EquipmentInventoryLocation : TutorialLocation
    {
        private readonly GameObjectTagName equipmentWorkshopAccessViewTag;

        public EquipmentInventoryLocation(GameObjectTagName equipmentWorkshopAccessViewTag)
        {
            this.equipmentWorkshopAccessViewTag = equipmentWorkshopAccessViewTag;
        }

        protected override bool IsCurrent()
        {
            return this.IsInventoryVisible();
        }

        private bool IsInventoryVisible()
        {
            EquipmentWorkshopAccessView equipmentWorkshopAccessView = GameObjectTag.GetTaggedComponent<EquipmentWorkshopAccessView>(this.equipmentWorkshopAccessViewTag, true);

            // If no view is found under the tag, the inventory cannot be showing, so the check
            // returns false without reading any flag.
            if (equipmentWorkshopAccessView)
            {
                return equipmentWorkshopAccessView.IsInventoryVisible;
            }

            return false;
        }
    }
}
