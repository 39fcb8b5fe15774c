// Missing game class rebuilt from its callers: base of the items the player keeps.
namespace Mod.Inventory
{
    public abstract class InventoryItem
    {
        public ItemType Type;
        public bool IsConsumable;

        protected InventoryItem(ItemType type, bool isConsumable)
        {
            Type = type;
            IsConsumable = isConsumable;
        }
    }
}
