/*
 * Holds a table of stats and turns a stat number and an upgrade level into a value. The Instance
 * getter finds the scene's component on first use. Bots and the player both read their stats
 * through CheckParam.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ability : MonoBehaviour 
{
	private static Ability instance;

	public static Ability Instance
	{
		get
		{
			if (instance == null) instance = GameObject.FindObjectOfType<Ability>();
			return Ability.instance;
		}
	}

	[System.Serializable]
	public class Posib
	{
		public int numberPeremInShop;
		public string name;
		public int baseValue;
		public int[] valuePerLevelPersent;
		public int persentAdd;
		public bool levelByTable;
	}
	public Posib[] abilitys;

	public float CheckParam(int paramNumber, int level)
	{
		// Negative levels are clamped to 0.
		level = level >= 0 ? level : 0;

		Posib posib = null; 
		foreach(Posib p in abilitys)
		{
			if(paramNumber == p.numberPeremInShop)
			{
				posib = p;
				if(posib.levelByTable)
				{
					// Table mode takes the entry at index level as a percent of baseValue, with
					// integer division: entry 150 and base 8 give 12. A level past the array end
					// throws.
					return (posib.valuePerLevelPersent[level])*posib.baseValue/100;
				}
				else
				{
					// Linear mode adds persentAdd percent per level: 10 at level 3 with base 8
					// gives 1.3 × 8 = 10.4.
					return ((posib.persentAdd*level/100f)+1)*posib.baseValue;
				}
			}
		}
		// A stat number missing from abilitys yields 0.
		return 0;

	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
