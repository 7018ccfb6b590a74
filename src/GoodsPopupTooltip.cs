/*
 * Positions and fills a name-and-description tooltip for either a token or a consumable, turning
 * the target transform's position into tooltip coordinates and choosing a side.
 */
using UnityEngine;

public class GoodsPopupTooltip : ItemTooltipBase
{
	public Transform container;

	public UILabel nameLabel;
	public UILabel detailLabel;
	
	public void show(BaseSystemToken token, Transform t) {
		if (token != null) {
			string n = token.name;
			string d = token.description;
			Vector2 v = getPosition(t);

			setTooltip(n, d , v.x, v.y);
		}
	}

	public void show(BaseSystemConsumable cons, Transform t) {
		if (cons != null) {
			string n = cons.name;
			string d = cons.description;
			Vector2 v = getPosition(t);
			
			setTooltip(n, d , v.x, v.y);
		}
	}

	/// <summary>
	/// Rescales the world position by localScale over lossyScale, then lowers y by 149 and clamps
	/// it to [-100, 120], so y 300 gives 120. x moves 200 left or 370 right, forced by behaviour or
	/// otherwise chosen by sign, so x 50 becomes -150.
	/// </summary>
	private Vector2 getPosition(Transform t) {
		float x = (t.position.x / t.lossyScale.x) * t.localScale.x;
		float y = (t.position.y / t.lossyScale.y) * t.localScale.y;
		
		y = Mathf.Clamp(y - 149f, -100, 120);
		
		switch(behaviour) {
			case Behaviour.FORCE_LEFT:
				x -= 200;
				break;
			case Behaviour.FORCE_RIGHT:
				x += 370;
				break;
			default:
				if (x > 0) {
					x -= 200;
				} else {
					x += 370;
				}
				break;
		}

		return new Vector2(x, y);
	}

	private void setTooltip(string name, string desc, float x, float y) {
		Vector3 a = new Vector3(x, y, 0f);
		container.transform.localPosition = a;
		
		nameLabel.text = name;
		detailLabel.text = desc;
	}
}
