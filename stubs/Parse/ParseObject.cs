// Stand-in for the Parse SDK's ParseObject: an object of named fields that is saved to, and read back
// from, files under the engine's data folder (Parse/<class name>/<object id>.json) instead of the Parse
// server. Every save, fetch and query runs in order on one background queue, so tasks complete off the
// main thread as the server's answers do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Parse
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ParseClassNameAttribute : Attribute
	{
		public string ClassName { get; private set; }
		public ParseClassNameAttribute(string className) { ClassName = className; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class ParseFieldNameAttribute : Attribute
	{
		public string FieldName { get; private set; }
		public ParseFieldNameAttribute(string fieldName) { FieldName = fieldName; }
	}

	public class ParseObject
	{
		static readonly Dictionary<string, Type> subclasses = new Dictionary<string, Type> { { "_User", typeof(ParseUser) } };
		static readonly object gate = new object();
		static Task queue = Task.CompletedTask;

		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		/// <summary>Saves still queued when the program ends are written before it goes.</summary>
		static ParseObject()
		{
			AppDomain.CurrentDomain.ProcessExit += delegate {
				Task last;
				lock (gate) last = queue;
				try { last.Wait(5000); } catch (AggregateException) { }
			};
		}

		public string ClassName { get; private set; }
		public string ObjectId { get; internal set; }

		public ParseObject() : this(null) { }

		internal ParseObject(string className)
		{
			ParseClassNameAttribute a = (ParseClassNameAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ParseClassNameAttribute));
			ClassName = className ?? (a != null ? a.ClassName : GetType().Name);
		}

		/// <summary>Makes stored objects (and pointers to them) of T's class name come back as T.</summary>
		public static void RegisterSubclass<T>() where T : ParseObject, new()
		{
			lock (gate) subclasses[new T().ClassName] = typeof(T);
		}

		static ParseObject Create(string className)
		{
			Type t;
			lock (gate) subclasses.TryGetValue(className, out t);
			return t != null ? (ParseObject)Activator.CreateInstance(t) : new ParseObject(className);
		}

		public static T CreateWithoutData<T>(string objectId) where T : ParseObject
		{
			T obj = (T)Activator.CreateInstance(typeof(T));
			obj.ObjectId = objectId;
			return obj;
		}

		public object this[string key]
		{
			get { lock (fields) return fields[key]; }
			set { lock (fields) fields[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			lock (fields) return fields.ContainsKey(key);
		}

		/// <summary>Throws KeyNotFoundException when the key is missing.</summary>
		public T Get<T>(string key)
		{
			lock (fields) return (T)Convert(key, fields[key], typeof(T));
		}

		/// <summary>A missing key reads as T's default.</summary>
		protected T GetProperty<T>(string propertyName)
		{
			lock (fields)
			{
				object value;
				return fields.TryGetValue(propertyName, out value) ? (T)Convert(propertyName, value, typeof(T)) : default(T);
			}
		}

		protected void SetProperty<T>(T value, string propertyName)
		{
			this[propertyName] = value;
		}

		/// <summary>
		/// Stored values come back as long, double, string and List&lt;object&gt;; they are turned into the
		/// type asked for, and a list made that way replaces the stored one, so adding to it adds to the
		/// object.
		/// </summary>
		object Convert(string key, object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is IList && type.IsGenericType)
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (object item in (IList)value) list.Add(Convert(key, item, element));
				if (type.IsInstanceOfType(list)) fields[key] = list;
				return list;
			}
			if (type == typeof(DateTime)) return DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Saves first every object it holds that has no ObjectId yet (in lists too), then itself. The
		/// fields are taken now; the files are written on the background queue, each merged into what is
		/// stored, as the server keeps the fields a save does not send.
		/// </summary>
		public Task SaveAsync()
		{
			List<KeyValuePair<ParseObject, JsonObject>> records = new List<KeyValuePair<ParseObject, JsonObject>>();
			lock (gate) Collect(this, records);
			return Enqueue<object>(root => {
				foreach (KeyValuePair<ParseObject, JsonObject> r in records) r.Key.Write(root, r.Value);
				return null;
			});
		}

		/// <summary>Saves at once, on the calling thread (the queue's own work uses it).</summary>
		internal void SaveNow(string root)
		{
			List<KeyValuePair<ParseObject, JsonObject>> records = new List<KeyValuePair<ParseObject, JsonObject>>();
			lock (gate) Collect(this, records);
			foreach (KeyValuePair<ParseObject, JsonObject> r in records) r.Key.Write(root, r.Value);
		}

		static void Collect(ParseObject obj, List<KeyValuePair<ParseObject, JsonObject>> records)
		{
			if (obj.ObjectId == null) obj.ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
			List<object> values;
			lock (obj.fields) values = new List<object>(obj.fields.Values);
			foreach (ParseObject child in Children(values))
				if (child.ObjectId == null) Collect(child, records);
			JsonObject json = new JsonObject();
			lock (obj.fields)
				foreach (KeyValuePair<string, object> f in obj.fields) json[f.Key] = Encode(f.Value);
			records.Add(new KeyValuePair<ParseObject, JsonObject>(obj, json));
		}

		static IEnumerable<ParseObject> Children(IEnumerable values)
		{
			foreach (object value in values)
			{
				if (value is ParseObject) yield return (ParseObject)value;
				else if (value is IEnumerable && !(value is string))
					foreach (ParseObject child in Children((IEnumerable)value)) yield return child;
			}
		}

		static JsonNode Encode(object value)
		{
			ParseObject obj = value as ParseObject;
			if (value == null) return null;
			if (obj != null) return new JsonObject { ["__type"] = "Pointer", ["className"] = obj.ClassName, ["objectId"] = obj.ObjectId };
			if (value is string) return JsonValue.Create((string)value);
			if (value is bool) return JsonValue.Create((bool)value);
			if (value is DateTime) return JsonValue.Create(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
			if (value is IEnumerable)
			{
				JsonArray array = new JsonArray();
				foreach (object item in (IEnumerable)value) array.Add(Encode(item));
				return array;
			}
			double d = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (double.IsNaN(d) || double.IsInfinity(d)) return JsonValue.Create(d.ToString(CultureInfo.InvariantCulture));
			if (value is float) return JsonValue.Create((float)value);
			return JsonValue.Create(d);
		}

		static object Decode(JsonNode node)
		{
			if (node == null) return null;
			if (node is JsonArray)
			{
				List<object> list = new List<object>();
				foreach (JsonNode item in (JsonArray)node) list.Add(Decode(item));
				return list;
			}
			if (node is JsonObject)
			{
				ParseObject pointer = Create((string)node["className"]);
				pointer.ObjectId = (string)node["objectId"];
				return pointer;
			}
			System.Text.Json.JsonElement e = node.GetValue<System.Text.Json.JsonElement>();
			long l;
			switch (e.ValueKind)
			{
				case System.Text.Json.JsonValueKind.String: return e.GetString();
				case System.Text.Json.JsonValueKind.True: return true;
				case System.Text.Json.JsonValueKind.False: return false;
				default: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
			}
		}

		internal static string Folder(string root, string className)
		{
			return Path.Combine(root, "Parse", className);
		}

		string FilePath(string root)
		{
			return Path.Combine(Folder(root, ClassName), ObjectId + ".json");
		}

		void Write(string root, JsonObject json)
		{
			string path = FilePath(root);
			JsonObject stored = File.Exists(path) ? (JsonObject)JsonNode.Parse(File.ReadAllText(path)) : new JsonObject();
			foreach (KeyValuePair<string, JsonNode> f in json) stored[f.Key] = f.Value == null ? null : f.Value.DeepClone();
			Directory.CreateDirectory(Folder(root, ClassName));
			File.WriteAllText(path, stored.ToJsonString());
		}

		/// <summary>Replaces the fields with the stored ones; throws when nothing is stored under the id.</summary>
		internal void Read(string root)
		{
			if (ObjectId == null || !File.Exists(FilePath(root)))
				throw new InvalidOperationException("Object not found: " + ClassName + " " + ObjectId);
			JsonObject stored = (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath(root)));
			lock (fields)
			{
				fields.Clear();
				foreach (KeyValuePair<string, JsonNode> f in stored) fields[f.Key] = Decode(f.Value);
			}
		}

		/// <summary>The work gets the data folder of the moment it was queued.</summary>
		internal static Task<T> Enqueue<T>(Func<string, T> work)
		{
			string root = UnityEngine.Engine.DataFolder;
			lock (gate)
			{
				Task<T> task = queue.ContinueWith(previous => work(root), TaskScheduler.Default);
				queue = task;
				return task;
			}
		}

		public override string ToString()
		{
			return ClassName + "(" + ObjectId + ")";
		}
	}

	public static class ParseExtensions
	{
		public static Task<T> FetchAsync<T>(this T obj) where T : ParseObject
		{
			return ParseObject.Enqueue(root => { obj.Read(root); return obj; });
		}
	}

	public class ParseQuery<T> where T : ParseObject
	{
		public Task<T> GetAsync(string objectId)
		{
			return ParseObject.CreateWithoutData<T>(objectId).FetchAsync();
		}
	}

	/// <summary>There is no server to reach: initializing only says so.</summary>
	public static class ParseClient
	{
		public static void Initialize(string applicationId, string dotnetKey)
		{
			UnityEngine.Debug.Log("Parse: client initialized for " + applicationId + ", objects kept under " + UnityEngine.Engine.DataFolder);
		}
	}
}
