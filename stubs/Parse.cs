// Small replacement for the Parse client SDK, with a stand-in for the Parse server behind it: the
// rows of each class are kept in memory, loaded from and saved back to the JSON file that the
// environment variable PARSE_DATA names, when set ({"ClassName": [{"key": value, ...}, ...]}).
// The signed-in user is the one that PARSE_USER names; unset, nobody is signed in. As on the
// server, a query returns its first 100 rows unless Limit says otherwise, and a failure (here, a
// data file that can't be read) faults the task.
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
			try { ParseServer.Save(this); }
			catch (Exception e) { return Task.FromException(e); }
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }
	}

	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		string orderKey, whereKey;
		object whereValue;
		int limit = 100, skip;

		internal ParseQuery(string className) { this.className = className; }

		/// <summary>Queries don't change: each condition gives a new one.</summary>
		ParseQuery<T> With(Action<ParseQuery<T>> set) { ParseQuery<T> q = (ParseQuery<T>)MemberwiseClone(); set(q); return q; }

		public ParseQuery<T> OrderByDescending(string key) { return With(q => q.orderKey = key); }
		public ParseQuery<T> WhereEqualTo(string key, object value) { return With(q => { q.whereKey = key; q.whereValue = value; }); }
		public ParseQuery<T> Skip(int count) { return With(q => q.skip = count); }
		public ParseQuery<T> Limit(int count) { return With(q => q.limit = count); }

		public Task<IEnumerable<T>> FindAsync()
		{
			try
			{
				IEnumerable<ParseObject> rows = ParseServer.Rows(className);
				if (whereKey != null) rows = rows.Where(r => { lock (r.fields) return r.fields.TryGetValue(whereKey, out object v) && Equals(v, whereValue); });
				if (orderKey != null) rows = rows.OrderByDescending(r => r.fields.TryGetValue(orderKey, out object v) ? Convert.ToDouble(v) : double.MinValue);
				return Task.FromResult<IEnumerable<T>>(rows.Skip(skip).Take(limit).Cast<T>().ToList());
			}
			catch (Exception e) { return Task.FromException<IEnumerable<T>>(e); }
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
			Dictionary<string, List<ParseObject>> read = new Dictionary<string, List<ParseObject>>();
			if (File.Exists(file))
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
					foreach (JsonProperty cls in doc.RootElement.EnumerateObject())
						read[cls.Name] = cls.Value.EnumerateArray().Select(row =>
						{
							ParseObject obj = new ParseObject(cls.Name);
							foreach (JsonProperty f in row.EnumerateObject())
								obj.fields[f.Name] = f.Value.ValueKind == JsonValueKind.Number ? f.Value.GetDouble() : (object)f.Value.ToString();
							return obj;
						}).ToList();
			// Only a file that reads is taken, so a failed read fails every query and save alike.
			loadedFrom = file;
			return classes = read;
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
