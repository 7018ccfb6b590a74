/*
 * Sets the UILabel on the same object to a fixed support address at Start.
 */
using UnityEngine;

public class LabelSupportEmail : MonoBehaviour {
	public LabelSupportEmail () {}

	void Start () {
		this.GetComponent<UILabel>().text = "support@studio.example";
	}
}
