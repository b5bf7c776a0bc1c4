// Stand-in for the Vungle ads SDK: no ad network here. init reports an ad as playable; playAd, the
// call a host makes to play one, reports its start and then a completed view.
using System;

public class AdFinishedEventArgs
{
	public bool IsCompletedView;
	public double TimeWatched, TotalDuration;
}

public static class Vungle
{
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		adPlayableEvent?.Invoke(true);
	}

	public static void playAd()
	{
		onAdStartedEvent?.Invoke();
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = 15, TotalDuration = 15 });
	}
}
