using System;
using GameworksSDK;
using UnityEngine;

namespace com.norriria.gameworks
{
	/// <summary>
	/// The game's access to the ad network. Rewarded videos go through the network's
	/// IGameworksAdTemplate, which is created and asked for a first video when the singleton starts.
	/// </summary>
	public sealed class GameAdManager : SingletonMono<GameAdManager>, ISingleton
	{
		private IGameworksAdTemplate adTemplate;

		public void OnSingletonInit ()
		{
			adTemplate = new GameworksAdClient();
			adTemplate.Init();
			adTemplate.RequestReward();
		}

		/// <summary>
		/// onRewarded runs when the video was watched to the end; onClosed runs whenever the video
		/// is gone (after the reward, on a skip, or at once when no video is ready). A new video is
		/// requested each time.
		/// </summary>
		public void ShowVideo (Action onRewarded, Action onClosed)
		{
			if (!adTemplate.IsVideoAdAvaliable())
			{
				Debug.Log("[GameAdManager] No video is ready.");
				adTemplate.RequestReward();
				onClosed?.Invoke();
				return;
			}

			adTemplate.ShowRewardAd(() =>
			{
				onRewarded?.Invoke();
				VideoClosed(onClosed);
			}, () =>
			{
				VideoClosed(onClosed);
			});
		}

		private void VideoClosed (Action onClosed)
		{
			onClosed?.Invoke();
			adTemplate.RequestReward();
		}
	}
}
