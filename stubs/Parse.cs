// Small replacement for the Parse client SDK, with a stand-in for the Parse server behind it: the
// rows of each class are kept in memory, loaded from and saved back to the JSON file that the
// environment variable PARSE_DATA names, when set ({"ClassName": [{"key": value, ...}, ...]}).
// The signed-in user is the one that PARSE_USER names; unset, nobody is signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal readonly string className;
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className) { this.className = className; }

		public object this[string key]
		{
			set { lock (fields) fields[key] = value; }
		}

		/// <summary>Numbers convert, so a stored int reads as a double.</summary>
		public T Get<T>(string key)
		{
			lock (fields)
			{
				if (!fields.TryGetValue(key, out object value)) throw new KeyNotFoundException("Key " + key + " not found");
				return value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
			}
		}

		public Task SaveAsync()
		{
			ParseServer.Save(this);
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className, null, -1); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className, orderKey;
		readonly int limit;

		internal ParseQuery(string className, string orderKey, int limit) { this.className = className; this.orderKey = orderKey; this.limit = limit; }

		public ParseQuery<T> OrderByDescending(string key) { return new ParseQuery<T>(className, key, limit); }
		public ParseQuery<T> Limit(int count) { return new ParseQuery<T>(className, orderKey, count); }

		public Task<IEnumerable<T>> FindAsync()
		{
			IEnumerable<ParseObject> rows = ParseServer.Rows(className);
			if (orderKey != null) rows = rows.OrderByDescending(r => r.fields.TryGetValue(orderKey, out object v) ? Convert.ToDouble(v) : double.MinValue);
			if (limit >= 0) rows = rows.Take(limit);
			return Task.FromResult<IEnumerable<T>>(rows.Cast<T>().ToList());
		}
	}

	public class ParseUser
	{
		public string Username { get; private set; }

		public static ParseUser CurrentUser
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("PARSE_USER");
				return string.IsNullOrEmpty(name) ? null : new ParseUser { Username = name };
			}
		}
	}

	/// <summary>The server's stand-in: rows per class, loaded again when PARSE_DATA names another file.</summary>
	static class ParseServer
	{
		static readonly object gate = new object();
		static Dictionary<string, List<ParseObject>> classes = new Dictionary<string, List<ParseObject>>();
		static string loadedFrom;

		static string DataFile { get { return Environment.GetEnvironmentVariable("PARSE_DATA"); } }

		static Dictionary<string, List<ParseObject>> Load()
		{
			string file = DataFile;
			if (string.IsNullOrEmpty(file) || file == loadedFrom) return classes;
			loadedFrom = file;
			classes = new Dictionary<string, List<ParseObject>>();
			if (!File.Exists(file)) return classes;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
				foreach (JsonProperty cls in doc.RootElement.EnumerateObject())
					classes[cls.Name] = cls.Value.EnumerateArray().Select(row =>
					{
						ParseObject obj = new ParseObject(cls.Name);
						foreach (JsonProperty f in row.EnumerateObject())
							obj.fields[f.Name] = f.Value.ValueKind == JsonValueKind.Number ? f.Value.GetDouble() : (object)f.Value.ToString();
						return obj;
					}).ToList();
			return classes;
		}

		internal static List<ParseObject> Rows(string className)
		{
			lock (gate) return Load().TryGetValue(className, out List<ParseObject> rows) ? rows.ToList() : new List<ParseObject>();
		}

		internal static void Save(ParseObject obj)
		{
			lock (gate)
			{
				Dictionary<string, List<ParseObject>> all = Load();
				if (!all.TryGetValue(obj.className, out List<ParseObject> rows)) all[obj.className] = rows = new List<ParseObject>();
				if (!rows.Contains(obj)) rows.Add(obj);
				if (!string.IsNullOrEmpty(DataFile))
					File.WriteAllText(DataFile, JsonSerializer.Serialize(all.ToDictionary(c => c.Key, c => c.Value.Select(r => { lock (r.fields) return new Dictionary<string, object>(r.fields); }).ToList())));
			}
		}
	}
}
