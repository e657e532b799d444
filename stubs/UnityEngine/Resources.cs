// Stand-in for UnityEngine.Resources and for Instantiate's copying. An asset is Assets/Resources/<path>.json: a prefab (name, components with their fields, children) or {"script": Type, fields...}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>Loads once and shares: a prefab is a template that Instantiate copies. Null (logged) if the file is missing.</summary>
		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o != null) return o;
			string file = Path.Combine(Engine.CheckoutPath, "Assets", "Resources", path + ".json");
			if (!File.Exists(file)) { Debug.Log("Resources.Load: no asset at " + path); return null; }
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
				o = AssetReader.Read(doc.RootElement, Path.GetFileName(path));
			cache[path] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return As<T>(Load(path)); }

		public static ResourceRequest LoadAsync(string path) { return LoadAsync<Object>(path); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			// The asset is loaded at once, inside this call, and only the request's completion is
			// put off to the next frame; Unity loads the asset asynchronously.
			return new ResourceRequest { loaded = As<T>(Load(path)), readyFrame = Engine.FrameCount + 1 };
		}

		/// <summary>
		/// Nothing is unloaded and the cache keeps every loaded asset; the returned operation only
		/// completes on the next frame, whereas Unity frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { readyFrame = Engine.FrameCount + 1 }; }

		static T As<T>(Object o) where T : Object
		{
			if (o is T t) return t;
			if (o is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
			return null;
		}
	}

	/// <summary>Builds assets from their JSON form.</summary>
	static class AssetReader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
			t = asms.Select(a => a.GetType(name, false)).FirstOrDefault(x => x != null && typeof(Object).IsAssignableFrom(x));
			if (t == null)
				foreach (Assembly a in asms.OrderBy(a => a == typeof(Object).Assembly ? 0 : 1))
				{
					try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x)); }
					catch (ReflectionTypeLoadException) { }
					if (t != null) break;
				}
			if (t == null) throw new InvalidDataException("Unknown type " + name);
			return types[name] = t;
		}

		internal static Object Read(JsonElement e, string fileName)
		{
			JsonElement s;
			if (e.TryGetProperty("script", out s))
			{
				Object asset = (Object)Activator.CreateInstance(FindType(s.GetString()), true);
				asset.name = fileName;
				foreach (JsonProperty p in e.EnumerateObject())
					if (p.Name != "script") SetMember(asset, p.Name, p.Value, null);
				return asset;
			}
			List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();
			GameObject root = Build(e, null, pending);
			foreach (var kv in pending)
				foreach (JsonProperty p in kv.Value.EnumerateObject())
					if (p.Name != "type") SetMember(kv.Key, p.Name, p.Value, root);
			return root;
		}

		static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending)
		{
			JsonElement v;
			bool rect = e.TryGetProperty("rect", out v) && v.GetBoolean();
			GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject", rect, true);
			if (parent != null) go.transform.Attach(parent);
			if (e.TryGetProperty("active", out v)) go.activeSelfField = v.GetBoolean();
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					Type t = FindType(c.GetProperty("type").GetString());
					Component comp = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AttachNew(t);
					pending.Add(new KeyValuePair<Component, JsonElement>(comp, c));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, go.transform, pending);
			return go;
		}

		internal static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		/// <summary>Unity's rule: primitives, strings, enums, structs, engine objects, [Serializable] classes, and arrays or lists of them.</summary>
		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			if (t.IsValueType) return !t.IsGenericType;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !(t.Namespace ?? "").StartsWith("System")
				&& !typeof(Delegate).IsAssignableFrom(t) && (!t.IsGenericType || typeof(Events.UnityEventBase).IsAssignableFrom(t));
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && CanSerialize(f.FieldType)) yield return f;
		}

		/// <summary>Sets a serialized field (or, for the stand-in types, a public property) from JSON.</summary>
		static void SetMember(object target, string key, JsonElement value, GameObject root)
		{
			FieldInfo f = SerializedFields(target.GetType()).FirstOrDefault(x => x.Name == key);
			if (f != null) { f.SetValue(target, Convert(value, f.FieldType, root)); return; }
			PropertyInfo p = target.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
			if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType, root)); return; }
			throw new InvalidDataException("No serialized field " + target.GetType().Name + "." + key);
		}

		static object Convert(JsonElement v, Type t, GameObject root)
		{
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t);
			if (t == typeof(Vector3))
			{
				float[] n = v.EnumerateArray().Select(x => (float)x.GetDouble()).ToArray();
				return new Vector3(n[0], n[1], n[2]);
			}
			if (t.IsArray)
			{
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(t.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) a.SetValue(Convert(items[i], t.GetElementType(), root), i);
				return a;
			}
			if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
			{
				Events.UnityEventBase ev = (Events.UnityEventBase)Activator.CreateInstance(t);
				foreach (JsonElement x in v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().ToArray() : new[] { v })
					ev.m_PersistentCalls.Add(Listener(x.GetString(), root));
				return ev;
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				Transform at = Path(root, v.GetString());
				if (t == typeof(GameObject)) return at.gameObject;
				Component c = at.GetComponent(t);
				if (c == null) throw new InvalidDataException("No " + t.Name + " on " + v.GetString());
				return c;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				// A named blank asset (sprite, clip, material, mesh).
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.name = v.GetString();
				return asset;
			}
			throw new InvalidDataException("Cannot read a " + t.Name + " from " + v.GetRawText());
		}

		static Transform Path(GameObject root, string path)
		{
			if (root == null) throw new InvalidDataException("Object paths need a prefab: " + path);
			Transform at = path == "" ? root.transform : root.transform.Find(path);
			if (at == null) throw new InvalidDataException("No object at path '" + path + "' in " + root.name);
			return at;
		}

		/// <summary>"path:Type.Method" names a method of the component Type on the object at path.</summary>
		static Events.PersistentCall Listener(string spec, GameObject root)
		{
			int colon = spec.LastIndexOf(':'), dot = spec.LastIndexOf('.');
			if (colon < 0 || dot < colon) throw new InvalidDataException("A listener is path:Type.Method, not " + spec);
			Transform at = Path(root, spec.Substring(0, colon));
			Type t = FindType(spec.Substring(colon + 1, dot - colon - 1));
			Component c = at.GetComponent(t);
			if (c == null) throw new InvalidDataException("No " + t.Name + " for listener " + spec);
			return new Events.PersistentCall { target = c, methodName = spec.Substring(dot + 1) };
		}
	}

	/// <summary>Instantiate: a GameObject hierarchy is copied with its components' serialized fields, and references
	/// into the copied hierarchy are pointed at the copy; other assets are copied memberwise.</summary>
	static class Clone
	{
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// A memberwise copy, so list, array and class fields stay shared between the
				// original and the clone; Unity instead copies an asset's serialized data into the
				// clone.
				Object copy = (Object)memberwise.Invoke(original, null);
				copy.destroyPending = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				if (kv.Key is Component)
					foreach (FieldInfo f in AssetReader.SerializedFields(kv.Key.GetType()))
					{
						object v = Copy(f.GetValue(kv.Key), map, 0);
						if (v != Skip) f.SetValue(kv.Value, v);
					}
			if (root.activeInHierarchy) Engine.Activate(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform, false);
			go.activeSelfField = src.activeSelfField;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = go.AttachNew(c.GetType());
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, map).transform.Attach(go.transform);
			return go;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			if (t.IsValueType || v is string) return v;
			if (depth > 10) return Skip;
			// Fields are chosen by AssetReader.SerializedFields, so the value is an array, a list or a [Serializable] class.
			if (t.IsArray)
			{
				Array a = (Array)v, b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object x = Copy(a.GetValue(i), map, depth + 1); b.SetValue(x == Skip ? null : x, i); }
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) { object y = Copy(x, map, depth + 1); list.Add(y == Skip ? null : y); }
				return list;
			}
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return Skip; }
			foreach (FieldInfo f in AssetReader.SerializedFields(t))
			{
				object x = Copy(f.GetValue(v), map, depth + 1);
				if (x != Skip) f.SetValue(copy, x);
			}
			return copy;
		}
	}
}
