/* Stand-in for the publishing SDK's native plug-in (libPublishingSDK): no network, no real ad.
   Init reports the SDK ready and more free games available, every location has an ad, and each
   ad plays at once through the callbacks the managed side registered, inside the orientation
   lock and restore. What is shown is told through the print callback, into the game's log. */
#include <stdio.h>

typedef void (*cb_void)(void);
typedef void (*cb_int)(int);
typedef void (*cb_str)(const char *);
typedef void (*cb_str_int)(const char *, int);
typedef void (*cb_str_int_int)(const char *, int, int);
typedef void (*cb_int_str)(int, const char *);

/* Numbers of PublishingSDK.AdType, AdAvailableStatus, MoreFreeGamesStatus, SDKErrorCode and the
   orientation helper. */
enum { BANNER, INTERSTITIAL, INCENTIVIZED };
enum { AVAILABLE = 2, MORE_GAMES_AVAILABLE = 1, SDK_NOT_READY = 1, PORTRAIT = 1 };

static cb_int lockOrientation, moreFreeGamesStatusChanged;
static cb_void restoreOrientation, sdkReady, bannerWillExpand, bannerWasMinimized;
static cb_str_int adWillDisplay, adWasClosed, receivedAdAvailableStatus;
static cb_str_int_int adWillNotDisplay;
static cb_str adReward, print;
static cb_int_str onError;
static int ready;
static char banner[128];

#define SETTER(name, type, field) void name(type callback) { field = callback; }
SETTER(GLAds_Unity_Set_Callback_LockOrientation, cb_int, lockOrientation)
SETTER(GLAds_Unity_Set_Callback_RestoreOrientation, cb_void, restoreOrientation)
SETTER(PublishingSDK_Unity_Set_Callback_SDKReady, cb_void, sdkReady)
SETTER(PublishingSDK_Unity_Set_Callback_AdWillDisplay, cb_str_int, adWillDisplay)
SETTER(PublishingSDK_Unity_Set_Callback_AdWillNotDisplay, cb_str_int_int, adWillNotDisplay)
SETTER(PublishingSDK_Unity_Set_Callback_AdWasClosed, cb_str_int, adWasClosed)
SETTER(PublishingSDK_Unity_Set_Callback_AdReward, cb_str, adReward)
SETTER(PublishingSDK_Unity_Set_Callback_BannerWillExpand, cb_void, bannerWillExpand)
SETTER(PublishingSDK_Unity_Set_Callback_BannerWasMinimized, cb_void, bannerWasMinimized)
SETTER(PublishingSDK_Unity_Set_Callback_ReceivedAdAvailableStatus, cb_str_int, receivedAdAvailableStatus)
SETTER(PublishingSDK_Unity_Set_Callback_MoreFreeGamesStatusChanged, cb_int, moreFreeGamesStatusChanged)
SETTER(PublishingSDK_Unity_Set_Callback_OnError, cb_int_str, onError)
SETTER(PublishingSDK_Unity_Set_Callback_Print, cb_str, print)

static void Say(const char *kind, const char *location, const char *state)
{
	char line[256];
	snprintf(line, sizeof line, "[ad] %s %s%s", kind, location, state);
	print(line);
}

static int IsReady(void)
{
	if (!ready) {
		onError(SDK_NOT_READY, "SDK not ready");
	}
	return ready;
}

static void Play(const char *kind, const char *location, int adType)
{
	Say(kind, location, "");
	lockOrientation(PORTRAIT);
	adWillDisplay(location, adType);
	if (adType == INCENTIVIZED) {
		adReward(location);
	}
	adWasClosed(location, adType);
	restoreOrientation();
}

int PublishingSDK_Unity_Init(const char *gameKey, const char *gameVersion, int gameLanguage, int enableTestMode)
{
	ready = 1;
	banner[0] = 0;
	sdkReady();
	moreFreeGamesStatusChanged(MORE_GAMES_AVAILABLE);
	return 1;
}

void PublishingSDK_Unity_ShowBanner(const char *location, int xOffset, int yOffset, int align)
{
	if (IsReady()) {
		snprintf(banner, sizeof banner, "%s", location);
		Say("banner", banner, "");
	}
}

void PublishingSDK_Unity_ShowInterstitial(const char *location)
{
	if (IsReady()) {
		Play("interstitial", location, INTERSTITIAL);
	}
}

void PublishingSDK_Unity_ShowIncentivizedAd(const char *location)
{
	if (IsReady()) {
		Play("rewarded video", location, INCENTIVIZED);
	}
}

void PublishingSDK_Unity_CheckIncentivizedAdAvailable(const char *location)
{
	if (IsReady()) {
		receivedAdAvailableStatus(location, AVAILABLE);
	}
}

void PublishingSDK_Unity_HideBanner(void)
{
	if (banner[0]) {
		Say("banner", banner, " hidden");
		banner[0] = 0;
	}
}

void PublishingSDK_Unity_ShowMoreFreeGames(void)
{
	Say("more", "free games", "");
}

/* Nothing else is on screen or running in the background here. */
void PublishingSDK_Unity_Pause(void) {}
void PublishingSDK_Unity_Resume(void) {}

/* No ad is ever left open, so the back key is never taken. */
int PublishingSDK_Unity_OnBackPressed(void)
{
	return 0;
}

void PublishingSDK_Unity_Close(void)
{
	ready = 0;
}
