/*
 * Reads the "card" text asset from Resources and parses each data node's id. It fills a dictionary
 * that maps each id to a CardItem. If the asset is missing, the dictionary stays empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardItem
{
	public int id;
	public string image;

	public CardItem(int id, string image)
	{
		this.id = id;
		this.image = image;
	}
}

public class CollectionConfig
{
	public Dictionary<int, CardItem> cardItems;

	public CollectionConfig()
	{
		cardItems = new Dictionary<int, CardItem>();

		//- Parse CARD CONFIG
		TextAsset config = Resources.Load("card", typeof(TextAsset)) as TextAsset;
		if (config == null)
		{
			return;
		}

		XMLParser parser = new XMLParser();
		XMLNode xml = parser.Parse(config.text);

		XMLNodeList itemList = xml.GetNodeList("root>0>data");
		foreach (XMLNode node in itemList) {
			int id = int.Parse(node.GetValue("@id"));
			// Dictionary.Add throws on a duplicate id. An id of 7 gets the image name "c7".
			cardItems.Add(id, new CardItem(id, "c" + id));
		}
	}
}
