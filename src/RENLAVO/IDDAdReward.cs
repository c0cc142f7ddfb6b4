/*
 * Rewarded ad contract: a readiness check plus show with an optional bool callback.
 */
using System;

using UnityEngine;

namespace RENLAVO {
	public interface IDDAdReward {
		bool RewardAdIsReady();
		void RewardAdShow( Action<bool> aBonusAction = null );
	}
}
