/*
 * Store item kinds: consumable, non-consumable and subscription, valued 0 to 2.
 */
namespace RENLAVO {
	public enum DDIAPItemType {
		ConsumableItem,
		NonConsumableItem,
		SubscriptionItem,
	}
}
