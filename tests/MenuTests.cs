using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LaunchCountsTheSessionAndLoadsProgress()
	{
		Step(1);
		Assert.Equal(2, PlayerPrefs.GetInt("NSesion"));
		Assert.False(Named("RatingButton").activeSelf);
		Assert.Equal((1, 1, 2), (Data.PlayerLevel, Data.TankLevel, Data.StartLive));
		Assert.Contains("screen MainMenu", Data.GA.Hits);
		Assert.Equal(0, Engine.Exceptions);
	}
}
