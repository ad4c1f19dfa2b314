// Stands in for the maker's cross-promotion plug-in: its panel exists but is never shown here.
using UnityEngine;

public class RenmeTraCrosspromo
{
	private static RenmeTraCrosspromo instance;
	private GameObject panel;

	public static RenmeTraCrosspromo Instance
	{
		get
		{
			if (instance == null)
				instance = new RenmeTraCrosspromo();
			return instance;
		}
	}

	// Made again after a scene load has destroyed it.
	public GameObject promoPanel
	{
		get
		{
			if (panel == null)
			{
				panel = new GameObject("promoPanel");
				panel.SetActive(false);
			}
			return panel;
		}
	}
}
