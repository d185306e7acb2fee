using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void SavedValuesReadBackAfterARestart()
	{
		KTPlayerPrefs.SetInt("Coins", 1250);
		KTPlayerPrefs.SetLong("Time", 5000000000L);
		KTPlayerPrefs.SetString("Name", "Grey\tFang");

		PlayerPrefs.Reload();

		Assert.Equal(1250, KTPlayerPrefs.GetInt("Coins"));
		Assert.Equal(5000000000L, KTPlayerPrefs.GetLong("Time"));
		Assert.Equal("Grey\tFang", KTPlayerPrefs.GetString("Name"));
		Assert.Equal(0, KTPlayerPrefs.GetInt("NeverSet"));
	}
}
