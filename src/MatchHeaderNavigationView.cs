/*
 * Holds Inspector references for the match navigation bar: its collider and tween, the home,
 * playback, speed, animation and skip buttons with their icons, and the clock widgets.
 */
using UnityEngine;

public class MatchHeaderNavigationView : MonoBehaviour {
	public GameObject openCollider;
	public UIPlayTween tweener;
	public UIButton buttonHome;
	public UIButton buttonPlayback;
	public UIButton buttonSpeed;
	public UIButton buttonAnimation;
	public UIButton buttonSkip;

	public UISprite iconPlayback;
	public UISprite iconSpeed;
	public UISprite iconAnimation;

	public UILabel labelTime;
	public UITextureSwitcher textureTime;
}
