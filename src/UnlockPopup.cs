/*
 * Shows feature-unlock popups one at a time from a static queue of feature keys, then runs an
 * optional finish callback. LevelUpPopup adds features to the queue. ShowFeature shows the front
 * key in a new prefab, and each popup's close calls ShowFeature again until the queue is empty.
 * HoldCheck marks a running chain, and Reset must run first because it is what creates the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnlockPopup : MonoBehaviour
{
	public static bool HoldCheck;

	private static List<string> FeatureList;

	private static EventDelegate.Callback OnFinished;

	public UILabel featureLabel;

	public UITextureSwitcher featureTexture;

	private string linkScene;

	public static void Reset()
	{
		HoldCheck = false;
		FeatureList = new List<string>();
		OnFinished = null;
	}

	/// <summary>
	/// Shows leftover queued features with no finish callback; returns true only if a popup opened.
	/// </summary>
	public static bool HandleUnshownUnlock()
	{
		if (!HoldCheck && FeatureList.Count > 0)
		{
			OnFinished = null;
			ShowFeature();
			return true;
		}
		return false;
	}

	public static void QueueUnlockedFeature(List<string> featureList)
	{
		FeatureList.AddRange(featureList);
	}

	public static void ShowUnlockedFeature(EventDelegate.Callback onFinished)
	{
		// If the queue is empty, ShowFeature runs the callback at once.
		OnFinished = onFinished;
		ShowFeature();
	}

	private static void ShowFeature()
	{
		if (FeatureList.Count > 0)
		{
			HoldCheck = true;
			GameObject gameObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Feature Unlock");
			UnlockPopup component = gameObject.GetComponent<UnlockPopup>();
			component.show(FeatureList[0]);
			FeatureList.RemoveAt(0);
		}
		else
		{
			HoldCheck = false;
			if (OnFinished != null)
			{
				// The callback is cleared before it is called, so a callback that starts another
				// chain keeps its own OnFinished.
				EventDelegate.Callback onFinished = OnFinished;
				OnFinished = null;
				onFinished();
			}
		}
	}

	public void close()
	{
		// Opens the next popup before destroying this one.
		ShowFeature();
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void accessQuickLink()
	{
		if (string.IsNullOrEmpty(linkScene))
		{
			return;
		}
		// Leaving by the link clears HoldCheck, so features still queued can be shown later by
		// HandleUnshownUnlock; OnFinished is left set.
		HoldCheck = false;
		UtilGeneral.CheckGuidingProgress();
		SceneManager.GetInstance().resetToSceneHome();
		SceneManager.GetInstance().gotoScene(linkScene, false);
	}

	/// <summary>
	/// Maps a feature key to its texture and link scene; a key not listed leaves the texture name
	/// empty and linkScene unchanged.
	/// </summary>
	private void show(string feature)
	{
		string description = Localization.Get(string.Format("0000 Unlock Desc - {0}", feature));
		string textureName = string.Empty;
		switch (feature)
		{
		case "card":
			textureName = "unlocked_skillcard";
			linkScene = "0801 Skill Card Screen";
			break;
		case "consumables":
			textureName = "unlocked_consumables";
			linkScene = "2401 Goods Screen";
			break;
		case "equipments":
			textureName = "unlocked_equipment";
			linkScene = "0701 Equipment Screen";
			break;
		case "club":
			textureName = "unlocked_contract";
			linkScene = "1401 Contract Screen";
			break;
		case "competition":
			textureName = "unlocked_competition";
			linkScene = "1201 Competition Screen";
			break;
		case "card_levelup":
			textureName = "unlocked_card_level_up";
			linkScene = "0801 Skill Card Screen";
			break;
		case "challenge":
			textureName = "unlocked_challenge";
			linkScene = "0401 Challenge Screen";
			break;
		case "equipment_fuse":
			textureName = "unlocked_fuse_equipment";
			linkScene = "0701 Equipment Screen";
			break;
		case "card_evolve":
			textureName = "unlocked_evolve_card";
			linkScene = "0801 Skill Card Screen";
			break;
		case "quest_changecity":
			textureName = "unlocked_change_city";
			linkScene = "0501 Quest Screen";
			break;
		case "shop_equipments":
			textureName = "unlocked_shop_equipment";
			linkScene = "1301 Shop Equipment Screen";
			break;
		case "sidejobs":
			textureName = "unlocked_sidejob";
			linkScene = "1501 Sidejob Screen";
			break;
		case "friendly":
			textureName = "unlocked_friendly_match";
			linkScene = "1601 Friendly Match";
			break;
		}
		featureLabel.text = description;
		featureTexture.loadTexture(textureName);
		UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", base.transform);
	}
}
