/*
 * Declares two callback contracts: banner load, show, close and error notices, and ad show
 * results, completion, clicks and closing; every method takes one string.
 */
namespace com.norriria.gameworks.plugin
{
	public interface IGWADSDKBannerCallback
	{
		void onBannerLoaded(string pStr);
		void onBannerShow(string pStr);
		void onBannerClose(string pStr);
		void onBannerError(string pStr);
	}

	public interface IGWADSDKCallback
	{
		void onShowSuccessCallback(string pStr);
		void onShowFailedCallback(string pStr);
		void onADCompleteCallback(string pStr);
		void onADClickCallback(string pStr);
		void onADCloseCallback(string pStr);
	}
}
