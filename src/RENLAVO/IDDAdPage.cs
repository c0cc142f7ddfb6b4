/*
 * Full-page ad contract: a readiness check plus show with an optional bool callback.
 */
using System;

using UnityEngine;

namespace RENLAVO {
	public interface IDDAdPage {
		bool PageAdIsReady();
		void __不要直接调用PageAdShowNow立刻无条件显示(Action<bool> aBonusAction = null);
	}
}
