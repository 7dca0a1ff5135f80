using UnityEngine;

/// <summary>
/// A run lasts from GameStartedEvent to PlayerDiedEvent. The gameplay sets score and earnedStar during a run.
/// </summary>
public class Player : MonoBehaviour {

	public int score = 0;
	public bool earnedStar = false;

	bool playing = false;
	float runTimeSeconds = 0f;
	bool newHighScore = false;
	Color outlineColor;

	void Awake () {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent> (OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent> (OnPlayerDied);
	}

	void Update () {
		if (playing)
			runTimeSeconds += Time.deltaTime;
	}

	void OnGameStarted (GameEventType.GameStartedEvent e) {
		playing = true;
		runTimeSeconds = 0f;
		score = 0;
		earnedStar = false;
		newHighScore = false;
	}

	/// <summary>
	/// The run's seconds are added to the stored playtime, which decides when a fresh install may see ads.
	/// </summary>
	void OnPlayerDied (GameEventType.PlayerDiedEvent e) {
		if (!playing)
			return;
		playing = false;
		EncryptedPlayerPrefs.SetInt ("playtime", EncryptedPlayerPrefs.GetInt ("playtime", 0) + getCurrentRunTimeSeconds ());
		runTimeSeconds = 0f;

		string highScoreKey = GameManager.playingDaily ? "highscore_daily" : "highscore";
		newHighScore = score > PlayerPrefs.GetInt (highScoreKey, 0);
		if (newHighScore)
			PlayerPrefs.SetInt (highScoreKey, score);
	}

	public bool isPlaying () {
		return playing;
	}

	public int getCurrentRunTimeSeconds () {
		return (int)runTimeSeconds;
	}

	public int getScore () {
		return score;
	}

	public void setOutlineColor (Color color) {
		outlineColor = color;
	}

	public bool achievedHighScore () {
		return newHighScore && !GameManager.playingDaily;
	}

	public bool achievedHighScoreDaily () {
		return newHighScore && GameManager.playingDaily;
	}

	public bool earnedStarThisRound () {
		return earnedStar;
	}
}
