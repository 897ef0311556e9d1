/*
 * Lazily creates one loader on first access to Instance, which reads the JSON file under the
 * application's Data folder into the nested Data classes. The getters then look things up in that
 * parsed data: locale text falls back to its key, boosts and packs are found by linear search, and
 * recipes are indexed by cookbook type.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using StrawberryShortcake.Shop;

/// <summary>
/// Reads the game's data file (Data/strawberry.json): locale strings, boosts, the boost prompt's
/// rules, the puppy's numbers, the in-app packs and the recipes of each cookbook type.
/// </summary>
public class StrawberryDataLoader
{
	public class Boost
	{
		public StrawberryBonus.Type type { get; set; }
		public string name { get; set; }
		public string desc { get; set; }
		public int[] upgradePrices { get; set; }
		public float[] values { get; set; }
	}

	public class BoostEnforcingData
	{
		public int maxCount { get; set; }
		public int sessionsInBetween { get; set; }
		public int sessionsForInactivity { get; set; }
	}

	public class PuppyData
	{
		public float minDeltaTime { get; set; }
	}

	public class RecipeIngredient
	{
		public FruitType type { get; set; }
		public int count { get; set; }
	}

	public class Recipe
	{
		public string id { get; set; }
		public RecipeIngredient[] ingredients { get; set; }
	}

	public class Data
	{
		public Dictionary<string, string> strings { get; set; }
		public Boost[] boosts { get; set; }
		public BoostEnforcingData boostEnforcingData { get; set; }
		public PuppyData puppyData { get; set; }
		public Pack[] packs { get; set; }
		public Dictionary<StrawberryRecipesManager.CookbookTypes, Recipe[]> recipes { get; set; }
	}

	private static StrawberryDataLoader instance;

	public static StrawberryDataLoader Instance
	{
		get
		{
			if (null == instance)
			{
				instance = new StrawberryDataLoader();
			}
			return instance;
		}
	}

	protected Data data;

	public BoostEnforcingData boostEnforcingData { get { return data.boostEnforcingData; } }
	public PuppyData puppyData { get { return data.puppyData; } }

	protected StrawberryDataLoader()
	{
		JsonSerializerOptions options = new JsonSerializerOptions();
		// Lets enum values be written by name in the file, as "Coin" for a boost type.
		options.Converters.Add(new JsonStringEnumConverter());
		string path = Path.Combine(System.AppContext.BaseDirectory, "Data", "strawberry.json");
		// A missing or malformed file throws here, so instance stays null and each later Instance
		// access tries to read the file again.
		data = JsonSerializer.Deserialize<Data>(File.ReadAllText(path), options);
	}

	/// <summary>
	/// The text for a key; a key with no text is shown as it is.
	/// </summary>
	public string GetLocaleString(string key)
	{
		string text;
		// A key without text comes back as the key itself, so an untranslated key shows on screen
		// rather than failing.
		return data.strings.TryGetValue(key, out text) ? text : key;
	}

	public Boost GetBoost(StrawberryBonus.Type type)
	{
		// Gives the first boost of that type, or null when the file lists none.
		return System.Array.Find(data.boosts, delegate(Boost b) { return b.type == type; });
	}

	public Pack GetPack(string productName)
	{
		// Matches the pack id against a store product name; null when no pack has it.
		return System.Array.Find(data.packs, delegate(Pack p) { return p.id == productName; });
	}

	public Recipe[] GetRecipes(StrawberryRecipesManager.CookbookTypes type)
	{
		// Indexing throws KeyNotFoundException for a cookbook type the file has no recipes for.
		return data.recipes[type];
	}
}
