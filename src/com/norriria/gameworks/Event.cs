/*
 * Declares a callback signature that takes an integer key plus any number of extra arguments, and
 * a set of named integer event keys.
 */
using com.norriria.gameworks;
using UnityEngine;

namespace com.norriria.gameworks {
	public delegate void OnEvent (int key, params object[] param);

	/// <summary>
	/// Values sit in two bands: 1000s for app and UI state, 6000s for purchase records.
	/// </summary>
	public enum TGlobalEvents {
		PAUSE_GAME = 1000,
		LIVE_GAME = 1001,
		APP_ISBACKGROUND = 1002,
		APP_ISFOCUS = 1003,
		UI_LOCALIZE = 1004,
		RECORD_PURCHASE_REQUEST = 6000,
		RECORD_PURCHASE_PURCHASE_SUCCESS = 6001,
		RECORD_PURCHASE_PURCHASE_FAIL = 6002,
		RECORD_PURCHASE_PURCHASE_SUCCESSONLY = 6003,
	}		
}
