/*
 * Checks the shop with its popup open and 1000 coins: stepping through animals and buying them,
 * buying upgrades, and buying and choosing colours. Results are read back from PlayerPrefs, the
 * prices shown and which objects are active.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
	public ShopTests()
	{
		// The Play base has cleared the prefs, so 1000 coins is the whole balance each test starts
		// with.
		Run("frames 2", "click Shop SetActive true");
		PlayerPrefs.SetInt("money", 1000);
		Run("frames 1");
	}

	static string Material(string animal)
	{
		return Obj(animal).GetComponent<SkinnedMeshRenderer>().material.name;
	}

	[Fact]
	public void NextAndPreviousAnimal()
	{
		Run("click ShopManager BTN_ChangeHelicopter 1");
		Assert.Equal(1, PlayerPrefs.GetInt("selectedanimal"));
		Assert.True(Obj("Animal1").activeSelf);
		Assert.False(Obj("Animal0").activeSelf);
		Assert.True(Obj("PreviousButton").activeSelf);
		// Five more steps make six from animal 0, where Next is expected to hide; six steps back
		// return to animal 0, where Previous hides.
		for (int i = 0; i < 5; i++) Run("click ShopManager BTN_ChangeHelicopter 1");
		Assert.False(Obj("NextButton").activeSelf);
		for (int i = 0; i < 6; i++) Run("click ShopManager BTN_ChangeHelicopter -1");
		Assert.True(Obj("Animal0").activeSelf);
		Assert.False(Obj("PreviousButton").activeSelf);
	}

	[Fact]
	public void BuyingAnAnimalTakesItsPriceOrShowsNoMoney()
	{
		// Animal 1 costs 900, leaving 100 of the 1000. Animal 2 costs 1800, so trying to buy it is
		// expected to show NoMoney and change neither the money nor ownership.
		Run("click ShopManager BTN_ChangeHelicopter 1");
		Assert.Equal("900", Text("AnimalCost"));
		Run("click ShopManager BTN_BuyHelicopter");
		Assert.Equal(1, PlayerPrefs.GetInt("helicopterbought_1"));
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal("Owned", Text("AnimalCost"));
		Assert.False(Obj("NoMoney").activeSelf);

		Run("click ShopManager BTN_ChangeHelicopter 1", "click ShopManager BTN_BuyHelicopter");
		Assert.True(Obj("NoMoney").activeSelf);
		Assert.False(PlayerPrefs.HasKey("helicopterbought_2"));
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal("1800", Text("AnimalCost"));
	}

	[Fact]
	public void UpgradePriceFollowsTheLevelUpToMax()
	{
		// The first upgrade costs 110 (1000 to 890) and the next is priced 200 (890 to 690). Level
		// 2 is the top, so MAX shows and the buy button and price hide. Comparing the fill with
		// 0.125 exactly works because 0.125 is an exact binary fraction.
		Run("click ShopManager BTN_BuyUpgrade 0");
		Assert.Equal(1, PlayerPrefs.GetInt("upgrade_0_0"));
		Assert.Equal(890, PlayerPrefs.GetInt("money"));
		Assert.Equal("200", Text("UpgradeCost0"));
		Assert.Equal(0.125f, Obj("Bar0").GetComponent<Image>().fillAmount);
		Run("click ShopManager BTN_BuyUpgrade 0");
		Assert.Equal(2, PlayerPrefs.GetInt("upgrade_0_0"));
		Assert.Equal(690, PlayerPrefs.GetInt("money"));
		Assert.Equal("MAX", Text("MaxText0"));
		Assert.False(Obj("Upgrade0").activeSelf);
		Assert.False(Obj("UpgradeCost0").activeSelf);
	}

	[Fact]
	public void ColoursAreBoughtInOrderAndChosenFreeOnceOwned()
	{
		// Colour 2 can't be bought before colour 1, so nothing changes. Colour 1 costs 100 and its
		// choice is saved under "matselect 0", and once it is owned, switching away and back is
		// free. On animal 1, asking for colour 3 leaves both colour 0 and the money as they were.
		Run("click ShopManager SetMaterial 2");
		Assert.Equal(1000, PlayerPrefs.GetInt("money"));
		Assert.Equal("Animal0Colour0", Material("Animal0"));
		Run("click ShopManager SetMaterial 1");
		Assert.Equal(900, PlayerPrefs.GetInt("money"));
		Assert.Equal("Animal0Colour1", Material("Animal0"));
		Assert.Equal(1, PlayerPrefs.GetInt("matselect 0"));
		Assert.False(Obj("ColourLock0").activeSelf);
		Run("click ShopManager SetMaterial 0", "click ShopManager SetMaterial 1");
		Assert.Equal(900, PlayerPrefs.GetInt("money"));
		Assert.Equal("Animal0Colour1", Material("Animal0"));

		Run("click ShopManager BTN_ChangeHelicopter 1", "click ShopManager SetMaterial 3");
		Assert.Equal("Animal1Colour0", Material("Animal1"));
		Assert.Equal(900, PlayerPrefs.GetInt("money"));
	}
}
