/*
 * Declares DDTouchCallback and a store contract that registers item IDs by kind, buys or restores
 * items through callbacks, and reports product names and prices as strings.
 */
namespace RENLAVO {
	public delegate bool DDTouchCallback( DDTouch touch );

	public interface IDDIAP {
		void RegComsumable可消耗( string aItemID );
		void RegNonComsumable不可消耗( string aItemID );
		void RegSubscription订阅( string aItemID );

		void RegFindBoughtDelay( IDDIAPCallback.OnBought aOnBought );
		void RestoreImmediately( IDDIAPCallback.OnRestore aOnRestore );
		void Buy( string aItemID, IDDIAPCallback.OnBuy aOnBuy );

		bool HasProductInfo();
		string GetProductName( string aItemID );
		string GetProductPrice( string aItemID );

		void Init(); // 放在Awake处确保初始化时机
	}
}
