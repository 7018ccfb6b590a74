using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Lists every configured training; the workload toggles pick the load, and tapping a training
/// runs it with that load through TrainingAction.
/// </summary>
public class TrainingScreen : MonoBehaviour
{
	public GeneralFooter footer;
	public UIWidget container;
	public List<TrainingItem> trainingList;
	public List<TrainingItemWorkload> workloadList;
	public UILabel resultLabel;

	private string selectedWorkload;

	void Start()
	{
		BaseSystemConfig.ActivityTraining confTraining = SystemConfig.GetInstance().config.confActivity.training;
		footer.hideAction();
		resultLabel.text = string.Empty;

		// The workload toggles are fixed in the scene and take the configured codes in order; the
		// first one starts selected.
		List<string> workloads = new List<string>(confTraining.workload.Keys);
		for (int i = 0; i < workloadList.Count; i++)
		{
			workloadList[i].workloadCode = i < workloads.Count ? workloads[i] : string.Empty;
			workloadList[i].gameObject.SetActive(i < workloads.Count);
		}
		selectedWorkload = workloads[0];
		workloadList[0].GetComponent<UIToggle>().value = true;

		// New entries are clones of the first one, laid out in one column 190 apart.
		int index = 0;
		foreach (KeyValuePair<string, BaseSystemConfig.TrainingData> training in confTraining.trainlist)
		{
			if (index >= trainingList.Count)
				trainingList.Add(UtilGeneral.ShowPrefab(trainingList[0].gameObject, container.transform).GetComponent<TrainingItem>());

			trainingList[index].transform.localPosition = new Vector3(0, -190 * index, 0);
			trainingList[index].setTraining(training.Key, training.Value);
			index++;
		}
		container.height = 190 * index;
	}

	public void selectWorkload()
	{
		if (UIToggle.current.value)
			selectedWorkload = UIToggle.current.GetComponent<TrainingItemWorkload>().workloadCode;
	}

	public void doTraining()
	{
		string trainingType = UIButton.current.GetComponent<TrainingItem>().trainingType;
		JObject result = TrainingAction.GetInstance().doTrainStats(trainingType, selectedWorkload);
		UserSelf user = UserSelf.GetInstance();

		switch ((string)result["error"])
		{
		case "#0":
			footer.updateFooter();
			// A stat training reports the raised stat and gain, a time training the minutes added.
			if (string.IsNullOrEmpty((string)result["trainedstat"]))
				resultLabel.text = string.Format(Localization.Get("0301 Animation - Text Time"), UtilTextFormat.FormatNumber((int)result["extend"]));
			else
				resultLabel.text = string.Format(Localization.Get("0301 Animation - Text Stat"), (string)result["trainedstat"], UtilTextFormat.FormatNumber((int)result["statinc"]));
			break;
		case "#7002":
			UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>().setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, (int)result["cost_gold"], user.gold);
			break;
		case "$energy":
			UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>().setDataGeneral(GeneralPopupCostNotEnough.CostType.Energy, (int)result["cost_energy"], user.energy);
			break;
		default:
			// "$traintype": a time training needs a running training to extend.
			GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
			popup.activateLayoutAccept(Localization.Get("0000 Confirmation - Title"), Localization.Get("0301 Error - Type"), null);
			popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - OK"));
			break;
		}
	}
}
