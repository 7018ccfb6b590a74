using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// City list for travelling. The footer action is enabled only while a city other than the
/// current one is picked.
/// </summary>
public class QuestMenuCity : MonoBehaviour
{
	public QuestScreen screen;
	// One toggle and its labels per city slot, in city list order.
	public UIToggle[] cityToggles;
	public UILabel[] cityNameLabels;
	public UILabel[] costLabels;

	private List<BaseSystemQuestCityData> cityList;
	private BaseSystemQuestCityData selectedCity;

	void OnEnable()
	{
		refresh();
	}

	public void setCityList(List<BaseSystemQuestCityData> cities)
	{
		cityList = cities;
	}

	public BaseSystemQuestCityData getSelectedCity()
	{
		return selectedCity;
	}

	public void refresh()
	{
		selectedCity = null;
		if (cityList == null)
		{
			return;
		}

		for (int i = 0; i < cityToggles.Length; i++)
		{
			UIToggle toggle = cityToggles[i];
			toggle.optionCanBeNone = true;
			toggle.value = false;
			toggle.optionCanBeNone = false;

			// Slots past the city count are hidden.
			if (i < cityList.Count)
			{
				toggle.gameObject.SetActive(true);
				cityNameLabels[i].text = cityList[i].cityName;
				costLabels[i].text = UtilTextFormat.FormatNumber(cityList[i].transferCost);
				EventDelegate.Set(toggle.onChange, onCityChange);
			}
			else
			{
				toggle.gameObject.SetActive(false);
			}
		}
		screen.footer.disableAction();
	}

	private void onCityChange()
	{
		if (UIToggle.current.value)
		{
			selectedCity = cityList[System.Array.IndexOf(cityToggles, UIToggle.current)];
			if (selectedCity.cityID != UserSelf.GetInstance().currCityID)
			{
				screen.footer.enableAction();
			}
			else
			{
				screen.footer.disableAction();
			}
		}
	}
}
