/*
 * Handles scene navigation. The instance Go maps the inspector-set sceneID to a scene name and
 * asks SceneManager to load it. The static Go passes a scene name straight through and is what
 * ButtonHotlink calls. The two fame cases lead to the same scene and differ only in the submenu
 * they store in FameScreen.SubmenuNext first.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour
{
	public ConstScene.SceneID sceneID;
	/// <summary>
	/// Overwritten by any case that matches sceneID. If sceneID matches none, the value set in the
	/// inspector is used unchanged.
	/// </summary>
	public string changeToScene;
	
	public void Go()
	{
		switch(sceneID)
		{
		case ConstScene.SceneID.HOME:
			changeToScene = "0201 Home Screen";
			break;
		case ConstScene.SceneID.QUEST:
			changeToScene = "0501 Quest Screen";
			break;
		case ConstScene.SceneID.TRAINING:
			changeToScene = "0301 Training Screen";
			break;
		case ConstScene.SceneID.CHALLENGE:
			changeToScene = "0401 Challenge Screen";
			break;
		case ConstScene.SceneID.CARD:
			changeToScene = "0801 Skill Card Screen";
			break;
		case ConstScene.SceneID.LOTTERY:
			changeToScene = "0601 Lottery Screen";
			break;
		case ConstScene.SceneID.EQUIPMENT:
			changeToScene = "0701 Equipment Screen";
			break;
		case ConstScene.SceneID.CONSUMABLES:
			changeToScene = "2401 Goods Screen";
			break;
		case ConstScene.SceneID.PREMIUM:
			changeToScene = "1901 Premiums";
			break;
		case ConstScene.SceneID.CLUB:
			changeToScene = "1101 Club Screen";
			break;
		case ConstScene.SceneID.MATCH:
			changeToScene = "1012 Match Screen";
			break;
		case ConstScene.SceneID.PREVIEW:
			changeToScene = "1014 Preview Match";
			break;
		case ConstScene.SceneID.COMPETITION:
			changeToScene = "1201 Competition Screen";
			break;
		case ConstScene.SceneID.CONTRACT:
			changeToScene = "1401 Contract Screen";
			break;
		case ConstScene.SceneID.GIFTBOX:
			changeToScene = "2301 Gift Box Screen";
			break;
		case ConstScene.SceneID.SHOP_EQUIP:
			changeToScene = "1301 Shop Equipment Screen";
			break;
		case ConstScene.SceneID.SIDEJOB:
			changeToScene = "1501 Sidejob Screen";
			break;
		case ConstScene.SceneID.PRESS_CONFERENCE:
			changeToScene = "1013 Press Conference";
			break;
		case ConstScene.SceneID.FAME_STATUS:
			// Set before gotoScene is called, so the chosen submenu is already stored when the
			// fame scene is requested.
			FameScreen.SubmenuNext = FameScreen.SUBMENU_PROGRESS;
			changeToScene = "0901 Fame Screen";
			break;
		case ConstScene.SceneID.FAME_LEADERBOARD:
			FameScreen.SubmenuNext = FameScreen.SUBMENU_LEADERBOARD;
			changeToScene = "0901 Fame Screen";
			break;
		case ConstScene.SceneID.FRIENDLY_MATCH:
			changeToScene = "1601 Friendly Match";
			break;
		}
		
		SceneManager.GetInstance().gotoScene(changeToScene);
	}

	/// <summary>
	/// Skips the sceneID mapping entirely, so the caller must pass an exact scene name.
	/// </summary>
	public static void Go(string scene)
	{
		SceneManager.GetInstance().gotoScene(scene);
	}
}
