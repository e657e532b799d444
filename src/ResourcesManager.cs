/*
 * Keeps a cache of assets loaded through Unity's Resources API, keyed by path and counted by
 * reference. Each LoadAsync or LoadSync call adds one reference and loads only when the path is
 * not cached; each Release removes one, and at zero the entry leaves the cache. Removing an entry
 * does not unload the asset; Resources.UnloadUnusedAssets does that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager {

	static Dictionary<string,ResReference> loadedRes = new Dictionary<string,ResReference>();

	public class ResReference{
		public string path{
			get;
			private set;
		}
		public int reference{
			get;
			private set;
		}
		public Object res;
		public ResReference(string s){
			path = s;
			reference = 0;
			res = null;
		}
		//增加引用计数
		public void Retain(){
			this.reference += 1;
		}

		//减少引用计数
		public void Release(){
			this.reference -= 1;
			// Clamped at 0, so a release beyond the count leaves it at 0 and tries the removal
			// again.
			this.reference = this.reference >= 0 ? this.reference : 0;
			if (this.reference == 0) {
				RemoveFromResDic (this.path);
			}
		}
	}
	//异步加载资源
	public static IEnumerator LoadAsync(string res){
		// While two loads of the same uncached path overlap, both start a request; the one that
		// ends second retains the entry the first added.
		if (!loadedRes.ContainsKey(res)) {
			ResourceRequest req = Resources.LoadAsync (res);
            while(!req.isDone)
            {
                yield return null;
            }
			if (loadedRes.ContainsKey(res)) {
				loadedRes [res].Retain ();
				yield break;
			}
			ResReference refer = new ResReference (res);
			refer.res = req.asset;
			refer.Retain ();
			loadedRes.Add (res, refer);
		} else {
			loadedRes [res].Retain ();
			yield break;
		}
	}

	//同步加载资源
	public static void LoadSync(string res){
		if (!loadedRes.ContainsKey (res)) {
			// Loads on the calling frame, blocking it until the asset is read.
			Object a = Resources.Load (res);
			ResReference refer = new ResReference (res);
			refer.res = a;
			refer.Retain ();
			loadedRes.Add (res, refer);
		} else {
			loadedRes [res].Retain ();
		}
	}
	//找到资源
	public static ResReference GetObject(string res){
		// Returns null for a path that is not cached.
		if (loadedRes.ContainsKey (res)) {
			return loadedRes [res];
		}
		return null;
	}
	private static void RemoveFromResDic(string s){
		if (loadedRes.ContainsKey (s)) {
			loadedRes.Remove (s);
		}
	}

}
