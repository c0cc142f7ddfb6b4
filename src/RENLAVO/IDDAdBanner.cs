/*
 * Banner ad contract; BannerAdShow uses bottom placement when called without an argument.
 */
using UnityEngine;

namespace RENLAVO {
	public interface IDDAdBanner {
		void BannerAdShow( bool aBottom = true );
		void BannerAdDestroy();
	}
}
