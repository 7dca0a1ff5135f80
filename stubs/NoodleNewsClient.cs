// Stand-in for the house-promotion client, which can't be had here. A creative is pending once a session starts, and
// showing it tells the listeners that it will show (muting the audio) and that it was dismissed. No support response
// arrives unless a test's own call queues one.
using System.Collections.Generic;

public delegate void WillShowCreative(bool shouldMuteAudio);
public delegate void DidDismissCreative(bool positiveActionTaken);

public static class NoodleNewsClient
{
	public static event WillShowCreative OnWillShowCreative;
	public static event DidDismissCreative OnDidDismissCreative;
	static bool pendingCreative;

	// Support responses by id.
	public static readonly SortedDictionary<int, string> supportResponses = new SortedDictionary<int, string>();

	public static void StartSession(string store)
	{
		pendingCreative = true;
	}

	public static bool HasPendingCreative()
	{
		return pendingCreative;
	}

	public static void ShowCreative()
	{
		if (!pendingCreative)
			return;
		pendingCreative = false;
		OnWillShowCreative?.Invoke(true);
		OnDidDismissCreative?.Invoke(false);
	}

	// The first unacknowledged id, or -1 when there is none.
	public static int GetSupportResponseId()
	{
		foreach (int id in supportResponses.Keys)
			return id;
		return -1;
	}

	public static string GetSupportResponseContent(int id)
	{
		return supportResponses[id];
	}

	public static void AcknowledgeSupportResponse(int id)
	{
		supportResponses.Remove(id);
	}
}
