/*
 * Builds each scene's object tree by name for Engine.SceneBuilder. Build makes a root named after
 * the scene, adds a scene script chosen by that name, and adds a "UIRoot" child. It then adds the
 * children whose components the scene and view scripts reach through their fields. Buttons get
 * onClick listeners on view handlers, so Program's click-by-name can reach them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of Unity's scenes: builds each scene the game loads by name, with the scene script
/// and the objects its fields point at (the scenes themselves are not written).
/// </summary>
public static class Scenes
{
	public static GameObject Build(string name)
	{
		GameObject root = new GameObject(name);
		SceneBase scene;
		switch (name)
		{
			case "init":
				SceneInit init = root.AddComponent<SceneInit>();
				init.cj = Child(root, "cj").transform;
				scene = init;
				break;
			case "loading":
				scene = root.AddComponent<SceneLoading>();
				break;
			case "start":
				scene = root.AddComponent<SceneShop>();
				break;
			case "game":
				scene = root.AddComponent<SceneGame>();
				break;
			case "guide":
				scene = root.AddComponent<GuideGame>();
				break;
			// Names not listed here, such as "map" and "supermap", get a plain SceneBase.
			default:
				scene = root.AddComponent<SceneBase>();
				break;
		}
		GameObject ui = Child(root, "UIRoot");
		ui.AddComponent<CanvasScaler>();
		ui.AddComponent<scaler>();
		// This is set after the switch, so every scene, including the default case, gets a UIRoot.
		scene.UIRoot = ui.transform;

		if (name == "init")
		{
			GameObject view = Child(ui, "ViewInit");
			ViewInit viewInit = view.AddComponent<ViewInit>();
			viewInit.canvas = view.AddComponent<CanvasGroup>();
			viewInit.img = Child(view, "img").AddComponent<Image>();
			Child(view, "Start").AddComponent<Button>().onClick.AddListener(viewInit.OnClickStart);
		}
		else if (name == "start")
		{
			ViewStart viewStart = Child(ui, "ViewStart").AddComponent<ViewStart>();
			Child(viewStart.gameObject, "Play").AddComponent<Button>().onClick.AddListener(viewStart.OnClickPlay);
			Child(viewStart.gameObject, "Shop").AddComponent<Button>().onClick.AddListener(viewStart.OnClickShop);
			Child(viewStart.gameObject, "Daily").AddComponent<Button>().onClick.AddListener(viewStart.OnClickDaily);
			Child(viewStart.gameObject, "Settings").AddComponent<Button>().onClick.AddListener(viewStart.OnClickSetting);
		}
		else if (name == "map" || name == "supermap")
		{
			GameObject view = Child(ui, name == "map" ? "ViewBigMap" : "ViewSuperMap");
			// The variable is typed ViewBigMap, so ViewSuperMap must derive from ViewBigMap for
			// this to compile.
			ViewBigMap map = name == "map" ? view.AddComponent<ViewBigMap>() : view.AddComponent<ViewSuperMap>();
			map.levelItem = Child(view, "Level");
			map.levelItem.AddComponent<Text>();
			map.levelItem.AddComponent<Button>();
			// Program's Find and Show skip inactive objects, so this hidden Level template is
			// neither listed nor clickable.
			map.levelItem.SetActive(false);
			Child(view, "Back").AddComponent<Button>().onClick.AddListener(map.OnClickBack);
			if (name == "map")
			{
				map.superBtn = Child(view, "Super");
				map.superBtn.AddComponent<Button>().onClick.AddListener(map.OnClickSuper);
			}
		}
		else if (name == "loading")
		{
			GameObject panel = Child(ui, "LoadingPanel");
			panel.AddComponent<LoadingPanel>();
			GameObject textRow = Child(panel, "LoadingText");
			LoadingText text = textRow.AddComponent<LoadingText>();
			// The loop runs over the sprites array that LoadingText already allocates, filling it
			// with children named sprite0, sprite1 and so on.
			for (int i = 0; i < text.sprites.Length; i++)
				text.sprites[i] = Child(textRow, "sprite" + i).transform;
		}
		else if (name == "game" || name == "guide")
		{
			GameObject shootCamera = Child(root, "ShootCamera");
			shootCamera.AddComponent<Camera>();
			shootCamera.AddComponent<FollowTarget>();
			scene.ShootCamera = shootCamera.transform;
		}
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the new object's local position, rotation and scale relative to its
		// parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
