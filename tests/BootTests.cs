using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void TitleShowsAfterBoot()
	{
		Game.Start();
		Assert.Equal("init", Engine.ActiveSceneName);
		Assert.Contains("[Start]", Game.Screen());
		Assert.Equal(7, GameData.GetInstance().SignData.Count);
		Game.NoErrors();
	}
}
