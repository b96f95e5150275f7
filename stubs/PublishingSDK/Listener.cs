// Stand-in for the publishing SDK's Listener (the SDK's own is not here): registers a native
// callback for each IPublishingListener event and hands each event to the listener through
// Dispatcher, on the main thread; what the plug-in shows is printed into the game's log.
using System;
using System.Runtime.InteropServices;
using AOT;

namespace PublishingSDK
{
	public static class Listener
	{
		static IPublishingListener listener;

		// The plug-in keeps the callbacks, so the delegates are kept here for as long as it may call them.
		static CB_void sdkReady = SDKReady, bannerWillExpand = BannerWillExpand, bannerWasMinimized = BannerWasMinimized;
		static CB_string_int adWillDisplay = AdWillDisplay, adWasClosed = AdWasClosed, receivedAdAvailableStatus = ReceivedAdAvailableStatus;
		static CB_string_int_int adWillNotDisplay = AdWillNotDisplay;
		static CB_string adReward = AdReward, print = UnityEngine.Engine.Print;
		static CB_int moreFreeGamesStatusChanged = MoreFreeGamesStatusChanged;
		static CB_error onError = OnError;

		public static void SetListener (IPublishingListener value)
		{
			listener = value;
		}

		public static void RegisterCallbacks ()
		{
			PublishingSDK_Unity_Set_Callback_SDKReady (sdkReady);
			PublishingSDK_Unity_Set_Callback_AdWillDisplay (adWillDisplay);
			PublishingSDK_Unity_Set_Callback_AdWillNotDisplay (adWillNotDisplay);
			PublishingSDK_Unity_Set_Callback_AdWasClosed (adWasClosed);
			PublishingSDK_Unity_Set_Callback_AdReward (adReward);
			PublishingSDK_Unity_Set_Callback_BannerWillExpand (bannerWillExpand);
			PublishingSDK_Unity_Set_Callback_BannerWasMinimized (bannerWasMinimized);
			PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus (receivedAdAvailableStatus);
			PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged (moreFreeGamesStatusChanged);
			PublishingSDK_Unity_Set_Callback_OnError (onError);
			PublishingSDK_Unity_Set_Callback_Print (print);
		}

		[MonoPInvokeCallback (typeof (CB_error))]
		public static void OnError (SDKErrorCode errorCode, string errorMessage)
		{
			Dispatcher.Enqueue (() => listener.OnError (errorCode, errorMessage));
		}

		[MonoPInvokeCallback (typeof (CB_void))]
		static void SDKReady ()
		{
			Dispatcher.Enqueue (() => listener.SDKReady ());
		}

		[MonoPInvokeCallback (typeof (CB_string_int))]
		static void AdWillDisplay (string location, int adType)
		{
			Dispatcher.Enqueue (() => listener.AdWillDisplay (location, (AdType)adType));
		}

		[MonoPInvokeCallback (typeof (CB_string_int_int))]
		static void AdWillNotDisplay (string location, int reason, int adType)
		{
			Dispatcher.Enqueue (() => listener.AdWillNotDisplay (location, (AdNotDisplayReason)reason, (AdType)adType));
		}

		[MonoPInvokeCallback (typeof (CB_string_int))]
		static void AdWasClosed (string location, int adType)
		{
			Dispatcher.Enqueue (() => listener.AdWasClosed (location, (AdType)adType));
		}

		[MonoPInvokeCallback (typeof (CB_string))]
		static void AdReward (string location)
		{
			Dispatcher.Enqueue (() => listener.AdReward (location));
		}

		[MonoPInvokeCallback (typeof (CB_void))]
		static void BannerWillExpand ()
		{
			Dispatcher.Enqueue (() => listener.BannerWillExpand ());
		}

		[MonoPInvokeCallback (typeof (CB_void))]
		static void BannerWasMinimized ()
		{
			Dispatcher.Enqueue (() => listener.BannerWasMinimized ());
		}

		[MonoPInvokeCallback (typeof (CB_string_int))]
		static void ReceivedAdAvailableStatus (string location, int status)
		{
			Dispatcher.Enqueue (() => listener.ReceivedAdAvailableStatus (location, (AdAvailableStatus)status));
		}

		[MonoPInvokeCallback (typeof (CB_int))]
		static void MoreFreeGamesStatusChanged (int status)
		{
			Dispatcher.Enqueue (() => listener.MoreFreeGamesStatusChanged ((MoreFreeGamesStatus)status));
		}

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_SDKReady (CB_void callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_AdWillDisplay (CB_string_int callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_AdWillNotDisplay (CB_string_int_int callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_AdWasClosed (CB_string_int callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_AdReward (CB_string callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_BannerWillExpand (CB_void callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_BannerWasMinimized (CB_void callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus (CB_string_int callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged (CB_int callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_OnError (CB_error callback);

		[DllImport (Utils.dllname)]
		static extern void PublishingSDK_Unity_Set_Callback_Print (CB_string callback);

		delegate void CB_void ();

		delegate void CB_int (int param);

		delegate void CB_string (string location);

		delegate void CB_string_int (string location, int param);

		delegate void CB_string_int_int (string location, int param1, int param2);

		delegate void CB_error (SDKErrorCode errorCode, string errorMessage);
	}
}
