using System.Collections.Generic;
using UnityEngine;

public class EnemyItem
{
	public int point;
	public int coin;
	public float speed;
	public int health;
	public int attack;
	public float attackSpeed;
	// the first Stage time range in which this kind may spawn
	public int range;
}

/// <summary>
/// Per-kind enemy values from the bundled "enemy" table. enemyItems is indexed by
/// (int)Utility.EnemyType; kinds missing from the table keep an all-zero item.
/// </summary>
public class EnemyConfig
{
	public EnemyItem[] enemyItems;
	
	// the kinds that may spawn, in table order
	private List<int> spawnable;

	public EnemyConfig()
	{
		int size = 0;
		foreach (int value in System.Enum.GetValues(typeof(Utility.EnemyType))) {
			if (value + 1 > size) {
				size = value + 1;
			}
		}
		enemyItems = new EnemyItem[size];
		for (int i = 0; i < size; i++) {
			enemyItems[i] = new EnemyItem();
		}
		spawnable = new List<int>();

		TextAsset config = Resources.Load("enemy", typeof(TextAsset)) as TextAsset;
		XMLParser parser = new XMLParser();
		XMLNode xml = parser.Parse(config.text);

		XMLNodeList itemList = xml.GetNodeList("root>0>enemy");
		foreach (XMLNode node in itemList) {
			int index = (int)System.Enum.Parse(typeof(Utility.EnemyType), node.GetValue("@type"));
			EnemyItem item = enemyItems[index];
			item.point = int.Parse(node.GetValue("@point"));
			item.coin = int.Parse(node.GetValue("@coin"));
			item.speed = float.Parse(node.GetValue("@speed"), System.Globalization.CultureInfo.InvariantCulture);
			item.health = int.Parse(node.GetValue("@health"));
			item.attack = int.Parse(node.GetValue("@attack"));
			item.attackSpeed = float.Parse(node.GetValue("@attackSpeed"), System.Globalization.CultureInfo.InvariantCulture);
			item.range = int.Parse(node.GetValue("@range"));
			spawnable.Add(index);
		}
	}

	/// <summary>
	/// A random kind among those whose first range is at most timeRange, each equally likely.
	/// </summary>
	public int getEnemyIndex(int timeRange)
	{
		List<int> allowed = new List<int>();
		foreach (int index in spawnable) {
			if (enemyItems[index].range <= timeRange) {
				allowed.Add(index);
			}
		}
		return allowed[Random.Range(0, allowed.Count)];
	}
}
