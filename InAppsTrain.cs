using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's coin packs. A completed purchase awards the coins of its pack; a cancelled or
/// failed one gives nothing.
/// </summary>
#if UNITY_EDITOR
public class InAppsTrain : InAppCoreEditor
#else
public class InAppsTrain : InAppCore
#endif
{
	public class Product
	{
		public string name_literal;
		public string name_id;
		public string icon;          // under Resources/Textures/
		public string price;
		public int coins;

		public Product(string name_literal, string name_id, string icon, string price, int coins)
		{
			this.name_literal = name_literal;
			this.name_id = name_id;
			this.icon = icon;
			this.price = price;
			this.coins = coins;
		}
	}

	public static List<Product> ProductsList = new List<Product>()
	{
		new Product("COINS_PACK_1", "coins_pack_1", "coins_pack_1", "$0.99", 500),
		new Product("COINS_PACK_2", "coins_pack_2", "coins_pack_2", "$2.99", 2000),
		new Product("COINS_PACK_3", "coins_pack_3", "coins_pack_3", "$4.99", 5000)
	};

	protected override void purchaseCompleteCallbackNative(string productId)
	{
		foreach(Product product in ProductsList)
		{
			if(product.name_id == productId)
			{
				LevelSelection.coins_manager.AwardPoints(product.coins);
				return;
			}
		}
	}

	protected override void purchaseCancelledCallbackNative(string productId)
	{
	}

	protected override void purchaseErrorCallbackNative(string productId)
	{
	}

	protected override void purchaseRestoreCallbackNative(string productId)
	{
	}
}
