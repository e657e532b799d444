/*
 * At Start, builds one skinned mesh on this object from the skinned mesh renderers of a bow prefab
 * picked by the user's equipped bow, then attaches an arrow prefab under a child transform named
 * by arrowParentName. CombineBody gathers each renderer's mesh, bone names and copied materials
 * into a dictionary through _GetSkinMeshInfo. Generate merges them onto the SkinnedMeshRenderer
 * that CombineBody added, binding bones to same-named transforms under this object. EquipBowArrow
 * then calls MountEquip. The arrow field is set only there, so GetHandArrowPos, EnbaleArrow and
 * GetHandArowTransform need Start to have run with EquipArrow true and a matching child.
 */
using UnityEngine;
using System.Collections.Generic;
public class CombineHero : MonoBehaviour
{
	private bool combined = false;
	private Transform myTransform;
	GameObject arrow;
	private Animator Anim;
	public bool EquipArrow=true;
	string arrowParentName="L1";


	public struct AvtarInfo
	{
		public Dictionary<string, SkinMeshInfo> skmr;
	}

	public struct AvtarInstanceInfo
	{
		public GameObject go;
		public AvtarInfo info;
	}


	public struct SkinMeshInfo
	{
		public List<Material> materials;
		public Mesh mesh;
		public List<string> bonesName;
	}

	public bool Combined
	{
		get{ return combined; }
		set{ combined = value; }
	}

	public void Awake ()
	{
		MSGCenter.GetInstance().Register("Msg_ChangeArrow",ChangeArrow);

	}



	public void OnDestroy()
	{
		MSGCenter.GetInstance().Remove("Msg_ChangeArrow",ChangeArrow);
	}
	public Vector3 GetHandArrowPos()
	{
		return arrow.transform.position;
	}


	// Use this for initialization
	void Start ()
	{
		myTransform=transform;
		CombineBody();
	}


	// Update is called once per frame
	void Update ()
	{
	
	}

	void CombineBody()
	{
		AvtarInstanceInfo avtarinfo = new AvtarInstanceInfo();
		AvtarInfo info = new AvtarInfo();
		avtarinfo.info = info;

		avtarinfo.info.skmr = new Dictionary<string, SkinMeshInfo>();

		// Generate fetches this renderer with GetComponent, so it must be added first.
		gameObject.AddComponent<SkinnedMeshRenderer>();

		string path="prefab/bow/gong_"+UserData.GetInstance().GetEquipBow().ToString();
		// AvtarInfo is a struct passed by value, but its dictionary is a reference, so entries
		// added inside _GetSkinMeshInfo show up in avtarinfo.info.skmr here.
		_GetSkinMeshInfo(Resources.Load(path) as GameObject,avtarinfo.info);

		// Generate returns root itself, so avtarinfo.go is this gameObject and the next line
		// renames this object.
		avtarinfo.go = Generate(gameObject,avtarinfo.info.skmr);
		avtarinfo.go.name+="_";

		EquipBowArrow();
	}





	private void _GetSkinMeshInfo(GameObject prefab, AvtarInfo avtarinfo)
	{
		SkinnedMeshRenderer[] skmr = prefab.GetComponentsInChildren<SkinnedMeshRenderer>(true);

		foreach (SkinnedMeshRenderer s in skmr)
		{
			List<string> bonesName = new List<string>();
			// Bone names keep the order of s.bones, and Generate looks up transforms in that
			// order.
			for (int i=0;i<s.bones.Length;i++) {bonesName.Add(s.bones[i].name);}

			SkinMeshInfo skinmeshinfo = new SkinMeshInfo();
			skinmeshinfo.mesh = s.sharedMesh;
			skinmeshinfo.materials = new List<Material>();
			skinmeshinfo.bonesName = bonesName;

			for (int i = 0; i < s.sharedMaterials.Length; i++)
			{
				// Each material is a copy, so the shader and colour set in Generate leave the
				// prefab's shared materials alone.
				skinmeshinfo.materials.Add(Instantiate(s.sharedMaterials[i]));
			}
			// The key is the renderer's name, so two renderers with the same name make Add throw.
			avtarinfo.skmr.Add(s.name, skinmeshinfo);
		}
	}

	public GameObject Generate(GameObject root, Dictionary<string, SkinMeshInfo> _skmr)
	{
		float time=Time.realtimeSinceStartup;

		List<CombineInstance> combineInstances = new List<CombineInstance>();
		List<Material> materials = new List<Material>();
		List<Transform> bones = new List<Transform>();

		//子集
		Transform[] transforms=root.GetComponentsInChildren<Transform>();

		foreach (KeyValuePair<string, SkinMeshInfo> KVP in _skmr)
		{
			// One CombineInstance per submesh, so renderers with 2 and 1 submeshes give 3
			// instances and 3 submeshes in the result.
			for( int sub = 0; sub < KVP.Value.mesh.subMeshCount; sub++)
			{
				CombineInstance ci=new CombineInstance();
				ci.mesh=KVP.Value.mesh;
				ci.subMeshIndex=sub;
				combineInstances.Add(ci);
			}

			//bon components
			foreach (string ub in KVP.Value.bonesName)
			{
				foreach (Transform g in transforms)
				{
					// The first transform with the bone's name is taken; a name with no match adds
					// nothing.
					if(g.name!=ub){continue;}
					bones.Add(g);
					break;
				}
			}

			//Material
			materials.AddRange( KVP.Value.materials );
			// This covers every material collected so far, not only this entry's.
			foreach (Material mt in materials)
			{
				mt.shader=Shader.Find("自定义/贴图+颜色");
				mt.color=Color.white;
			}
		}

		SkinnedMeshRenderer r = root.GetComponent<SkinnedMeshRenderer>();
		r.sharedMesh = new Mesh();
		// mergeSubMeshes false keeps one submesh per instance to pair with the materials list, and
		// useMatrices false takes vertices in each source mesh's own space.
		r.sharedMesh.CombineMeshes(combineInstances.ToArray(), false, false);
		r.bones = bones.ToArray();
		r.materials = materials.ToArray();

		return root;
	}


	public void EquipBowArrow()
	{
		if (EquipArrow)
		{
		MountEquip( myTransform.gameObject,arrowParentName );
		}


	}



	public void MountEquip( GameObject root, string parentName )
	{
		// includeInactive true lets an inactive hand transform still receive the arrow.
		Transform[] transforms = root.GetComponentsInChildren<Transform>(true);
		string path="prefab/arrow/jian"+UserData.GetInstance().GetEquipArrow().ToString();

		for (int i = 0; i < transforms.Length; ++i)
		{
			// Each child with this name gets its own arrow instance; arrow ends on the last one,
			// and combined turns true once any match is found.
			if (transforms[i].name == parentName)
			{
				Transform handleTransform = transforms[i];
				arrow=Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
				arrow.transform.parent=handleTransform;
				// Zero local offset, identity rotation and unit scale place the arrow exactly on
				// the hand transform.
				arrow.transform.localPosition=Vector3.zero;
				arrow.transform.localRotation=Quaternion.identity;
				arrow.transform.localScale=Vector3.one;
				combined=true;
			}
		}
	}

	public void ChangeArrow(object data)
	{
	}

	//==========
	public void EnbaleArrow(bool b)
	{
		arrow.SetActive(b);
	}

	public void ResetHeroToSetupPos()
	{

		if (myTransform)
		{
		}


	}

	public Transform GetHandArowTransform()
	{
		return arrow.transform;
	}
}
