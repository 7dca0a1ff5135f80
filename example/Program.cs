// The project's start: does the engine's part (builds the scene's objects, calls Awake, Start and Update each frame)
// and plays one session the way the missing gameplay would drive it. The tests build and run the same Scene.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	public const float Step = 0.25f;
	public static readonly List<GameObject> objects = new List<GameObject>();
	public static Camera camera;
	public static Player player;
	public static AudioSource music;
	public static AdManager ads;
	public static BackgroundColorManager background;
	public static AnimatedRotationButton button;
	public static SpriteRenderer light;
	public static GameObject glow;
	public static Image panel;

	// Builds the scene, with its data as the engine's inspector would give it, then starts it as at launch.
	public static void Build()
	{
		camera = Add<Camera>("Main Camera");
		player = Add<Player>("Player");
		music = Add<AudioSource>("AudioGameObject");
		Add<AudioManager>("AudioGameObject");
		Add<AnalyticsManager>("AnalyticsManager");
		ads = Add<AdManager>("AdManager");
		light = Add<SpriteRenderer>("Light");
		glow = new GameObject("BackgroundLightGradient");
		panel = Add<Image>("GameOverPanel");
		background = Add<BackgroundColorManager>("BackgroundColorManager");
		Furnish(background);
		button = Add<AnimatedRotationButton>("PlayButton");
		button.rotationOffset = 90f;
		Add<AchievementManager>("AchievementManager");

		EventManager.Instance.AddListener<GameEventType.AdShown>(e => Debug.Log("[event] AdShown isRewardVideo=" + e.isRewardVideo));
		EventManager.Instance.AddListener<GameEventType.VideoSuccess>(e => Debug.Log("[event] VideoSuccess"));
		EventManager.Instance.AddListener<GameEventType.VideoFailure>(e => Debug.Log("[event] VideoFailure SDKFailure=" + e.SDKFailure));
		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife>(e => Debug.Log("[event] EarnedExtraLife"));

		foreach (GameObject o in objects)
			o.SendMessage("Start");
		foreach (GameObject o in objects)
			o.SendMessage("OnApplicationPause", false);
	}

	static T Add<T>(string name) where T : Component, new()
	{
		GameObject o = GameObject.Find(name);
		if (o == null)
		{
			o = new GameObject(name);
			objects.Add(o);
		}
		return o.AddComponent<T>();
	}

	// The background's objects and palettes, for this scene's manager or another one.
	public static void Furnish(BackgroundColorManager b)
	{
		b.light = light;
		b.backgroundLightGradientObject = glow;
		b.GameOverPanelBG = panel;
		b.MainMenuColor = new Color(0.1f, 0.1f, 0.1f, 1f);
		b.BackgroundColorsChineseNewYear = new[] { new Color(0.8f, 0.1f, 0.1f, 1f), new Color(0.9f, 0.6f, 0.1f, 1f), new Color(0.6f, 0f, 0.2f, 1f) };
		b.LightGradientColorsChineseNewYear = new[] { new Color(1f, 0.8f, 0.2f, 1f), new Color(1f, 0.4f, 0.4f, 1f), new Color(1f, 0.9f, 0.6f, 1f) };
		b.TournamentBackgroundColors = new[] { new Color(0.1f, 0.2f, 0.5f, 1f), new Color(0.1f, 0.5f, 0.3f, 1f) };
		b.TournamentLightGradientColors = new[] { new Color(0.4f, 0.7f, 1f, 1f), new Color(0.5f, 1f, 0.6f, 1f) };
	}

	// Runs frames at the fixed step, setting Time's deltas and calling Update on each live component.
	public static void Run(float seconds)
	{
		for (int frame = (int)(seconds / Step); frame > 0; frame--)
		{
			Time.deltaTime = Time.unscaledDeltaTime = Step;
			foreach (GameObject o in objects.ToArray())
				if (o)
					o.SendMessage("Update");
		}
	}

	public static void Trigger(GameEventType e)
	{
		EventManager.Instance.TriggerEvent(e);
	}
}

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Scene.Run(2f);
		Debug.Log("[example] camera in the main menu: " + Scene.camera.backgroundColor);

		// A first run that ends in a death with a possible revival; the player opts in to the video.
		Scene.Trigger(new GameEventType.GameStartedEvent());
		Scene.Run(60f);
		Scene.Trigger(new GameEventType.NewLevelReached());
		Scene.Run(1f);
		Debug.Log("[example] camera after a new level: " + Scene.camera.backgroundColor);
		Scene.Trigger(new GameEventType.CompletedLoopEvent());
		Scene.Run(70f);
		Scene.player.score = 60;
		bool offered = Scene.ads.shouldDisplayVideoOption();
		Debug.Log("[example] video option offered: " + offered);
		Scene.Trigger(new GameEventType.PlayerDiedEvent(offered, false));
		if (offered)
		{
			Scene.Trigger(new GameEventType.OptedIn());
			Scene.ads.startVideo();
		}
		Scene.Run(Scene.Step);
		Debug.Log("[example] music playing after the video: " + Scene.music.isPlaying);

		// A second run, long enough for a forced interstitial, ending in a plain death.
		Scene.Trigger(new GameEventType.GameStartedEvent());
		Scene.Run(70f);
		Scene.player.score = 20;
		Scene.Trigger(new GameEventType.PlayerDiedEvent(false, false));
		Debug.Log("[example] game-over menu delay: " + AdManager.GameOverMenuDelaySeconds + " s");
		Scene.Run(2f);
		Debug.Log("[example] music playing after the interstitial: " + Scene.music.isPlaying);

		// The review dialog asks for the first time, then the player quits to the menu.
		PlayerPrefs.SetInt("seenRateDialog", 1);
		Scene.Trigger(new GameEventType.ReviewDialogTriggeredAttempt(true));
		Scene.Trigger(new GameEventType.QuitGame());
		Scene.Run(1f);
		Debug.Log("[example] camera back in the main menu: " + Scene.camera.backgroundColor);
		Debug.Log("[example] music playing in the menu: " + Scene.music.isPlaying);
		Debug.Log("[example] button rotation: " + Scene.button.transform.localRotation.eulerAngles.z);
		Debug.Log("[example] remove-ads item owned: " + Purchaser.hasBoughtGame());
	}
}
