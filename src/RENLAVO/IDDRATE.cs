//▷ 脚本用法 : DDRATE.Rate(); 打开商店评分页面

namespace RENLAVO {
	public interface IDDRATE {
		/// <summary>
		/// Has a single method that takes no arguments and returns nothing.
		/// </summary>
		void Rate();
	}
}
