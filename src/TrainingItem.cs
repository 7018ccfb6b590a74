/*
 * Fills one training entry widget from a training key and its config data. The texture and title
 * come from the key, the type icon and label from the training type, and the cost icon and amount
 * from the premium flag and cost.
 */
using UnityEngine;

public class TrainingItem : MonoBehaviour {
	public UITextureSwitcher imageTexture;		// texture to use
	public UILabel titleLabel;					// training title
	public UISprite typeSprite;					// type sprite
	public UILabel typeLabel;					// type label
	public UISprite costSprite;					// cost sprite
	public UILabel costLabel;					// cost label

	[HideInInspector]
	public string trainingType;					// this trope training type



	/*
	 * public methods
	 */
	public void setTraining(string key, BaseSystemConfig.TrainingData trainData) {
		// Kept in a public field so the key of this entry can be read back later.
		trainingType	= key;
		imageTexture.loadTexture(string.Format("training_{0}", key));
		titleLabel.text	= Localization.Get(string.Format("0301 Training - Name {0}", key));

		// A type other than stat or time leaves the type sprite and label as they were.
		switch (trainData.type) {
			case "stat":
				typeSprite.spriteName = "training_icon_arrow_up_01";
				typeSprite.color = UtilColor.GetInstance().colorTrainStat;

				string stat = string.Empty;
				// One stat shows its name, and two stats are joined through the value limit text;
				// any other count leaves the label empty.
				if (trainData.stat.Length == 1)
					stat = trainData.stat[0];
				else if (trainData.stat.Length == 2)
					stat = string.Format(Localization.Get("0000 General - Value Limit"), trainData.stat[0], trainData.stat[1]);

				typeLabel.text = stat;
				break;

			case "time":
				typeSprite.spriteName = "icon_timer";
				typeSprite.color = UtilColor.GetInstance().colorTrainTime;
				typeLabel.text = string.Format(Localization.Get("0000 General - Increase"), UtilTextFormat.FormatNumber(trainData.value));
				break;
		}

		// Premium trainings show the gold icon; all others show the energy icon.
		if (trainData.premium)
			costSprite.spriteName = "home_icon_gold_01";
		else
			costSprite.spriteName = "home_icon_energy_01";

		costLabel.text = UtilTextFormat.FormatNumber(trainData.cost);
	}
}
