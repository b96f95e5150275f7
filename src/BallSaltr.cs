/*
 * Connects the game to the remote configuration SDK: it parses feature settings into shared static
 * objects, requests app data, loads the default level and tells listeners when data is ready.
 * Awake stores the instance, parses features from whatever data the SDK already holds, then
 * requests app data; app data is requested again each time the app resumes. InitBallSaltr either
 * loads the first level of the level collection or, if a level is already held and no reload is
 * flagged, raises DataLoadedEvent at once. When the level arrives, features are parsed again,
 * experiments go to analytics, purchase data is refreshed and the crash-reporter object is toggled
 * before DataLoadedEvent fires. Static helpers turn board coordinates in Saltr pixels into world
 * units.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ball.Saltr;
using SaltrSDK.Domain;
using SaltrSDK.Domain.Model;
using SaltrSDK;
using SaltrSDK.Utils;

public class BallSaltr : SaltrUnity
{
	/// <summary>
	/// Half the board width in Saltr pixels; SLTToWorldPosition subtracts it so the board's
	/// horizontal centre maps to x = 0.
	/// </summary>
	const float SLTBoardHalfWidth = 250f;
	const float SLTBoardHalfHeight = 333.5F;

	/// <summary>
	/// Starts with an empty delegate, so raising it with no subscribers does not throw.
	/// </summary>
	public event Action DataLoadedEvent = () => { };

	/// <summary>
	/// Assigned in Awake before UpdateFeatures runs, because UpdateFeatures reads every feature
	/// through this field.
	/// </summary>
	private static BallSaltr SaltrInstance;

	public const string LevelCollectionFeatureToken = "LevelCollection";

	/// <summary>
	/// The feature objects are static, so every reader shares the same parsed values;
	/// UpdateFeatures refills them in place.
	/// </summary>
	public static FeatureCommonSettings FeatureCommonSettings = new FeatureCommonSettings();
	public static FeatureBoardRandomization FeatureBoardRandomization = new FeatureBoardRandomization();
	public static FeatureGameSettings FeatureGameSettings = new FeatureGameSettings();
	public static FeatureGiftSchedule FeatureGiftSchedule = new FeatureGiftSchedule();
	public static FeatureFbLike FeatureFbLike = new FeatureFbLike();
	public static FeatureRateUs FeatureRateUs = new FeatureRateUs();
	public static FeatureHeroInfo FeatureHeroes = new FeatureHeroInfo();
	public static FeatureHeroOrder FeatureHeroOrder = new FeatureHeroOrder();
	public static FeatureChests FeatureChests = new FeatureChests();
	public SLTLevel DefaultLevel { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		SaltrInstance = this;
		UpdateFeatures();
		MakeGetAppDataCall();
	}

	/// <summary>
	/// A false pauseStatus means the app is resuming, so fresh app data is requested.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(!pauseStatus)
		{
			MakeGetAppDataCall();
		}
	}

	private void MakeGetAppDataCall()
	{
		var customData = new Dictionary<string, object>();

		var properties = new SLTBasicProperties(new Dictionary<string, object>
		{
			{ "country", "locate" },
			{ "region", "locate" },
			{ "city", "locate" },
			{ "location", "locate" }
		})
		{
			AppVersion = ApplicationVersion,
			DeviceType = SLTUtil.GetHumanReadableIOSDeviceModel(SystemInfo.deviceModel)
		};

		GetAppData(properties, customData);
	}

	void LoadDefaultLevel()
	{
		// The handler is attached before the request so the success callback is not missed, and it
		// detaches itself so repeated loads do not stack handlers.
		LoadLevelContentSuccess += BallSaltr_LoadLevelContentSuccess;
		// Takes the first level of the collection, so an empty level list throws here.
		LoadLevelContent(LevelCollectionFeatureToken, GetGameFeatureLevels(LevelCollectionFeatureToken)[0], true);
	}

	public void InitBallSaltr()
	{
		// A level is loaded when none is held yet or when GameManager asks for a reload; otherwise
		// listeners are told straight away that data is ready.
		if (DefaultLevel == null || GameManager.isRealoadSaltrLevel)
			LoadDefaultLevel();
		else
			DataLoadedEvent();
	}

	void BallSaltr_LoadLevelContentSuccess(SLTLevel level)
	{
		LoadLevelContentSuccess -= BallSaltr_LoadLevelContentSuccess;
		DefaultLevel = level;
		UpdateFeatures();
		UpdateAnalyticsExperiments();

		Soomla.PurchaseController.Instance.UpdateData();
		// The Bugsnag child of Utils stays active only while the common settings do not disable
		// it; this runs after UpdateFeatures so it sees the newly parsed flag.
		GameObject.Find("Utils").transform.Find("Bugsnag").gameObject.SetActive(!FeatureCommonSettings.BugSnagDisabled);

		DataLoadedEvent();
	}

	void UpdateAnalyticsExperiments()
	{
		BallAnalytics.Instance.Experiments = SaltrUnity.Experiments;
	}

	void UpdateFeatures()
	{
		// One try covers all features, so an exception in one leaves every feature after it with
		// its previous values while earlier ones keep their new ones.
		try
		{
			FeatureCommonSettings.Update(SaltrInstance.GetFeatureProperties(FeatureCommonSettings.Token, FeatureCommonSettings.Validate));
			// Board randomization is read with no validator, unlike the other features.
			FeatureBoardRandomization.Update(SaltrInstance.GetFeatureProperties(FeatureBoardRandomization.Token, null));
			FeatureGameSettings.Update(SaltrInstance.GetFeatureProperties(FeatureGameSettings.Token, FeatureGameSettings.Validate));
			FeatureGiftSchedule.Update(SaltrInstance.GetFeatureProperties(FeatureGiftSchedule.Token, FeatureGiftSchedule.Validate));
			FeatureFbLike.Update(SaltrInstance.GetFeatureProperties(FeatureFbLike.Token, FeatureFbLike.Validate));
			FeatureRateUs.Update(SaltrInstance.GetFeatureProperties(FeatureRateUs.Token, FeatureRateUs.Validate));
			FeatureHeroes.Update(SaltrInstance.GetFeatureProperties(FeatureHeroInfo.Token, FeatureHeroInfo.Validate));
			FeatureHeroOrder.Update(SaltrInstance.GetFeatureProperties(FeatureHeroOrder.Token, FeatureHeroOrder.Validate));
			FeatureChests.Update(SaltrInstance.GetFeatureProperties(FeatureChests.Token, FeatureChests.Validate));
		}
		catch (Exception e)
		{
			Debug.LogError("FeatureParsingError: " + e);
		}
	}

	public static float SaltrToScreenScaleFactor
	{
		get { return 0.028785609f; }
	}

	/// <summary>
	/// For example, 100 pixels gives 100 × 0.028785609 ≈ 2.88 units.
	/// </summary>
	public static float ConvertWidthInSaltrPixelsToUnits(int widthInPixels)
	{
		return widthInPixels * SaltrToScreenScaleFactor;
	}

	public static Vector2 SLTToWorldPosition(float saltrPosX, float saltrPosY, float boardHeight)
	{
		// x is shifted so the board centre lands on 0; y is negated and offset by half the board
		// height, so larger Saltr y gives lower world y. Example: (250, 100) on a 667-high board
		// gives (0, 233.5), then ≈ (0, 6.72) after scaling.
		var vector = new Vector2
		{
			x = saltrPosX - SLTBoardHalfWidth,
			y = -saltrPosY + boardHeight / 2
		};

		return vector * SaltrToScreenScaleFactor;
	}
}
