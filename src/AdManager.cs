/*
 * Runs the game's ads through Mintegral (only when the device language is Chinese), Heyzap
 * interstitials and rewarded videos, and NoodleNewsClient creatives, and also has handlers for
 * ZPLAY rewarded-video events. Start sets up the SDKs once per process, and skips the ad SDKs
 * entirely if the game was bought. EventManager game events then drive the decisions: a player
 * death may schedule a forced interstitial, and the opt-in flow calls shouldDisplayVideoOption and
 * then startVideo. SDK callbacks never call the AudioManager themselves; they set static
 * pause/resume flags that Update applies. Rewards and failures go back out as game events, and the
 * time of the last ad is kept in PlayerPrefs to space out interstitials.
 */
using UnityEngine;
using Heyzap;
using System;

public class AdManager : MonoBehaviour {

	public bool use_zplay = false;
	public bool require_Chinese = false;
	/// <summary>
	/// Set in Start from Application.systemLanguage; useMintegral returns it, so every Mintegral
	/// path depends on it.
	/// </summary>
	private bool IsChinese;
	

	ZPLAYAds.Api.RewardVideoAd zplayRewardedVideo;
	/// <summary>
	/// True from the moment a ZPLAY rewarded video starts until its reward arrives; if it is still
	/// true when the video closes, the reward never came and the close counts as a failure.
	/// </summary>
	bool zplayRewardedInProgress = false;

	const string MintegralAppKey = "YOUR_MINTEGRAL_APP_KEY";
	const string MintegralAppID_iOS = "YOUR_MINTEGRAL_APP_ID_IOS";
	const string MintegralAppID_Android = "YOUR_MINTEGRAL_APP_ID_ANDROID";
	const string MintegralUnitAdId_VideoInterstitial_iOS = "YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID_IOS";
	const string MintegralUnitAdId_VideoInterstitial_Android = "YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID_ANDROID";
	const string MintegralUnitAdId_RewardedVideo_iOS = "YOUR_MINTEGRAL_REWARDED_UNIT_ID_IOS";
	const string MintegralUnitAdId_RewardedVideo_Android = "YOUR_MINTEGRAL_REWARDED_UNIT_ID_ANDROID";
	/// <summary>
	/// Filled in by initMintegral and used by every later Mintegral call, so nothing
	/// Mintegral-related may run before initMintegral.
	/// </summary>
	static String MintegralAdUnit_RewardedVideo;
	
	static String MintegralAdUnit_VideoInterstitial;

	/// <summary>
	/// Keeps the first AdManager that woke up; Awake destroys any later copy.
	/// </summary>
	static AdManager instanceRef = null;


    private void onInterstitialVideoLoadSuccessEvent(string adUnitId)
    {
		
    }

    //初始化插屏视频广告成功
    private void onInterstitialVideoLoadedEvent(string adUnitId)
    {
		
    }

    //初始化插屏视频广告失败
    private void onInterstitialVideoFailedEvent(string errorMsg)
    {
        // Requests a new interstitial right after a failure so one can be ready for the next
        // forced ad, and asks Update to restore music in case it was paused.
        Debug.Log("Mintegral video failed"); //未知错误
		Mintegral.requestInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);
        shouldResumeAudio = true;
    }

    //播放插屏视频广告开始
    private void onInterstitialVideoShownEvent(string errorMsg)
    {
        shouldPauseAudio = true;
    }

    //播放插屏视频广告失败
    private void onInterstitialVideoShownFailedEvent(string adUnitId)
    {
        Debug.Log("Mintegral video failed"); //播放错误
		Mintegral.requestInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);
        shouldResumeAudio = true;
    }

    //用户点击插屏视频广告
    private void onInterstitialVideoClickedEvent(string adUnitId)
    {
		
    }

    //用户关闭插屏视频广告
    private void onInterstitialVideoDismissedEvent(string errorMsg)
    {
		
        Debug.Log("Mintegral ad closed");
        // The ad timer is reset here directly, because the AdShown event raised below carries true
        // and OnAdShown ignores events marked as reward videos.
        resetAdTimer();
		Mintegral.requestInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);
        EventManager.Instance.TriggerEvent(new GameEventType.AdShown(true));
        shouldResumeAudio = true;
    }

    private void onRewardedVideoLoadSuccessEvent(string adUnitId)
    {
		
    }

    private void onRewardedVideoLoadedEvent(string adUnitId)
    {
		
    }

    private void onRewardedVideoFailedEvent(string errorMsg)
    {
		
    }

    private void onRewardedVideoShownFailedEvent(string adUnitId)
    {
		
    }

    private void onRewardedVideoShownEvent()
    {
		
        shouldPauseAudio = true;
    }

    private void onRewardedVideoClickedEvent(string errorMsg)
    {
		
    }

    private void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData)
    {
		
		shouldResumeAudio = true;
		// converted is the SDK's report that the video was watched far enough to earn the reward;
		// otherwise the player gets a failure with SDKFailure false.
		if (rewardData.converted) {
			GiveReward();
		}
		else {
			FailedReward(false);
		}

    }

	private bool useMintegral()
	{
		return IsChinese;
	}
	/// <summary>
	/// Subscribes every handler before the first requests, so callbacks from those requests reach
	/// this object, then restores the ad timer and loads both ad units.
	/// </summary>
	private void initMintegral()
	{
		Debug.Log("init mintegral");
				// Initialize MTGSDK
		string appId = MintegralAppID_iOS;
		MintegralAdUnit_RewardedVideo = MintegralUnitAdId_RewardedVideo_iOS;
		MintegralAdUnit_VideoInterstitial = MintegralUnitAdId_VideoInterstitial_iOS;
		appId = MintegralAppID_Android;
		MintegralAdUnit_RewardedVideo = MintegralUnitAdId_RewardedVideo_Android;
		MintegralAdUnit_VideoInterstitial = MintegralUnitAdId_VideoInterstitial_Android;
		Mintegral.initMTGSDK(appId, MintegralAppKey);

		//视频广告
		MintegralManager.onInterstitialVideoLoadSuccessEvent += onInterstitialVideoLoadSuccessEvent;
		MintegralManager.onInterstitialVideoLoadedEvent += onInterstitialVideoLoadedEvent;
		MintegralManager.onInterstitialVideoFailedEvent += onInterstitialVideoFailedEvent;
		MintegralManager.onInterstitialVideoShownEvent += onInterstitialVideoShownEvent;
		MintegralManager.onInterstitialVideoShownFailedEvent += onInterstitialVideoShownFailedEvent;
		MintegralManager.onInterstitialVideoClickedEvent += onInterstitialVideoClickedEvent;
		MintegralManager.onInterstitialVideoDismissedEvent += onInterstitialVideoDismissedEvent;
		MintegralManager.onRewardedVideoLoadSuccessEvent += onRewardedVideoLoadSuccessEvent;
		MintegralManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
		MintegralManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;	
		MintegralManager.onRewardedVideoShownFailedEvent += onRewardedVideoShownFailedEvent;	
		MintegralManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;	
		MintegralManager.onRewardedVideoClickedEvent += onRewardedVideoClickedEvent;	
		MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;	
		// Load video ad(s)
		initAdLogic();
		String[] rewaredUnits = {MintegralAdUnit_RewardedVideo};
		// Registers each unit's plugins before requesting an ad for it; the interstitial unit
		// below follows the same order.
		Mintegral.loadRewardedVideoPluginsForAdUnits(rewaredUnits);	
		Mintegral.requestRewardedVideo(MintegralAdUnit_RewardedVideo);	
		MTGInterstitialVideoInfo[] videoInterstitialUnits= {new MTGInterstitialVideoInfo{ adUnitId = MintegralAdUnit_VideoInterstitial}};
		Mintegral.loadInterstitialVideoPluginsForAdUnits(videoInterstitialUnits);
		Mintegral.requestInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);	
	}

	public void HandleRewardVideoLoaded(object sender, EventArgs args)
	{
		// Handle the Rewarded Video loaded event.
	}

	public void HandleRewardVideoFailed(object sender, ZPLAYAds.Api.AdFailedEventArgs args)
	{
		// Handle the Rewarded Video failed to load event.
	}

	public void HandleRewardVideoStart(object sender, EventArgs args)
	{
		shouldPauseAudio = true;
		// Marks the video as started; HandleRewardVideoRewarded clears the mark and
		// HandleRewardVideoCompleted checks it.
		zplayRewardedInProgress = true;
	}

	public void HandleRewardVideoVideoCompleted(object sender, EventArgs args)
	{
		// Handle the Rewarded Video video completed event.
	}

	public void HandleRewardVideoClicked(object sender, EventArgs args)
	{
		// Handle the Rewarded Video clicked event.
	}	

	public void HandleRewardVideoRewarded(object sender, EventArgs args)
	{
		// Handle the Rewarded Video rewarded event.
		GiveReward();
		zplayRewardedInProgress = false;
	}

	public void HandleRewardVideoCompleted(object sender, EventArgs args)
	{
		// Runs when the video closes, whether or not a reward was granted.
		shouldResumeAudio = true;

		if (zplayRewardedInProgress)
		{
			zplayRewardedInProgress = false;
			FailedReward();
		}
	}

	const bool TEST_CREATIVES = false;
	const bool TEST_OPT_IN_VIDEO_ADS = false;
	public const bool ALWAYS_SHOW_OPT_IN = false;
	public const bool TEST_NO_VIDEO = false;
	private static bool heyZapInit = false;
	/// <summary>
	/// Static, so after a scene reload the new AdManager does not run SDK setup a second time.
	/// </summary>
	private static bool firstStart = false;
    private static bool afterfirstrewardAds = false;
	/// <summary>
	/// Starts true, so the first Update calls resumeMusic once.
	/// </summary>
	private static bool shouldResumeAudio = true;
	/// <summary>
	/// Scaled seconds until Update next tries to show a NoodleNewsClient creative in the main menu.
	/// </summary>
	private static float timeBeforeNoodleCreative = 3f;
	/// <summary>
	/// Grows only while the player is playing; a forced ad needs at least 45 s of it. The first
	/// review-dialog attempt resets it to 0.
	/// </summary>
	private static float sessionGameplayTimeSeconds = 0f;
	private bool alreadyPlayedVideo = false;
	private AudioManager audioManager;
    private static bool shouldPauseAudio = false;

	private bool presentedOptInDialogThisRun = false;

	/**************************
	 *
	 * TRANSITIONAL INTERSTITIAL INFO
	 *
	 */
	private static bool seenCreativeThisSession = false;
	private const float MINUTES_BETWEEN_ADS = 1f;
	private const int TOTAL_MINUTES_BEFORE_ADS_FRESH_INSTALL = 3;
	private const int TOTAL_MINUTES_BEFORE_OPT_IN_FRESH_INSTALL = 2;
	/// <summary>
	/// Set from the stored timestamp by initAdLogic, then grows by Time.deltaTime/60 every frame,
	/// whether or not the player is playing.
	/// </summary>
	private static float minutesPlayedSinceLastAd;
	/// <summary>
	/// -1 means no ad is scheduled; a positive value counts down in Update and shows an
	/// interstitial when it reaches zero.
	/// </summary>
	float timeUntilForcedAd = -1f;
    public static float GameOverMenuDelaySeconds = 0f;

	//HYBRID DAILIES/REGULAR MODE AD STUFF
	private const string SCORE_BASELINE = "score_baseline";
	private const string SCORE_BASELINE_DAILY = "score_baseline_daily";
	/// <summary>
	/// A run must score above this before the opt-in video is offered. It starts at 50 and drops by
	/// 10% after each run that does not reach it, but never below 25.
	/// </summary>
	private static int score_baseline = SCORE_BASELINE_DEFUALT;
	private static int score_baseline_daily = SCORE_BASELINE_DEFUALT;
	private const int SCORE_BASELINE_HARD_MIN = 25;
	private const int SCORE_BASELINE_DEFUALT = 50;

	Player player;
	private static HZInterstitialAd.AdDisplayListener interstitialDisplayListener;
	static WillShowCreative willShowCreativeHandler;
	static DidDismissCreative didDismissCreativeHandler;
	
 	private string ZPlayAppId = "YOUR_ZPLAY_APP_ID";
    private string ZPlayAdUnitId = string.Empty;

	private bool InterstitialAvailable()
	{
		// A ready Mintegral interstitial counts only when Mintegral is in use; otherwise
		// availability falls back to Heyzap.
		if (useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_VideoInterstitial))
			return true;
		return HZInterstitialAd.IsAvailable();
	}

	private static float DateTimeStampMinutes()
	{
		// Minutes since a fixed UTC epoch, as a float, stored in PlayerPrefs and compared across
		// launches.
		return (float)(System.DateTime.UtcNow - new System.DateTime(2017, 1, 1)).TotalMinutes;
	}

    void Update()
	{
		if (timeUntilForcedAd > 0)
		{
			// Counts with unscaled time, so the scheduled ad still fires while Time.timeScale is
			// 0.
			timeUntilForcedAd -= Time.unscaledDeltaTime;
			if (timeUntilForcedAd <= 0)
			{
				// Set to -1 before showing, so the ad is shown only once per schedule.
				timeUntilForcedAd = -1;
				ShowInterstitial();
			}
		}

		timeBeforeNoodleCreative -= Time.deltaTime;
		minutesPlayedSinceLastAd += Time.deltaTime/60f;
		// Outside a run and in the main menu, a creative is attempted every 0.5 s once the
		// countdown ends.
		if (!player.isPlaying() && GameManager.inMainMenu())
		{
			if (timeBeforeNoodleCreative <= 0)
			{
				timeBeforeNoodleCreative = .5f;
				showNoodleCreativeIfAppropiate();
			}
		}
		else if (player.isPlaying())
		{
			sessionGameplayTimeSeconds  += Time.deltaTime;
		}

        // SDK callbacks only set these static flags, and the AudioManager calls happen here. If
        // both are set in one frame, music is paused and then resumed.
        if (shouldPauseAudio)
        {
            audioManager.pauseMusic();
            shouldPauseAudio = false;
        }

        if (shouldResumeAudio)
        {
            audioManager.resumeMusic();
            shouldResumeAudio = false;
        }
    }
	private void initRewardedVideoCallbacks()
	{
		// Heyzap reports rewarded-video progress as state strings. A complete result grants the
		// reward, an incomplete one is a plain failure, and "failed" is reported as an SDK
		// failure.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("incentivized_result_complete"))
			{
				GiveReward();
			}
			if (adState.Equals("incentivized_result_incomplete"))
			{
				FailedReward();
			}
			if (adState.Equals("show"))
			{
				// Marked as a reward video, so OnAdShown leaves the interstitial timer alone.
				EventManager.Instance.TriggerEvent(new GameEventType.AdShown(true));
			}
			if (adState.Equals("hide"))
			{
			}
			if (adState.Equals("failed"))
			{
				FailedReward(true);
			}
			if (adState.Equals("available"))
			{
				Debug.Log("Rewarded Video Is Available");
			}
			if (adState.Equals("fetch_failed"))
			{
				Debug.Log("Rewarded Video Fetch Failed");
			}
			if (adState.Equals("audio_starting"))
			{
				shouldPauseAudio = true;
			}
			if (adState.Equals("audio_finished"))
			{
				shouldResumeAudio = true;
			}
		};
		HZIncentivizedAd.SetDisplayListener(listener);
	}
	private void initInterstitialCallbacks()
	{
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag)
		{
			if (adState.Equals("show"))
			{
				// Marked as an interstitial, so OnAdShown resets the timer between forced ads.
				EventManager.Instance.TriggerEvent(new GameEventType.AdShown(false));
			}
			if (adState.Equals("hide"))
			{
			}
			if (adState.Equals("failed"))
			{
			}
			if (adState.Equals("available"))
			{
				Debug.Log("Static Ad Is Available");
			}
			if (adState.Equals("fetch_failed"))
			{
				Debug.Log("Static Ad Failed To Fetch");
			}
			if (adState.Equals("audio_starting"))
			{
				shouldPauseAudio = true;
			}
			if (adState.Equals("audio_finished"))
			{
				shouldResumeAudio = true;
			}
		};
		HZInterstitialAd.SetDisplayListener(listener);
	}

    private void cookNoodles()
    {
        // Adds delegates on each call; Start runs this only once per process because of the
        // firstStart guard.
        NoodleNewsClient.OnWillShowCreative += delegate(bool shouldMuteAudio)
        {
            if (shouldMuteAudio)
            {
                shouldPauseAudio = true;
            }
        };
        NoodleNewsClient.OnDidDismissCreative += delegate (bool positiveActionTaken)
        {
            shouldResumeAudio = true;
        };

		int responseId = -1;
		// Drains every pending support response. Each response is a comma-separated list of keys,
		// and a list containing the remove-ads key grants the purchase. Each response is
		// acknowledged, and the loop ends when GetSupportResponseId returns a negative id.
		do {
			responseId = NoodleNewsClient.GetSupportResponseId();
			if (responseId >= 0) {
				//check to see if any of the keys that were returned are "com.zalmevel.leapon.removeads";
				string responseContent = NoodleNewsClient.GetSupportResponseContent(responseId);
				if(responseContent.Length>0)
				{
					string[] responseContentElements = responseContent.Split(',');
					foreach(string element in responseContentElements)
					{
						if(element == "com.zalmevel.leapon.removeads")
						{
							Purchaser.GrantItem(false);
						}
					}
				}
				NoodleNewsClient.AcknowledgeSupportResponse(responseId);
			}
		} while(responseId >= 0);
	}

	public void initHeyZap()
	{ 
		// Guarded by a static flag, so later calls do nothing; isVideoAvailable also checks the
		// flag before fetching.
		if (heyZapInit) return;
		HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		initInterstitialCallbacks();
		initRewardedVideoCallbacks();
		heyZapInit = true;
		initAdLogic();
	}	

	private void initAdLogic()
	{
    	// Missing or non-positive stored values mean no ad was ever recorded, and the time now is
    	// stored as the start. For example, a stored 1000 and a current 1090 give 90 minutes since
    	// the last ad.
    	float timestampLastAd = PlayerPrefs.GetFloat("timestamp-last-ad", -1f);
		if (timestampLastAd > 0)
			minutesPlayedSinceLastAd = DateTimeStampMinutes() - timestampLastAd;
		else
		{
			minutesPlayedSinceLastAd = 0;
			PlayerPrefs.SetFloat("timestamp-last-ad", DateTimeStampMinutes());
		}

		// A clock moved backwards would give a negative value; it is clamped to 0.
		if (minutesPlayedSinceLastAd<0) // since clock roleover is not supported, we just treat it like it never happened
			minutesPlayedSinceLastAd = 0;
	}

	private void OnAdShown(GameEventType.AdShown e)
	{
		// Only interstitials restart the spacing timer; rewarded videos reset it through
		// GiveReward.
		if (e.isRewardVideo == false)
			resetAdTimer();
	}

	void Awake() {
		Debug.Log("[AdManager] Awake ");
		// check if this is only instance of adManager
		if (instanceRef == null) {
			// The first instance survives scene loads and owns the event subscriptions.
			instanceRef = this;
			DontDestroyOnLoad (gameObject);
			subscribeEvents ();
		} else {
			// A later copy adds the listeners again on the surviving instance before it destroys
			// itself.
			instanceRef.subscribeEvents ();
			DestroyImmediate (gameObject);
		}
	}

	void subscribeEvents(){
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent> (OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent> (OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.QuitGame>(OnQuit);
		EventManager.Instance.AddListener<GameEventType.ReviewDialogTriggeredAttempt> (OnReviewDialogTriggeredAttempt);		
		EventManager.Instance.AddListener<GameEventType.AdShown>(OnAdShown);
		EventManager.Instance.AddListener<GameEventType.OptedIn>(OnOptedIn);
		EventManager.Instance.AddListener<GameEventType.OptedOut>(OnOptedOut);
	}

	void OnGameStarted(GameEventType.GameStartedEvent e)
	{
		// Resets per-run state: opt-in shown, one video per run, no pending forced ad. It also
		// re-finds Player and AudioManager, which the new scene replaces, and reloads the score
		// baselines.
		player = GameObject.Find("Player").GetComponent<Player>();
		timeBeforeNoodleCreative = .5f;
		presentedOptInDialogThisRun = false;
		GameOverMenuDelaySeconds = 0;
		audioManager = GameObject.Find("AudioGameObject").GetComponent<AudioManager> ();

		score_baseline = PlayerPrefs.GetInt(SCORE_BASELINE,SCORE_BASELINE_DEFUALT);
		score_baseline_daily = PlayerPrefs.GetInt (SCORE_BASELINE_DAILY,SCORE_BASELINE_DEFUALT);
		alreadyPlayedVideo = false;
		timeUntilForcedAd = -1;
	}

	void Start()
	{
		Debug.Log ("[AdManager] start ");
		// Static guard, so SDK setup, language detection and the support-response check happen
		// once per process.
		if (firstStart) return;
		player = GameObject.Find("Player").GetComponent<Player>();
		audioManager = GameObject.Find("AudioGameObject").GetComponent<AudioManager> ();
		use_zplay = RemoteSettings.GetBool ("use_zplay");
		Debug.Log ("[AdManager.start] use_zplay value is" + use_zplay);
		require_Chinese = RemoteSettings.GetBool ("require_Chinese");
		Debug.Log ("[AdManager.start] require_Chinese value is" + require_Chinese);

		if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			IsChinese = true;
		} else {
			IsChinese = false;
		}

		// Buyers get no SDK setup at all. Heyzap starts and fetches a rewarded video for every
		// other player, and Mintegral is added for Chinese-language devices.
		if (!Purchaser.hasBoughtGame()) 
		{
			if (useMintegral()) {
				initMintegral();
			}

			initHeyZap();
			HZIncentivizedAd.Fetch();
		}
		firstStart = true;
		seenCreativeThisSession = false;

		cookNoodles();

	}

	void OnReviewDialogTriggeredAttempt(GameEventType.ReviewDialogTriggeredAttempt e)
	{
		// Only the first review-dialog attempt restarts the gameplay clock that forced ads need.
		if (e.wasFirstTime)
			sessionGameplayTimeSeconds = 0;
	}

	void OnQuit(GameEventType.QuitGame e)
	{
		showNoodleCreativeIfAppropiate();
	}

	public void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			//nothing
		}
		else
		{
			// A new NoodleNewsClient session starts each time the app returns from pause.
			NoodleNewsClient.StartSession("google");
		}
 	}

    public void showNoodleCreative()
    {
        if (NoodleNewsClient.HasPendingCreative())
        {
            // Set before showing, so showNoodleCreativeIfAppropiate shows at most one creative per
            // session.
            seenCreativeThisSession = true;
            NoodleNewsClient.ShowCreative();
        }
    }

    private void resetAdTimer()
    {
    	PlayerPrefs.SetFloat("timestamp-last-ad", DateTimeStampMinutes());
		minutesPlayedSinceLastAd = 0;
    }

	public void GiveReward()
	{
		// A granted reward also counts as an ad, so it pushes back the next forced interstitial.
		resetAdTimer();
		if (!audioManager)
			audioManager = GameObject.Find ("AudioGameObject").GetComponent<AudioManager>();
		// Buyers get the extra life at once through startVideo; everyone else gets VideoSuccess.
		if (Purchaser.hasBoughtGame())
		{
			EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
		} else {
			EventManager.Instance.TriggerEvent(new GameEventType.VideoSuccess());
		}
	}

	public void FailedReward(bool SDKFailure = false)
	{
		// Buyers never see a failure event.
		if (Purchaser.hasBoughtGame())
			return;
		EventManager.Instance.TriggerEvent(new GameEventType.VideoFailure(SDKFailure));
	}

	bool hasPlayedEnoughForAds(bool forRewardVideo = false)
	{
		// Any returning session passes. For reward videos, more than 3 runs in total also passes.
		if (AnalyticsManager.NumSessionsAllTime > 1)
			return true; // Not necessary, but clears us from carrying garbage for the rest of the
		if (forRewardVideo)
		{
			if (AnalyticsManager.NumRunsAllTime > 3)
				return true;
		}
		// For example, 150 s stored plus nothing more gives 2.5 minutes: enough for the opt-in
		// (more than 2) but not for forced ads (more than 3). The opt-in check also counts the
		// current run's seconds.
		int playTime = EncryptedPlayerPrefs.GetInt("playtime",0);
		if (forRewardVideo)
		{
			playTime += player.getCurrentRunTimeSeconds();
		}
		float minutes = playTime/60f;
		if (forRewardVideo)
			return minutes>TOTAL_MINUTES_BEFORE_OPT_IN_FRESH_INSTALL;
		return minutes > TOTAL_MINUTES_BEFORE_ADS_FRESH_INSTALL;
	}

	bool isPlayerScoreGoodEnough()
	{
		// Daily and regular modes each keep a baseline. A miss lowers it by a rounded 10%, using
		// Mathf.RoundToInt, which rounds halves to even: 50→45→41→37→33→30→27→24, clamped to 25.
		// The new value is saved.
		if (GameManager.playingDaily) {
			if (player.getScore() > score_baseline_daily)
				return true;
			//lower it by 10% so they get ads eventually. Our baginning default is 50
			score_baseline_daily -= Mathf.RoundToInt(score_baseline_daily * 0.1f);

			if(score_baseline_daily<SCORE_BASELINE_HARD_MIN)
				score_baseline_daily = SCORE_BASELINE_HARD_MIN;
			//Save this to PlayerPrefs
			PlayerPrefs.SetInt(SCORE_BASELINE_DAILY,score_baseline_daily);

			return false;
		} else {
			if (player.getScore() > score_baseline)
				return true;
			//lower it by 10% so they get ads eventually. Our baginning default is 50
			score_baseline -= Mathf.RoundToInt(score_baseline * 0.1f);
			
			if(score_baseline<SCORE_BASELINE_HARD_MIN)
				score_baseline = SCORE_BASELINE_HARD_MIN;

			//Save this to PlayerPrefs
			PlayerPrefs.SetInt(SCORE_BASELINE,score_baseline);
			
			return false;
		}
	}

	private bool playerBeatHighScore()
	{
		Player player = GameObject.Find("Player").GetComponent<Player>();
		if (!GameManager.playingDaily) {
			return player.achievedHighScore ();
		} else {
			// In daily mode, earning a star also counts.
			return player.achievedHighScoreDaily () || player.earnedStarThisRound ();
		}
	}

	private bool hasBeenPromptedToReviewGame()
	{
		// Any positive stored count means the rate dialog was seen.
		int seenRateDialog = PlayerPrefs.GetInt ("seenRateDialog", 0);
		if (seenRateDialog > 0)	return true;
		return false;
	}

	void showNoodleCreativeIfAppropiate()
	{
		// Cheapest checks first. A creative also needs enough playtime and a review prompt already
		// shown.
		if (seenCreativeThisSession) return;
		if (Purchaser.hasBoughtGame()) return;
		if (!hasPlayedEnoughForAds()) return;
		if (!hasBeenPromptedToReviewGame()) return;
		showNoodleCreative();


	}

	private void ShowInterstitial() {
		Debug.Log ("show interstitial called");
		if (useMintegral()) {
			Debug.Log("[AdManager-showInterstitial] show Mintegral Ads; use_zplay is " + use_zplay + " and require_Chinese is " + require_Chinese);
			Mintegral.showInterstitialVideoAd (MintegralAdUnit_VideoInterstitial);
		} else {
			HZInterstitialAd.Show();	
		}
	}



	void showForcedAdIfAppropiate()
	{
		Debug.Log ("A1");
        // Each gate returns early, and the Debug.Log markers show how far it got. Gates: no
        // tutorial, not bought, an interstitial ready, enough total playtime, at least 1 minute
        // since the last ad, 45 s of play this session, and no opt-in dialog this run.
        if (GameManager.tutorialModeOn()) return;
		Debug.Log ("A2");
        if (Purchaser.hasBoughtGame()) return;
		Debug.Log ("A3");
        if (!InterstitialAvailable()) return;
		Debug.Log ("A4");
		if (!hasPlayedEnoughForAds()) return;
		Debug.Log ("A5");
		if (minutesPlayedSinceLastAd<MINUTES_BETWEEN_ADS) return;
		Debug.Log ("A6");
		if (sessionGameplayTimeSeconds < 45f)  return;
		Debug.Log ("A7");
		if (presentedOptInDialogThisRun) return;
		Debug.Log ("A8");
		// The ad is scheduled 1.25 unscaled seconds ahead, and this menu delay is set to 2 s,
		// longer than the countdown.
		GameOverMenuDelaySeconds = 2f;
		timeUntilForcedAd = 1.25f;

	}

	//is both reward video AND an option is available
	//for optin video ads
	public bool isVideoAvailable()
	{
		// Buyers always see the option as available, since startVideo rewards them without an ad.
		// Before answering, this requests or fetches a video for any network that has none ready.
		if (Purchaser.hasBoughtGame()) return true;

		if (useMintegral() && !Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo))
		{
			Mintegral.requestRewardedVideo(MintegralAdUnit_RewardedVideo);
		}

		if (heyZapInit && !HZIncentivizedAd.IsAvailable())
		{
			HZIncentivizedAd.Fetch();			
		}

		if (useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo))
		{
			return true;
		}
		
		return HZIncentivizedAd.IsAvailable();
	}

	public bool shouldDisplayVideoOption()
	{
		if (presentedOptInDialogThisRun) return false;
		if (!hasPlayedEnoughForAds(true)) return false;
		if (!isPlayerScoreGoodEnough()) return false;
		// In the editor the availability check is skipped, so the option can show without any SDK.
		if (!Application.isEditor && !isVideoAvailable()) return false; // if not in editor, run actual check 
		
		return true;
	}

	private void ShowMintegralRewardedVideo() {
		Mintegral.showRewardedVideo(MintegralAdUnit_RewardedVideo, string.Empty, string.Empty);
	}

	public void startVideo()
	{
		// Buyers get the reward at once, with no video.
		if (Purchaser.hasBoughtGame())
		{
			GiveReward();
			return;
		}
		if (!alreadyPlayedVideo) 
		{
			// Set even when neither network has a video ready, so only one attempt is allowed per
			// run until OnGameStarted clears it.
			alreadyPlayedVideo = true;
			if (useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo)) {
				Debug.Log("[AdManager-startVideo] show Mintegral Ads; use_zplay is " + use_zplay + " and require_Chinese is " + require_Chinese);
				ShowMintegralRewardedVideo();
			}
			else if (HZIncentivizedAd.IsAvailable()){
				Debug.Log("[AdManager - startVideo] show HZap Ads");
				Debug.Log("[AdManager - startVideo] use_zplay value is " + use_zplay);
				HZIncentivizedAd.Show();
			}
		}
		else if (UnityEngine.Application.isEditor)
		{
			// In the editor, a second request in the same run grants the reward directly.
			GiveReward();
		}
	}


	
	private void OnOptedIn(GameEventType.OptedIn e)
	{
		// Opting in or out counts as having seen the offer, which blocks both another offer and a
		// forced ad this run.
		presentedOptInDialogThisRun = true;
	}
	private void OnOptedOut(GameEventType.OptedOut e)
	{
		presentedOptInDialogThisRun = true;
	}

	private void OnPlayerDied(GameEventType.PlayerDiedEvent e)
	{
		GameOverMenuDelaySeconds = 0;

		// A death that could be revived counts as having shown the opt-in offer.
		if (e.possibleRevival)
		{
			presentedOptInDialogThisRun = true;
		}

		if (e.choseSkull)
		{
			// Choosing the skull sets the baseline to this run's score, so the next offer needs a
			// higher score, and it skips the forced ad. Only a death with no revival offer can
			// lead to an interstitial.
			if (GameManager.playingDaily)
			{
				score_baseline_daily = player.getScore();
				PlayerPrefs.SetInt(SCORE_BASELINE_DAILY,score_baseline_daily);
			} else {
				score_baseline = player.getScore ();
				PlayerPrefs.SetInt(SCORE_BASELINE,score_baseline);
			}
		}
		else if (!e.possibleRevival)
		{
			showForcedAdIfAppropiate();
		}
	}	

}
