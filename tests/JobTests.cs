using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	[Fact]
	public void DailyBonusFirstRunShowsDayOne()
	{
		PlayerPrefs.DeleteAll();
		Engine.Clear();
		DailyBonus bonus = new GameObject("DailyBonus").AddComponent<DailyBonus>();
		bonus.dailyPrizes = new[] { 100, 200 };
		bonus.dailyBonus = new GameObject("dailyBonus");
		bonus.dailyBonus.SetActive(false);
		for (int i = 0; i < 12; i++) Engine.Frame(1 / 60f);
		Assert.True(bonus.dailyBonus.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("DaysInARow"));
	}
}
