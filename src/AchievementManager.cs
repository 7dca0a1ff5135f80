using UnityEngine;

public class AchievementManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Subscribes in Start, so events raised before this object's first frame are not received
		// here.
		EventManager.Instance.AddListener<GameEventType.NewAchievementEarned> (OnNewAchievementEarned);
	}

	void OnNewAchievementEarned(GameEventType.NewAchievementEarned e) {
	}


	// Update is called once per frame
	void Update () {
	
	}
}
