using UnityEngine;

/// <summary>
/// Counts launches and runs for all time, kept in the stored prefs.
/// </summary>
public class AnalyticsManager : MonoBehaviour {

	const string NUM_SESSIONS = "num_sessions_all_time";
	const string NUM_RUNS = "num_runs_all_time";

	public static int NumSessionsAllTime {
		get { return PlayerPrefs.GetInt (NUM_SESSIONS, 0); }
	}

	public static int NumRunsAllTime {
		get { return PlayerPrefs.GetInt (NUM_RUNS, 0); }
	}

	void Awake () {
		PlayerPrefs.SetInt (NUM_SESSIONS, NumSessionsAllTime + 1);
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent> (OnGameStarted);
	}

	void OnGameStarted (GameEventType.GameStartedEvent e) {
		PlayerPrefs.SetInt (NUM_RUNS, NumRunsAllTime + 1);
	}
}
