using UnityEngine;

/// <summary>
/// Whether the remove-ads item is owned, kept in the stored prefs.
/// </summary>
public static class Purchaser {

	const string REMOVE_ADS_OWNED = "remove_ads_owned";

	public static bool hasBoughtGame () {
		return PlayerPrefs.GetInt (REMOVE_ADS_OWNED, 0) > 0;
	}

	public static void GrantItem (bool fromStore) {
		Debug.Log ("[Purchaser] remove-ads item granted" + (fromStore ? " by the store" : ""));
		PlayerPrefs.SetInt (REMOVE_ADS_OWNED, 1);
	}
}
