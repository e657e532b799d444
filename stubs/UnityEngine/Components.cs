// Stand-in for UnityEngine's built-in components and assets (camera, physics, animation, audio, meshes, materials), WWW and the Android bridge; state only, no drawing or sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f;

		float TanHalf { get { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = Screen.height * 0.5f, w = Screen.width * 0.5f;
			if (Math.Abs(l.z) < 1e-6f) return new Vector3(w, h, l.z);
			return new Vector3(w + l.x / (l.z * TanHalf * Aspect) * w, h + l.y / (l.z * TanHalf) * h, l.z);
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		public bool enabled { get { return m_Enabled; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>World box from position, center and size times the lossy scale; rotation is ignored.</summary>
		internal override bool Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position + Vector3.Scale(center, s);
			Vector3 half = Vector3.Scale(size, s) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = c - half;
			max = c + half;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		public void Play(int stateNameHash) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public void SetBool(string name, bool value) { }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		public bool loop;
		public float volume = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float playedAt;
		/// <summary>Stand-in state: the clip last started by Play or PlayOneShot.</summary>
		[NonSerialized] public AudioClip lastPlayed;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		/// <summary>A looping clip plays until Stop; a clip without a loop lasts its length.</summary>
		public bool isPlaying { get { return playing && m_Clip != null && (loop || Time.time - playedAt < m_Clip.length); } }
		public void Play() { playing = true; playedAt = Time.time; lastPlayed = m_Clip; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
	}

	public class Mesh : Object
	{
		public int subMeshCount { get; set; } = 1;
		/// <summary>Each combine instance gives one submesh unless they are merged into one.</summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			subMeshCount = mergeSubMeshes ? 1 : combine.Length;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s) || s == null) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		public Material[] sharedMaterials { get { return materials.ToArray(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Transform[] m_Bones = new Transform[0];
		[SerializeField] Mesh m_Mesh;
		public Transform[] bones { get { return m_Bones.ToArray(); } set { m_Bones = value ?? new Transform[0]; } }
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	/// <summary>Reads a file path or file:// URL at once.</summary>
	[Obsolete("Use UnityWebRequest")]
	public class WWW
	{
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
	}

	/// <summary>The Android side: every call logs; int calls answer 0 (no ad ready; canPlayVideo 1 while
	/// Engine.VideoReady); "pay" answers unpaid
	/// on the next frame through OnPayFailed(id) on the object "sdkmanager", as UnitySendMessage would.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Android: " + className + "." + fieldName);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}
		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("Android: " + methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "pay")
			{
				string id = args.Length > 0 ? args[0] + "" : "";
				Engine.nextFrame.Add(() => Engine.SendMessage("sdkmanager", "OnPayFailed", id));
			}
		}
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Debug.Log("Android: " + methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "canPlayVideo" && Engine.VideoReady) return (T)(object)1;
			return default(T);
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
