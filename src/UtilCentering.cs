/*
 * Shows the first activeCount entries of objectList and hides the rest. The shown ones are laid
 * out in a row centred on the parent, contentWidth apart, then shifted by xAdjustment and
 * yAdjustment.
 */
using UnityEngine;

public class UtilCentering : MonoBehaviour {

	public System.Collections.Generic.List<GameObject> objectList;
	public int contentWidth;
	
	public int activeCount;
	
	public int xAdjustment;
	public int yAdjustment;
	
	public void setContentCentering(int contentCount) {
		this.activeCount = contentCount;
		adjustCentering();
	}
	
	[ContextMenu("Adjust Centering")]
	public void adjustCentering() {
		int i = 0;
		// activeCount must not exceed objectList.Count, or the indexer throws; zero hides
		// everything and both layout loops are skipped.
		for (; i < activeCount; ++i)
			objectList[i].SetActive(true);
		for (; i < objectList.Count; ++i)
			objectList[i].SetActive(false);
	
		Vector3 pos;
		bool isEven = (activeCount % 2 == 0);
		// With w = contentWidth and 4 objects, scanlines is 1, giving x values -1.5w, -0.5w, 0.5w
		// and 1.5w. With 3 objects it is also 1, giving -w, 0 and w, and the middle object is
		// placed by the left loop.
		int scanlines = isEven ? (activeCount / 2 - 1) : ((int) Mathf.Ceil((float)activeCount / 2.0f) - 1);
		float adjustmentValue = isEven ? 0.5f : 0;
		
		float i2 = 0;
		// LEFT
		for(i = scanlines; i >= 0; --i) {
			pos = objectList[i].transform.localPosition;
			// The position read just above is discarded, so z ends at 0 and y is only yAdjustment.
			pos = new Vector3(-contentWidth*(i2 +adjustmentValue), 0, 0);
			pos.x += xAdjustment;
			pos.y += yAdjustment;
			objectList[i].transform.localPosition = pos;
			++i2;
		}

		// RIGHT
		i2 = (isEven) ? 0 : 1;
		for( i = scanlines+1; i < activeCount; ++i) {
			pos = objectList[i].transform.localPosition;
			pos = new Vector3(contentWidth*(i2 +adjustmentValue), 0, 0);
			pos.x += xAdjustment;
			pos.y += yAdjustment;
			objectList[i].transform.localPosition = pos;
			++i2;
		}
	}
}
