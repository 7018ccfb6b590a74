/*
 * One help page that builds and destroys its content prefab. generateContent loads the prefab
 * named by the help entry at contentIndex, or the navigation page when contentIndex is -1. It
 * initializes that prefab and keeps it, so that disposeContent can destroy it later.
 */
using UnityEngine;

public class HelpMenu : MonoBehaviour
{
    public SubMenuMain subMenuMain;
    public SubMenuItem subMenuNext;
    [HideInInspector]
    public int contentIndex;

    private HelpContent content;

	public void disposeContent()
	{
		Destroy(content.gameObject);
		content = null;
	}
	
	public HelpContent generateContent()
	{
		string prefab = string.Empty;

		if (contentIndex != -1) {
			HelpData data = HelpData.GetHelp(contentIndex);
			prefab = "00 Prefab/Help Contents/"+data.prefab;
		}
		else
			prefab = "00 Prefab/Help Contents/Help Content - Navigation";

		content = UtilGeneral.ShowPrefab(prefab,transform).GetComponent<HelpContent>();
        content.GetComponent<HelpContent>().initialize(subMenuMain, subMenuNext, contentIndex);
		content.gameObject.SetActive(true);

		return content;
	}
}
