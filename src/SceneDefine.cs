/*
 * Names the view keys as string constants; all but loading match LoadingManager's loadData keys.
 */
using UnityEngine;

public class SceneDefine 
{
	public const string Scene_Init = "init";
    public const string Scene_Start = "start";
	public const string Scene_Map = "map";
    public const string Scene_SuperMap = "supermap";
	public const string Scene_Battle = "game";
	public const string Scene_Loading = "loading";
	public const string Scene_Guide = "guide";


}
