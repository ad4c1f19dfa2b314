/*
 * Checks the coin shop from the main menu and inside a level: opening it, asking the store for a
 * pack, the free video reward, purchase callbacks and the back key.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	int Coins => LevelSelection.coins_manager.GetPoints();

	[Fact]
	public void BuyOpensTheShopWhereAPackAsksTheStoreAndTheVideoGivesFifty()
	{
		ToMainMenu();
		Click("levelbg");
		Frames(1);
		Assert.True(Drawn("DrawTexture", "coins_pack_1") && Shows("$2.99"));
		// Index 1 of levelbg is the second pack; it only asks the store, so coins stay at the
		// daily reward's 25, while get_free adds 50.
		Click("levelbg", 1);
		Frames(1);
		Assert.True(Logged("java: GameActivity.requestPurchase(coins_pack_2)"));
		Assert.Equal(25, Coins);
		Click("get_free");
		Assert.Equal(75, Coins);
		Click("back");
		Frames(1);
		Assert.False(Drawn("DrawTexture", "coins_pack_1"));
		Assert.True(Drawn("Button", "playbg"));
	}

	[Fact]
	public void ACompletedPurchaseGivesThatPacksCoinsOnce()
	{
		ToMainMenu();
		com.unity3d.player.UnityPlayer.UnitySendMessage("InAppsTrain", "purchaseCompleteCallback", "coins_pack_1");
		Frames(1);
		Assert.Equal(25 + 500, Coins);

		// An unknown pack id adds no coins.
		com.unity3d.player.UnityPlayer.UnitySendMessage("InAppsTrain", "purchaseCompleteCallback", "coins_pack_9");
		Frames(1);
		Assert.Equal(25 + 500, Coins);
	}

	[Fact]
	public void InALevelTheBackKeyClosesTheShopBeforeLeaving()
	{
		ToMainMenu();
		MainMenu.currentLevel = 2;
		MainMenu.loadLevel();
		Frames(2);
		Click("levelbg");
		Frames(1);
		Assert.True(Drawn("DrawTexture", "coins_pack_1") && !Drawn("Button", "caracol"));
		Assert.Equal(0, WorldUpdater.state);
		// The first Escape closes the shop and brings back the level's caracol button; the second
		// leaves for the menu.
		Key(KeyCode.Escape);
		Frames(1);
		Assert.True(Drawn("Button", "caracol") && !Drawn("DrawTexture", "coins_pack_1"));
		Key(KeyCode.Escape);
		Assert.Equal("intro_level", Application.loadedLevelName);
	}
}
