/*
 * The server's food table and food diary (the app's food/search, food/full/{id}, food/log and the
 * barcode lookup; see FoodEndpoints): foods with their servings and barcodes, seeded once from
 * foods.json beside the server, and the foods users log. Queries take their values as parameters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using SQLite;

namespace FenrevioServer
{
	[Table ("foods")]
	public class FoodRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Collation ("NOCASE")] public string Name { get; set; }
		[Collation ("NOCASE")] public string Brand { get; set; }
		/// <summary>"Generic" or "Brand".</summary>
		public string Type { get; set; }
		/// <summary>A packaged food's barcode as GTIN-13, else null.</summary>
		[Indexed] public string Barcode { get; set; }
		/// <summary>The food's servings as a JSON array, each with its serving_id, measurement and nutrients as text.</summary>
		public string Servings { get; set; }
	}

	[Table ("food_log")]
	public class FoodLogRow
	{
		[PrimaryKey] public string Id { get; set; }
		[Indexed] public string UserId { get; set; }
		public string FoodId { get; set; }
		public string ServingId { get; set; }
		public double Servings { get; set; }
		public string Meal { get; set; }
		public string Timestamp { get; set; }
		public string Date { get; set; }
		public string Created { get; set; }
	}

	public partial class Store
	{
		/// <summary>Makes the food tables and, while the food table is empty, fills it from a foods file (a JSON array of foods).</summary>
		public void LoadFoods (string foodsFile)
		{
			lock (gate) {
				db.CreateTable<FoodRow> ();
				db.CreateTable<FoodLogRow> ();
				if (db.ExecuteScalar<int> ("SELECT COUNT(*) FROM foods") > 0 || !File.Exists (foodsFile))
					return;
				foreach (var food in JsonNode.Parse (File.ReadAllText (foodsFile)).AsArray ())
					db.Insert (new FoodRow {
						Id = (string)food ["food_id"], Name = (string)food ["food_name"], Brand = (string)food ["brand_name"],
						Type = (string)food ["food_type"] ?? "Generic", Barcode = (string)food ["barcode"], Servings = food ["servings"].ToJsonString (),
					});
			}
		}

		/// <summary>The foods whose brand and name hold every word of the term, by name.</summary>
		public List<FoodRow> SearchFoods (string term)
		{
			var words = (term ?? "").Split (' ', StringSplitOptions.RemoveEmptyEntries);
			var sql = "SELECT * FROM foods WHERE 1";
			foreach (var word in words)
				sql += " AND (COALESCE(Brand, '') || ' ' || Name) LIKE ? ESCAPE '\\'";
			var args = words.Select (w => (object)("%" + w.Replace ("\\", "\\\\").Replace ("%", "\\%").Replace ("_", "\\_") + "%")).ToArray ();
			lock (gate)
				return db.Query<FoodRow> (sql + " ORDER BY Name", args);
		}

		public FoodRow FindFood (string id)
		{
			lock (gate)
				return db.Find<FoodRow> (id);
		}

		public FoodRow FoodByBarcode (string gtin13)
		{
			lock (gate)
				return db.FindWithQuery<FoodRow> ("SELECT * FROM foods WHERE Barcode = ?", gtin13);
		}

		public FoodLogRow LogFood (string userId, string foodId, string servingId, double servings, string meal, string timestamp, string date)
		{
			var row = new FoodLogRow {
				Id = NewId (), UserId = userId, FoodId = foodId, ServingId = servingId, Servings = servings,
				Meal = meal, Timestamp = timestamp, Date = date, Created = Now (),
			};
			lock (gate)
				db.Insert (row);
			return row;
		}
	}
}
