/*
 * Checks the "FailedLevel" and "MainMenu" scenes: replay and exits, the rating dialog and prompt,
 * promotion slots filled from plist and image fetches, the Vungle reward, and the energy,
 * free-spin and daily-bonus timers. PlayerPrefs survive Host.Start within a test, so tests start a
 * scene several times and check what earlier rounds stored, using Serve to change or remove a
 * fetched file in between.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Scenes "FailedLevel" and "MainMenu".
public class MenuTests : Play
{
	/// <summary>
	/// Store link prefix; tests append the suffix they expect, such as promo4.
	/// </summary>
	const string Store = "https://play.google.com/store/apps/details?id=com.example.";

	[Fact]
	public void LevelFailedReplaysOrLeaves()
	{
		PlayerPrefs.SetInt("EnergyRemainning", 0);
		Host.Start("FailedLevel");
		Do("LevelFail Active");
		Assert.NotNull(Find("replay"));
		// At 0 energy the first Replay only raises energy to 1; the second spends it and loads
		// Simple.
		Do("LevelFail Replay");
		Assert.Equal(1, PlayerPrefs.GetInt("EnergyRemainning"));
		Assert.DoesNotContain("LoadLevel", log.ToString());
		Do("LevelFail Replay");
		Assert.Equal(0, PlayerPrefs.GetInt("EnergyRemainning"));
		Assert.Contains("LoadLevel Simple", log.ToString());
		Host.Start("FailedLevel");
		Do("LevelFail MainMenu");
		Assert.Contains("LoadLevel MainMenu", log.ToString());
	}

	[Fact]
	public void RateUsShowsUntilRated()
	{
		Host.Start("FailedLevel");
		// On a first visit the rating dialog replaces replay; after rateNow it stays until 0.5 s
		// pass, and later starts in the same test skip it.
		Assert.NotNull(Find("rateusDailog"));
		Assert.Null(Find("replay"));
		Do("RateUs rateNow");
		Assert.Contains("OpenURL market://details?id=com.example.game", log.ToString());
		Assert.NotNull(Find("rateusDailog"));
		Do("wait 0.5");
		Assert.Null(Find("rateusDailog"));
		Assert.NotNull(Find("replay"));
		Host.Start("FailedLevel");
		Assert.Null(Find("rateusDailog"));
		Assert.NotNull(Find("replay"));
	}

	[Fact]
	public void EndScreenPromotionAlternatesAndFallsBackToSlotSeven()
	{
		// number is static and outlives each test, so it is reset to fix the order: no sprite in
		// MoreGames1 on the first start, promo4 and promo7 on the second, promo1 on the third.
		MoreGamesForEnd.number = 0;
		Host.Start("FailedLevel");
		Do("wait 0.1");
		Assert.Null(Find<Image>("MoreGames1").overrideSprite);
		Assert.Equal(Store + "game", PlayerPrefs.GetString("Game5Url"));
		Host.Start("FailedLevel");
		Do("wait 0.1", "MoreGames1 ImageClicked", "MoreGames2 ImageClicked");
		Assert.Contains("OpenURL " + Store + "promo4", log.ToString());
		Assert.Contains("OpenURL " + Store + "promo7", log.ToString());
		Assert.Equal(120, Find<Image>("MoreGames2").overrideSprite.texture.width);
		Host.Start("FailedLevel");
		Do("MoreGames1 ImageClicked");
		Assert.Contains("OpenURL " + Store + "promo1", log.ToString());
		PlayerPrefs.SetString("CanshowCustomPopup", "NO");
		Host.Start("FailedLevel");
		Assert.Null(Find("MoreGames1"));
		PlayerPrefs.SetString("CanshowCustomPopup", "YES");
		PlayerPrefs.SetInt("RemoveAds", 1);
		Host.Start("MainMenu");
		Assert.Null(Find("MoreGamesIcon"));
	}

	[Fact]
	public void RatingFlagIsFetchedAndKeptOnFailure()
	{
		Host.Start("MainMenu");
		Do("wait 0.1");
		Assert.Equal("YES", PlayerPrefs.GetString("CanRate"));
		PlayerPrefs.SetString("CanRate", "NO");
		// Removing rating.plist makes the fetch answer 404, and the stored NO is expected to stay.
		Serve("/rating.plist", null);
		Host.Start("MainMenu");
		Do("wait 0.1");
		Assert.Equal("NO", PlayerPrefs.GetString("CanRate"));
	}

	[Fact]
	public void RatingPromptRewardsOnce()
	{
		PlayerPrefs.SetString("CanRate", "NO");
		Host.Start("MainMenu");
		Assert.Null(Find("RatePrompt"));
		PlayerPrefs.SetString("CanRate", "YES");
		PlayerPrefs.SetInt("coins", 5);
		Host.Start("MainMenu");
		Do("RatePrompt Clicked");
		Assert.Contains("OpenURL market://details?id=com.example.othergame", log.ToString());
		// Rating adds 1000 coins once: 5 becomes 1005, and the prompt does not return on the next
		// start.
		Assert.Equal(1005, PlayerPrefs.GetInt("coins"));
		Assert.Null(Find("RatePrompt"));
		Host.Start("MainMenu");
		Assert.Null(Find("RatePrompt"));
	}

	[Fact]
	public void PromotionSlotsShowCachedBannersAndOpenFetchedLinks()
	{
		PlayerPrefs.SetString("Image2Url", "https://promo.example/banner2.png");
		Host.Start("MainMenu");
		Do("wait 0.1", "Slot1 ImageClicked");
		// The cached Image2Url gives Slot1 a 300-wide banner while Slot0 keeps no sprite; the
		// opened link comes from the fetch.
		Assert.Equal(300, Find<Image>("Slot1").overrideSprite.texture.width);
		Assert.Null(Find<Image>("Slot0").overrideSprite);
		Assert.Contains("OpenURL " + Store + "promo2", log.ToString());
	}

	[Fact]
	public void PlistValuesAreReadThroughTheFetch()
	{
		Serve("/App1.plist", "<dict><key>Game1Url</key><integer>42</integer><key>Game2Url</key><string>b</string>"
			+ "<key>Game3Url</key><string>c</string><key>Image1Url</key><string>d</string><key>Image2Url</key>"
			+ "<string>e</string><key>Image3Url</key><string>last</string></dict></plist>");
		Host.Start("MainMenu");
		Find("MoreGamesIcon").SetActive(false);
		Do("wait 0.1");
		// Game1Url holds an integer element in the plist, yet is stored as the string "42".
		Assert.Equal("42", PlayerPrefs.GetString("Game1Url"));
		Assert.Equal("last", PlayerPrefs.GetString("Image3Url"));
		// A missing plist keeps every stored value; a plist listing only some keys updates those
		// and leaves the rest, such as Image3Url.
		Serve("/App1.plist", null);
		Host.Start("MainMenu");
		Find("MoreGamesIcon").SetActive(false);
		Do("wait 0.1");
		Assert.Equal("42", PlayerPrefs.GetString("Game1Url"));
		Serve("/App1.plist", Plist("Game1Url", "x", "Game3Url", "z"));
		Host.Start("MainMenu");
		Find("MoreGamesIcon").SetActive(false);
		Do("wait 0.1");
		Assert.Equal("x", PlayerPrefs.GetString("Game1Url"));
		Assert.Equal("last", PlayerPrefs.GetString("Image3Url"));
	}

	[Fact]
	public void MenuIconCyclesSlotsMovesAndCloses()
	{
		Host.Start("MainMenu");
		Do("wait 0.1");
		Assert.Null(Find<Image>("MoreGamesIcon").overrideSprite);
		Assert.Equal("YES", PlayerPrefs.GetString("CanshowCustomPopup"));
		Host.Start("MainMenu");
		string[] links = { "promo1", "promo2", "promo3", "promo4", "promo7", "promo6" };
		Do("wait 0.1", "MoreGamesIcon ImageClicked", "wait 15", "MoreGamesIcon ImageClicked");
		// Splitting the console text on the link prefix puts each opened link at the start of a
		// piece; the last two pieces come from the two clicks.
		string[] opened = log.ToString().Split("OpenURL " + Store);
		// Matching the link plus a newline requires the whole name; the second click must open the
		// next entry, wrapping: after promo6 at index 5 comes (5 + 1) % 6 = 0, promo1.
		int shown = Array.FindIndex(links, l => opened[opened.Length - 2].StartsWith(l + "\n"));
		Assert.StartsWith(links[(shown + 1) % 6] + "\n", opened[opened.Length - 1]);
		// After a touch at (100, 200), Drag moves the icon to y 200; Cross then removes it.
		Do("touch 100 200", "MoreGamesIcon Drag");
		Assert.Equal(200, Find("MoreGamesIcon").transform.position.y);
		Do("MoreGamesIcon Cross");
		Assert.Null(Find("MoreGamesIcon"));
	}

	[Fact]
	public void VungleRewardsACompletedRewardedAd()
	{
		Host.Start("MainMenu");
		Assert.Contains("adPlayableEvent: True", log.ToString());
		Application.LoadLevel("Simple");
		Do("wait 0.02");
		Assert.NotNull(Find("Vungle"));
		// The stubbed playAd reports a completed view at once; with rewardedAd set that yields 200
		// coins and clears the flag, so a second view adds nothing.
		InitializeVungle.rewardedAd = true;
		Vungle.playAd();
		Assert.Equal(200, PlayerPrefs.GetInt("coins"));
		Assert.False(InitializeVungle.rewardedAd);
		Vungle.playAd();
		Assert.Equal(200, PlayerPrefs.GetInt("coins"));
	}

	[Fact]
	public void EnergyStartsAtEightAndIsDrawn()
	{
		Host.Start("MainMenu");
		Assert.Equal(8, PlayerPrefs.GetInt("EnergyRemainning"));
		Assert.Equal("8", Labels().Split('|')[0]);
		Assert.Equal("sprForEnergy", Find<Image>("Energy").overrideSprite.name);
		Assert.Null(Find("child"));
	}

	[Fact]
	public void EnergyCountsDownRefillsAndIsUnlimitedWithoutAds()
	{
		PlayerPrefs.SetInt("EnergyRemainning", 0);
		PlayerPrefs.SetString("LastCollectionTime", Ago(new TimeSpan(0, 1, 20, 5, 300)));
		Host.Start("MainMenu");
		// The label is what remains of three hours: 3:00:00 − 1:20:05.3 = 1:39:54.7, shown with
		// seconds cut to 54.
		Assert.Equal("01 : 39 : 54", Labels().Split('|')[0]);
		Assert.Equal("watchSpr", Find<Image>("Energy").overrideSprite.name);
		Assert.NotNull(Find("child"));
		PlayerPrefs.SetString("LastCollectionTime", Ago(TimeSpan.FromHours(3.1)));
		Host.Start("MainMenu");
		Assert.Equal(3, PlayerPrefs.GetInt("EnergyRemainning"));
		PlayerPrefs.SetInt("RemoveAds", 1);
		Host.Start("MainMenu");
		Assert.Equal("Unlimited", Labels().Split('|')[0]);
		Assert.Equal(53, PlayerPrefs.GetInt("EnergyRemainning"));
	}

	[Fact]
	public void FreeSpinIsReadyFirstAndCountsDownFromTheStoredReset()
	{
		Host.Start("MainMenu");
		Assert.Equal("red", Find<SpriteRenderer>("FreeSpin").sprite.name);
		Assert.NotNull(Find("spin"));
		Assert.Null(Find("timerChild"));
		PlayerPrefs.SetString("LastCollectionVIP", Ago(new TimeSpan(0, 1, 20, 15, 300)));
		Host.Start("MainMenu");
		// The same reading with four hours: 4:00:00 − 1:20:15.3 = 2:39:44.7, shown as 02 : 39 :
		// 44.
		Assert.EndsWith("next free spin in\n 02 : 39 : 44", Labels());
		Assert.Equal("grey", Find<SpriteRenderer>("FreeSpin").sprite.name);
		Assert.Null(Find("spin"));
		PlayerPrefs.SetInt("VideoWatched", 1);
		// Setting both flags restarts the countdown within one short wait: VideoWatched drops to 0
		// and the label reads 03 : 59 : 59.
		PlayerPrefs.SetInt("ResetTime", 1);
		Do("wait 0.02");
		Assert.Equal(0, PlayerPrefs.GetInt("VideoWatched"));
		Assert.EndsWith("next free spin in\n 03 : 59 : 59", Labels());
	}

	[Fact]
	public void DailyBonusFirstRunShowsDayOne()
	{
		Host.Start("MainMenu");
		Assert.Null(Find("dailyBonus"));
		// The bonus dialog is absent at start and appears by 0.2 s with day 1 and its 100 prize,
		// storing a streak of 1.
		Do("wait 0.2");
		Assert.Contains("Day 1 prize : 100", log.ToString());
		Assert.NotNull(Find("dailyBonus"));
		Assert.Equal(1, PlayerPrefs.GetInt("DaysInARow"));
	}

	[Fact]
	public void DailyBonusStreakAdvancesBreaksAndWraps()
	{
		PlayerPrefs.SetInt("FirstTime", 1);
		PlayerPrefs.SetInt("DaysInARow", 1);
		// 30 hours since the last collection advance the streak to day 2 (200); 50 hours break it
		// back to 1.
		PlayerPrefs.SetString("LastCollectionDaily", Ago(TimeSpan.FromHours(30)));
		Host.Start("MainMenu");
		Do("wait 0.2");
		Assert.Contains("Day 2 prize : 200", log.ToString());
		PlayerPrefs.SetString("LastCollectionDaily", Ago(TimeSpan.FromHours(50)));
		Host.Start("MainMenu");
		Do("wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("DaysInARow"));
		// A seven-day streak collected 30 hours ago shows no dialog and resets to 0, so the next
		// start offers day 1 again.
		PlayerPrefs.SetInt("DaysInARow", 7);
		PlayerPrefs.SetString("LastCollectionDaily", Ago(TimeSpan.FromHours(30)));
		Host.Start("MainMenu");
		Do("wait 0.2");
		Assert.Null(Find("dailyBonus"));
		Assert.Equal(0, PlayerPrefs.GetInt("DaysInARow"));
		log.GetStringBuilder().Clear();
		Host.Start("MainMenu");
		Do("wait 0.2");
		Assert.Contains("Day 1 prize : 100", log.ToString());
		PlayerPrefs.SetInt("EnergySold", 1);
		PlayerPrefs.SetInt("FirstTime", 0);
		Host.Start("MainMenu");
		Do("wait 0.2");
		Assert.Null(Find("dailyBonus"));
		Assert.True(PlayerPrefs.GetInt("EnergyRemainning") > 1000);
	}
}
