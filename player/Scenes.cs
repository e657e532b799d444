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
			default:
				scene = root.AddComponent<SceneBase>();
				break;
		}
		GameObject ui = Child(root, "UIRoot");
		ui.AddComponent<CanvasScaler>();
		ui.AddComponent<scaler>();
		scene.UIRoot = ui.transform;

		if (name == "init")
		{
			GameObject view = Child(ui, "ViewInit");
			ViewInit viewInit = view.AddComponent<ViewInit>();
			viewInit.canvas = view.AddComponent<CanvasGroup>();
			viewInit.img = Child(view, "img").AddComponent<Image>();
			Child(view, "Start").AddComponent<Button>().onClick.AddListener(viewInit.OnClickStart);
		}
		else if (name == "loading")
		{
			GameObject panel = Child(ui, "LoadingPanel");
			panel.AddComponent<LoadingPanel>();
			GameObject textRow = Child(panel, "LoadingText");
			LoadingText text = textRow.AddComponent<LoadingText>();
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
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// What the map's stage panel (not in this code) does: refuses a locked level, else selects level n
	/// and its saved record and goes to the game view.
	/// </summary>
	public static bool Play(int n)
	{
		bool super = n > 1000;
		if (super ? !UserData.GetInstance().IsSuperLevelUnlock(n) : !UserData.GetInstance().IsLevelUnlock(n))
			return false;
		GameShare.CurMode = super ? 2 : 1;
		GameConfig.config = Resources.Load((super ? "superlevels/level_" : "levels/level_") + n) as LevelInfo;
		GameConfig.GetInstance().data = UserData.GetInstance().GetLevelInfo(n);
		MSGCenter.GetInstance().RunListener("Msg_GoTo", "game");
		return true;
	}
}
