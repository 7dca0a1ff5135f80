// Stand-in for the ZPLAY ads SDK's types, which AdManager's ZPLAY handlers name. Nothing here starts that SDK.
using System;

namespace ZPLAYAds.Api
{
	public class RewardVideoAd
	{
	}

	public class AdFailedEventArgs : EventArgs
	{
	}
}
