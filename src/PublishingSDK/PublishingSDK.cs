/*
 * Wraps a native publishing library for a Unity game on Android. CreateInstance checks its
 * arguments, hands the current Unity activity to a Java support class, registers the native
 * callbacks and the game's listener, then runs the native init and keeps the one instance. Each
 * public method first checks the closed flag and any string arguments, reports problems through
 * Listener.OnError instead of throwing, then casts enums to ints and calls the matching native
 * export. Native orientation callbacks are queued on Dispatcher and run only when the game calls
 * Update, which applies them through a lazily created PublishingSDKOrientationHelper.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using AOT;

namespace PublishingSDK
{
	public class PublishingSDK
	{
		#region Singleton

		/// <summary>
		/// Set only after a successful native init and never cleared in this class, so once it is
		/// set every later CreateInstance returns null, even after Close.
		/// </summary>
		static PublishingSDK instance = null;

		#endregion

		#region Internal Methods

		/// <summary>
		/// Native exports bound by name from the library in Utils.dllname; the public wrappers
		/// below cast every enum argument to int before calling them.
		/// </summary>
		[DllImport (Utils.dllname)]
		private static extern bool PublishingSDK_Unity_Init (string gameKey, string gameVersion, int gameLanguage, bool enableTestMode);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_ShowBanner (string location, int xOffset, int yOffset, int align);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_ShowInterstitial (string location);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_ShowIncentivizedAd (string location);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_CheckIncentivizedAdAvailable (string location);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_HideBanner ();

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_Pause ();

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_Resume ();

		[DllImport (Utils.dllname)]
		private static extern bool PublishingSDK_Unity_OnBackPressed ();

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_SetGameLanguage (int gameLanguage);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_SendPurchaseEvent (string contentID, int purchaseAction, float pricePaid, string currency);

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_ShowMoreFreeGames ();

		[DllImport (Utils.dllname)]
		private static extern void PublishingSDK_Unity_Close ();

		#endregion

		#region Private Methods

		private PublishingSDK ()
		{
		}

		/// <summary>
		/// Returns null when an instance already exists, when a parameter is invalid, when the
		/// Android support setup fails, or when native init returns false. Only the second and
		/// third cases report through the listener, and the second does so only if a listener was
		/// passed.
		/// </summary>
		public static PublishingSDK CreateInstance (string gameKey, string gameVersion, GameLanguage gameLanguage, bool enableTestMode, IPublishingListener listener)
		{
			if (instance != null) {
				return null;
			}

			// Empty strings count as missing just like null, so an empty game key fails here.
			bool areInvalidParameters = string.IsNullOrEmpty (gameKey)
                                        || string.IsNullOrEmpty (gameVersion)
                                        || listener == null;
			
			if (areInvalidParameters) {
				
				if (listener != null) {
					listener.OnError (SDKErrorCode.INVALID_PARAMETERS, string.Empty);
				}
				return null;
			}

			if (!InitializeUnitySupport ()) {
				listener.OnError (SDKErrorCode.ERROR_LOADING_NATIVE_LIBRARY, string.Empty);
				return null;
			}

			// The native callbacks and the listener are registered before the native init call, so
			// they are already set when it runs. If init then fails they stay registered while
			// null is returned.
			RegisterCallbacks ();
			Listener.RegisterCallbacks ();
			Listener.SetListener (listener);

			// The language enum is passed as its integer value.
			bool ret = PublishingSDK_Unity_Init (gameKey, gameVersion, (int)gameLanguage, enableTestMode);

			if (!ret) {
				return null;
			} else {
				instance = new PublishingSDK ();
				return instance;
			}
		}
			
		/// <summary>
		/// A second Close does not call the native close again; it reports INSTANCE_CLOSED instead.
		/// Every other public method checks the same flag, so after Close only Update still does
		/// any work.
		/// </summary>
		public void Close ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}
			isClosed = true;
			PublishingSDK_Unity_Close ();
		}

		/// <summary>
		/// Gets the current activity from Unity's player class and passes it to the support class's
		/// static Init. Any exception, such as a class that cannot be found, is caught and returned
		/// to the caller as false.
		/// </summary>
		private static bool InitializeUnitySupport ()
		{
			try {
				AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaClass unitySupportClass = new AndroidJavaClass ("com.ixtarex.PublishingSDK.UnitySupport");
				unitySupportClass.CallStatic ("Init", currentActivity);
			} catch (Exception) {
				return false;
			}
			return true;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Location must be non-empty. The offsets are passed through unchanged and align is cast
		/// to int.
		/// </summary>
		public void ShowBanner (string location, int xOffset, int yOffset, AdAlign align)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			if (string.IsNullOrEmpty (location)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid location");
				return;
			}

			PublishingSDK_Unity_ShowBanner (location, xOffset, yOffset, (int)align);
		}

		public void ShowInterstitial (string location)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			if (string.IsNullOrEmpty (location)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid location");
				return;
			}

			PublishingSDK_Unity_ShowInterstitial (location);
		}

		public void ShowIncentivizedAd (string location)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			if (string.IsNullOrEmpty (location)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid location");
				return;
			}

			PublishingSDK_Unity_ShowIncentivizedAd (location);
		}

		public void CheckIncentivizedAdAvailable (string location)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			if (string.IsNullOrEmpty (location)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid location");
				return;
			}

			PublishingSDK_Unity_CheckIncentivizedAdAvailable (location);
		}

		public void HideBanner ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			PublishingSDK_Unity_HideBanner ();
		}

		public void Pause ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			PublishingSDK_Unity_Pause ();
		}

		public void Resume ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			PublishingSDK_Unity_Resume ();
		}

		/// <summary>
		/// Calls callbacks from main thread(queued calls).
		/// </summary>
		public void Update ()
		{
			// Drains the Dispatcher queue on the calling thread, so the queued orientation changes
			// run only when the game calls this.
			Dispatcher.Update ();
		}

		/// <summary>
		/// Returns false without calling native code when closed; otherwise returns whatever the
		/// native back handler reports.
		/// </summary>
		public bool OnBackPressed ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return false;
			}

			return PublishingSDK_Unity_OnBackPressed ();
		}

		public void SetGameLanguage (GameLanguage gameLanguage)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			PublishingSDK_Unity_SetGameLanguage ((int)gameLanguage);
		}

		/// <summary>
		/// contentID is checked before currency, so when both are empty only the contentID error is
		/// reported. pricePaid is not checked and may be zero or negative.
		/// </summary>
		public void SendPurchaseEvent (string contentID, PurchaseAction purchaseAction, float pricePaid, string currency)
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}
			if (string.IsNullOrEmpty (contentID)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid contentID");
				return;
			}
			if (string.IsNullOrEmpty (currency)) {
				Listener.OnError (SDKErrorCode.INVALID_PARAMETERS, "Invalid currency");
				return;
			}

			PublishingSDK_Unity_SendPurchaseEvent (contentID, (int)purchaseAction, pricePaid, currency);
		}

		public void ShowMoreFreeGames ()
		{
			if (isClosed) {
				Listener.OnError (SDKErrorCode.INSTANCE_CLOSED, string.Empty);
				return;
			}

			PublishingSDK_Unity_ShowMoreFreeGames ();
		}

		#endregion

		#region Native Calls

		//orientation lock callbacks
		[DllImport (Utils.dllname)]
		private static extern void GLAds_Unity_Set_Callback_LockOrientation (CB_GLAds_int callback);

		[DllImport (Utils.dllname)]
		private static extern void GLAds_Unity_Set_Callback_RestoreOrientation (CB_GLAds_void callback);

		/// <summary>
		/// MonoPInvokeCallback marks this static method so ahead-of-time compiled builds can hand
		/// it to native code as a callback.
		/// </summary>
		[MonoPInvokeCallback(typeof(CB_GLAds_int))] 
		private static void LockOrientation (int value)
		{
			// The change is queued rather than applied here. It runs when Update drains the
			// Dispatcher, on the thread that calls Update, because Unity's Screen API expects the
			// main thread.
			Dispatcher.Enqueue (() => {
				// The helper is created on the first lock only, so the settings it saves for a
				// later restore are the ones in effect before that first lock.
				if (orientationHelper == null) {
					orientationHelper = new PublishingSDKOrientationHelper ();
				}
				// The int is cast to the helper's enum: 0 is All, 1 Portrait and 2 Landscape. Any
				// other value matches no case and changes nothing.
				orientationHelper.LockOrientation ((PublishingSDKOrientationHelper.Orientation)value);
			});
		}

		[MonoPInvokeCallback(typeof(CB_GLAds_void))] 
		public static void RestoreOrientation ()
		{
			Dispatcher.Enqueue (() => {
				// Before any lock the helper does not exist, so a restore at that point does
				// nothing.
				if (orientationHelper != null) {
					orientationHelper.RestoreOrientation ();
				}
			});
		}

		private static PublishingSDKOrientationHelper orientationHelper;

		/// <summary>
		/// Hands both static handlers to the native library. CreateInstance calls this only after
		/// its argument and support checks pass.
		/// </summary>
		private static void RegisterCallbacks ()
		{
			PublishingSDK.GLAds_Unity_Set_Callback_LockOrientation (LockOrientation);
			PublishingSDK.GLAds_Unity_Set_Callback_RestoreOrientation (RestoreOrientation);
		}

		/// <summary>
		/// Per-instance flag set by Close and checked first by every public method except Update.
		/// </summary>
		private bool isClosed;

		#endregion
		
		#region Callback Delegates

		/// <summary>
		/// Signatures the native side uses for the orientation callbacks: one takes the orientation
		/// as an int and the other takes nothing.
		/// </summary>
		private delegate void CB_GLAds_int (int param);

		private delegate void CB_GLAds_void ();

		#endregion
	}
}
