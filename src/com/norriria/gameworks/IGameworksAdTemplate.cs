/*
 * Defines the operations an ad backend exposes: setup, banner placement and visibility, loading
 * interstitial and rewarded ads, and showing a rewarded ad.
 */
using com.norriria.gameworks.plugin;
using GameworksSDK;
using UnityEngine;
using System;


namespace com.norriria.gameworks
{
	public interface IGameworksAdTemplate
	{
		void Init ();
		void SetBannerListener (IGameworksAdBannerListener adBannerListener);
		void SetBannerLayout (GameworksAdBannerGravity gravity, int width, int height);
		void RequestBanner ();
		void RequestInterstitial ();
		void RequestReward ();
		bool IsVideoAdAvaliable ();
		/// <summary>
		/// Reports the outcome through one of two callbacks instead of a return value.
		/// </summary>
		void ShowRewardAd (Action successCallback, Action failCallback);
		void ShowBanner ();
		void HideBanner ();
	}
}
