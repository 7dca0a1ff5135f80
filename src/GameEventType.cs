/// <summary>
/// The common type of every game event; each event is nested here.
/// </summary>
public class GameEventType {

	/// <summary>
	/// TriggerEvent looks listeners up by an event's exact runtime type, so each nested class is
	/// its own channel, and a listener for GameEventType itself hears none of them.
	/// </summary>
	public class NewAchievementEarned : GameEventType {
	}

	public class AdShown : GameEventType {
		public bool isRewardVideo;

		public AdShown (bool isRewardVideo) {
			this.isRewardVideo = isRewardVideo;
		}
	}

	public class VideoSuccess : GameEventType {
	}

	public class VideoFailure : GameEventType {
		/// <summary>
		/// True for a failure that the ad network reports, as for Heyzap's "failed" state in the
		/// tests, and false for a video that was shown but not finished.
		/// </summary>
		public bool SDKFailure;

		public VideoFailure (bool SDKFailure) {
			this.SDKFailure = SDKFailure;
		}
	}

	public class EarnedExtraLife : GameEventType {
	}

	public class GameStartedEvent : GameEventType {
	}

	public class PlayerDiedEvent : GameEventType {
		/// <summary>
		/// Program passes shouldDisplayVideoOption's answer here.
		/// </summary>
		public bool possibleRevival;
		public bool choseSkull;

		public PlayerDiedEvent (bool possibleRevival, bool choseSkull) {
			this.possibleRevival = possibleRevival;
			this.choseSkull = choseSkull;
		}
	}

	public class QuitGame : GameEventType {
	}

	public class ReviewDialogTriggeredAttempt : GameEventType {
		public bool wasFirstTime;

		public ReviewDialogTriggeredAttempt (bool wasFirstTime) {
			this.wasFirstTime = wasFirstTime;
		}
	}

	public class OptedIn : GameEventType {
	}

	public class OptedOut : GameEventType {
	}

	public class NewLevelReached : GameEventType {
	}

	public class CompletedLoopEvent : GameEventType {
	}
}
