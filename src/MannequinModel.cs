/*
 * Builds and drives a character mannequin with a ball. It swaps avatar meshes and materials,
 * equips or strips clothing by category, lets the user spin the model by dragging, and picks
 * animations every frame. GenerateModel instantiates a base rig with its own camera and light,
 * places the model inside it, and lines the model up horizontally with an anchor seen by another
 * camera. Animation sets are stored as clip names in two parallel dictionaries, one for the
 * character and one for the ball, and the same index selects matching clips in both. The cycle and
 * play methods mostly set currentSet and related fields, and updateAnimation advances that state
 * machine in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MannequinModel : MonoBehaviour {

	/// <summary>
	/// CROSSFADE_START is how many seconds before a clip's end it counts as finished.
	/// CROSSFADE_TIME and CROSSFADE_IDLE are crossfade durations. The two random limits bound the
	/// idle re-pick interval in seconds.
	/// </summary>
	private const float CROSSFADE_START = 1.0f;
	private const float CROSSFADE_TIME = 0.5f;
	private const float CROSSFADE_IDLE = 1.0f;
	private const float MIN_IDLE_RANDOM = 5.0f;
	private const float MAX_IDLE_RANDOM = 10.0f;

	private const string ANIMSET_CHARACTER = "Character";
	private const string ANIMSET_BALL = "Ball";

	public const string IDLE_SET = "animation_idle";
	public const string CUSTOM_SET = "animation_custom";
	public const string DEFAULT_SET = "animation_juggling";

	public const string CATEGORY_SHIRT = "shirt";
	public const string CATEGORY_SHORTS = "shorts";
	public const string CATEGORY_SOCKS = "socks";
	public const string CATEGORY_SHOES = "shoes";
	public const string CATEGORY_HEAD = "head";
	public const string CATEGORY_ACC = "acc";

	private const string DEFAULT_SHIRT = "defaultshirt";
	private const string DEFAULT_SHORTS = "defaultshorts";
	private const string DEFAULT_SOCKS = "defaultsocks";
	private const string DEFAULT_SHOES = "defaultshoes";
	
	/// <summary>
	/// These are indices into a set's clip arrays, used by playSpecificAnimation. For example,
	/// CUSTOM_CHANGE_FOOT plays element 7, so the set needs at least eight character clips.
	/// </summary>
	public const int CUSTOM_GOALKEEPER = 0;
	public const int CUSTOM_DEFENDER = 1;
	public const int CUSTOM_MIDFIELDER = 2;
	public const int CUSTOM_FORWARD = 3;
	public const int CUSTOM_INJURY_LIGHT = 4;
	public const int CUSTOM_INJURY_SEVERE = 5;
	public const int CUSTOM_CHANGE_GENERAL = 6;
	public const int CUSTOM_CHANGE_FOOT = 7;
	public const int CUSTOM_TRAINING_BORED = 8;

	// Animationset Data
	private string currentAnimation;
	/// <summary>
	/// Maps a set name to clip names in the holder's order. A null clip is kept as an empty string,
	/// so the character and ball indices stay aligned.
	/// </summary>
	private Dictionary<string, string[]> animationSetChar;
	private Dictionary<string, string[]> animationSetBall;

	public Animation charAnim;
	public Animation ballAnim;
	public Camera cam;
	public Camera anchorCam;
	public Transform anchor;

	public bool showBall = true;
	public bool isInteractive = true;

	/// <summary>
	/// NONE and CUSTOM leave playback alone each frame. IDLE re-picks idle clips on a timer, ONCE
	/// returns to idle near its clip's end, and SPECIAL alternates between the special set and
	/// idle.
	/// </summary>
	public enum ANIMATION_SET {
		NONE, IDLE, CUSTOM, SPECIAL, ONCE
	}

	private ANIMATION_SET currentSet;
	/// <summary>
	/// Seconds left until the next random pick; it is reset to a value between 5 and 10 after each
	/// idle pick.
	/// </summary>
	private float idleRandom;
	private string specialAnimationSet;
	/// <summary>
	/// In SPECIAL mode, this is true while waiting for the current clip to near its end before idle
	/// takes over.
	/// </summary>
	private bool idleTransition;
	/// <summary>
	/// Holds the standalone accessory object, which the accessory equip writes through a ref;
	/// removeEquip destroys it.
	/// </summary>
	private GameObject addedAcc;

	// Part Model
	public SkinnedMeshRenderer baseHair;
	public SkinnedMeshRenderer baseHead;
	public SkinnedMeshRenderer baseBody;

	public SkinnedMeshRenderer extShirt;
	public SkinnedMeshRenderer extShorts;

	public SkinnedMeshRenderer eqpShirt;
	public SkinnedMeshRenderer eqpShorts;
	public SkinnedMeshRenderer eqpSocks;
	public SkinnedMeshRenderer eqpShoes;
	public SkinnedMeshRenderer eqpAcc;
	public SkinnedMeshRenderer eqpHead;

	public SkinnedMeshRenderer ball;

	// Flag
	public bool setDefault = false;

	// mouse drag
	private bool isDrag = false;
	/// <summary>
	/// Mouse X and local Euler angles are captured when a drag starts. Each frame's rotation is
	/// computed from these values, not accumulated.
	/// </summary>
	private float startMousePosX;
	private Vector3 curRot;

	public static MannequinModel GenerateModel(Transform parent, Transform anchor, Camera anchorCam, int cameraDepth) {
		GameObject mannequinBase = UtilGeneral.ShowPrefab("00 Prefab/Shared/Mannequin - Base", parent);
		Transform modelContainer = mannequinBase.transform.Find("Model Container");
		Camera cam = mannequinBase.transform.GetComponentInChildren<Camera>();
		Light light = mannequinBase.transform.GetComponentInChildren<Light>();
		// The mask contains only the parent's layer, so the rig's camera and light affect only
		// that layer; for example, layer 5 gives mask 32.
		int layer = (1 << parent.gameObject.layer);
		cam.cullingMask = layer;
		light.cullingMask = layer;
		// A depth of -1 keeps the prefab's camera depth.
		if(cameraDepth != -1) {
			cam.depth = cameraDepth;
		}

		MannequinModel mannequin = UtilGeneral.ShowPrefab("00 Prefab/Shared/Mannequin - Model", modelContainer).GetComponent<MannequinModel>();
		mannequin.cam = cam;
		mannequin.anchor = anchor;
		mannequin.anchorCam = anchorCam;
		// cam must be assigned before this call, because resetPosition converts points through it.
		mannequin.resetPosition();

		return mannequin;
	}

	void Awake() {
		animationSetChar = new Dictionary<string, string[]>();
		animationSetBall = new Dictionary<string, string[]>();

		registerAnimationSet(IDLE_SET, IDLE_SET, WrapMode.Loop);
		registerAnimationSet(CUSTOM_SET, CUSTOM_SET, WrapMode.Loop);
		
		ball.gameObject.SetActive(showBall);

		if(setDefault) {
			// setDefault gives the model a default avatar, resets every equipment category and
			// starts idle cycling.
			changeAvatar(new BaseUser.UserAvatar());

			removeEquip(CATEGORY_SHIRT);
			removeEquip(CATEGORY_SHORTS);
			removeEquip(CATEGORY_SOCKS);
			removeEquip(CATEGORY_SHOES);
			removeEquip(CATEGORY_HEAD);
			removeEquip(CATEGORY_ACC);

			cycleSetIdle();
		}

		// Ball 1 is always loaded here, using the asset name model_Ball01.
		changeBall(1);
	}

	void Start() {
		// The coroutine yields once, so the alignment is repeated one frame after Start.
		StartCoroutine(delayResetPos());
	}

	void Update() {
		updateInteractive();
		updateAnimation();
	}

	private IEnumerator delayResetPos() {
		yield return null;
		resetPosition();
	}

	public void toggleStandaloneAcc(bool show) {
		if(addedAcc != null) {
			addedAcc.SetActive(show);
		}
	}

	public void resetPosition() {
		resetPosition(anchorCam, anchor);
	}

	public void resetPosition(Camera targetCamera, Transform targetAnchor) {
		if(targetCamera != null && targetAnchor != null) {
			// Maps the model's position through its own camera's viewport into the target camera's
			// world, swaps in the anchor's x, then maps back. Only the horizontal placement
			// changes; the viewport y and depth carry over unchanged.
			Vector3 worldPosition = targetCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(transform.position));
			if(worldPosition.x != targetAnchor.position.x) {
				worldPosition.x = targetAnchor.position.x;
				transform.position = cam.ViewportToWorldPoint(targetCamera.WorldToViewportPoint(worldPosition));
			}
		}
	}

	private void updateInteractive() {
		if(isInteractive && cam != null) {
			if(Input.GetMouseButtonDown(0)) {
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)) {
					// A drag starts only when the ray's first hit is this object's own collider.
					if(hit.transform.gameObject == gameObject) {
						isDrag = true;
						startMousePosX = Input.mousePosition.x;
						curRot = gameObject.transform.localRotation.eulerAngles;
					}
				} 
			} 
			else if(Input.GetMouseButtonUp(0)) {
				isDrag = false;
			}


			if(isDrag && Input.GetMouseButton(0)) {
				// Rotation is yaw only, with the pixel delta divided by pi as degrees. For
				// example, dragging 100 pixels left turns the model by about 31.8 degrees.
				float deltaMousePosX = startMousePosX - Input.mousePosition.x;
				Vector3 newRot = new Vector3(0f, deltaMousePosX / Mathf.PI, 0f);
				Quaternion newRotation = Quaternion.Euler(curRot + newRot);
				gameObject.transform.localRotation = newRotation;
			}
		}
	}
	
	/// <summary>
	/// Clothing categories fall back to their default items, while head and accessory are hidden
	/// instead. The standalone accessory is destroyed, and an unknown category does nothing.
	/// </summary>
	public void removeEquip(string category) {
		switch(category) {
		case CATEGORY_SHIRT:
			changeEquip(DEFAULT_SHIRT, category);
			break;

		case CATEGORY_SHORTS:
			changeEquip(DEFAULT_SHORTS, category);
			break;

		case CATEGORY_SOCKS:
			changeEquip(DEFAULT_SOCKS, category);
			break;

		case CATEGORY_SHOES:
			changeEquip(DEFAULT_SHOES, category);
			break;

		case CATEGORY_HEAD:
			getMeshRenderer(CATEGORY_HEAD).gameObject.SetActive(false);
			break;

		case CATEGORY_ACC:
			if(addedAcc != null) {
				Destroy(addedAcc);
				addedAcc = null;
			}
			getMeshRenderer(CATEGORY_ACC).gameObject.SetActive(false);
			break;
		}
	}

	public void changeBall(int ballID) {
		string ballItemID = string.Format("model_Ball{0:00}", ballID);

		PartModelBase _ball = DiskAssetsManager.GetContentEquipment(ballItemID).GetComponent<PartModelBase>();
		_ball.switchPart(ball);
	}

	/// <summary>
	/// A non-null entry equips that item, with its category looked up from the item ID; a null
	/// entry resets the key's category.
	/// </summary>
	public void changeEquip(Dictionary<string, BaseUser.UserEquipped> userEquipment) {
		foreach(KeyValuePair<string, BaseUser.UserEquipped> keyVal in userEquipment) {
			if(keyVal.Value != null) {
				changeEquip(keyVal.Value.itemID);
			}else {
				removeEquip(keyVal.Key);
			}
		}
	}

	/// <summary>
	/// Works like the overload above, except that a null or empty item ID resets the category.
	/// </summary>
	public void changeEquip(Dictionary<string, string> userEquipment) {
		foreach(KeyValuePair<string, string> keyVal in userEquipment) {
			if(!string.IsNullOrEmpty(keyVal.Value)) {
				changeEquip(keyVal.Value);
			}else {
				removeEquip(keyVal.Key);
			}
		}
	}

	public void changeEquip(string itemID) {
		string category = EquipmentAction.GetInstance().getEquipmentCategory(itemID);
		changeEquip(itemID, category);
	}
	
	public void changeEquip(string itemID, string category) {
		SkinnedMeshRenderer meshRenderer = getMeshRenderer(category);
		// The asset name is the item ID with a model_ prefix.
		string itemIDModel = string.Format("model_{0}", itemID);

		meshRenderer.gameObject.SetActive(true);

		PartModelEquip partModel = DiskAssetsManager.GetContentEquipment(itemIDModel).GetComponent<PartModelEquip>();

		// Shirt and shorts pass their skin extension object and the accessory passes addedAcc
		// itself, so switchEquip can write to that field. Other categories pass null.
		GameObject extraObject = null;
		switch(category) {
		case CATEGORY_SHIRT:
			extraObject = extShirt.gameObject;
			partModel.switchEquip(meshRenderer, ref extraObject);
			break;

		case CATEGORY_SHORTS:
			extraObject = extShorts.gameObject;
			partModel.switchEquip(meshRenderer, ref extraObject);
			break;

		case CATEGORY_ACC:
			partModel.switchEquip(meshRenderer, ref addedAcc);
			break;

		default:
			partModel.switchEquip(meshRenderer, ref extraObject);
			break;
		}
	}

	public void changeAvatar(BaseUser.UserAvatar avatar) {
		int hair = avatar.hair;
		int head = avatar.head;
		int skinColor = avatar.skincolor;
		int hairColor = avatar.haircolor;

		// Indices are zero-padded to two digits; for example, hair 3 with hair colour 12 gives
		// model_Hair03 and mat_hair03_color12. Skin colour selects both the head and body
		// materials, and the body material also goes on the shirt and shorts skin extensions.
		string hairMesh = string.Format("model_Hair{0:00}", hair);
		string headMesh = string.Format("model_Head{0:00}", head);
		string hairMat = string.Format("mat_hair{0:00}_color{1:00}", hair, hairColor);
		string headMat = string.Format("mat_head{0:00}_color{1:00}", head, skinColor);
		string bodyMat = string.Format("mat_base{0:00}", skinColor);

		switchPart(baseHair, hairMesh, hairMat);
		switchPart(baseHead, headMesh, headMat);
		switchMaterial(baseBody, bodyMat);
		switchMaterial(extShirt, bodyMat);
		switchMaterial(extShorts, bodyMat);
	}

	public bool isAnimationSetPlaying() {
		// True for CUSTOM, SPECIAL and ONCE.
		return currentSet != ANIMATION_SET.NONE && currentSet != ANIMATION_SET.IDLE;
	}

	/// <summary>
	/// Applies the layer to the transform and every descendant, depth first.
	/// </summary>
	private void setLayerRecursive(Transform trans, int layer)  {
		trans.gameObject.layer = layer;
		foreach(Transform child in trans) {
			setLayerRecursive(child, layer);
		}
	}

	private SkinnedMeshRenderer getMeshRenderer(string category) {
		switch(category) {
		case CATEGORY_SHIRT:
			return eqpShirt;

		case CATEGORY_SHORTS:
			return eqpShorts;

		case CATEGORY_SOCKS:
			return eqpSocks;

		case CATEGORY_SHOES:
			return eqpShoes;

		case CATEGORY_HEAD:
			return eqpHead;

		case CATEGORY_ACC:
			return eqpAcc;

		default:
			Debug.LogError("Invalid Item Category");
			return null;
		}
	}

	/// <summary>
	/// Resolves a category to the same extra object that changeEquip passes for it, or null.
	/// </summary>
	private void getExtra(string category, ref GameObject extraObject) {
		switch(category) {
		case CATEGORY_SHIRT:
			extraObject = extShirt.gameObject;
			break;

		case CATEGORY_SHORTS:
			extraObject = extShorts.gameObject;
			break;

		case CATEGORY_ACC:
			extraObject = addedAcc;
			break;

		case CATEGORY_SOCKS:
		case CATEGORY_SHOES:
		case CATEGORY_HEAD:
			extraObject = null;
			break;

		default:
			Debug.LogError("Invalid Item Category");
			extraObject = null;
			break;
		}
	}

	private void switchPart(SkinnedMeshRenderer part, string assetNameMesh, string assetNameMaterial) {
		PartModelBase partModel = DiskAssetsManager.GetContentEquipment(assetNameMesh).GetComponent<PartModelBase>();
		Material mat = null;
		// An empty material name passes null to switchPart.
		if(!string.IsNullOrEmpty(assetNameMaterial)) {
			mat = DiskAssetsManager.GetContentMaterial(assetNameMaterial);
		}
		partModel.switchPart(part, mat);
	}

	private void switchMaterial(SkinnedMeshRenderer part, string assetNameMaterial) {
		part.material = DiskAssetsManager.GetContentMaterial(assetNameMaterial);
	}

	/// <summary>
	/// The new renderer gets the equivalent part's bones, root bone, parent and layer, so it
	/// deforms with the same skeleton. It is reparented before the destroy, so when it sits on a
	/// child only the wrapper newPart is removed.
	/// </summary>
	public SkinnedMeshRenderer attachNewPart(GameObject newPart, SkinnedMeshRenderer partEquivalent) {
		SkinnedMeshRenderer meshRenderer = newPart.GetComponentInChildren<SkinnedMeshRenderer>();
		meshRenderer.bones = partEquivalent.bones;
		meshRenderer.rootBone = partEquivalent.rootBone;
		meshRenderer.transform.parent = partEquivalent.transform.parent;
		meshRenderer.gameObject.layer = partEquivalent.gameObject.layer;
		if(meshRenderer.gameObject != newPart) Destroy(newPart);
		return meshRenderer;
	}

	// Functional
	public void stopCycle() {
		// Clearing currentAnimation makes the next state pick a clip at once.
		currentSet = ANIMATION_SET.NONE;
		currentAnimation = string.Empty;
		Debug.Log("Stop Animation");
	}

	public void cycleSetIdle() {
		currentSet = ANIMATION_SET.IDLE;
		currentAnimation = string.Empty;
		Debug.Log("Cycle Animation Idle");
	}

	public void cycleSetSpecial(string assetName) {
		// A special set is registered on first use, with WrapMode.Once.
		if(!animationSetChar.ContainsKey(assetName)) {
			registerAnimationSet(assetName, assetName, WrapMode.Once);
		}
		currentSet = ANIMATION_SET.SPECIAL;
		specialAnimationSet = assetName;
		idleTransition = false;
		currentAnimation = string.Empty;
		Debug.Log("Cycle Animation Set: " + assetName);

		if(addedAcc != null) {
			addedAcc.GetComponent<PartModelAcc>().setSpecialMode(specialAnimationSet);
		}
	}

	/// <summary>
	/// With delayIdle, the playing clip's name is restored, so SPECIAL first waits for that clip to
	/// near its end and then plays idle. Only after idleRandom runs out does it play the special
	/// set. Without delayIdle, the special set starts on the next frame.
	/// </summary>
	public void cycleSetSpecial(string assetName, bool delayIdle) {
		string playingAnimation = currentAnimation;
		cycleSetSpecial(assetName);
		idleTransition = delayIdle;
		if(delayIdle) {
			currentAnimation = playingAnimation;
		}
	}

	public void cycleAnimationCustom(int customType, string setName) {
		currentSet = ANIMATION_SET.CUSTOM;
		playSpecificAnimation(setName, customType);
		Debug.Log("Cycle Animation Custom: " + setName + "|" + customType);
	}

	public void cycleAnimationCustom(int customType) {
		cycleAnimationCustom(customType, CUSTOM_SET);
	}

	public void playAnimationCustom(int customType, string setName) {
		currentSet = ANIMATION_SET.ONCE;
		playSpecificAnimation(setName, customType);
		Debug.Log("Play Animation Custom: " + setName + "|" + customType);
	}

	public void playAnimationCustom(int customType) {
		playAnimationCustom(customType, CUSTOM_SET);
	}

	public void playAnimationChange(string itemID) {
		string category = EquipmentAction.GetInstance().getEquipmentCategory(itemID);
		// Shoes and socks use clip index 7; every other category uses index 6.
		bool isFoot = category == CATEGORY_SHOES || category == CATEGORY_SOCKS;
		int customType = isFoot ? CUSTOM_CHANGE_FOOT : CUSTOM_CHANGE_GENERAL;

		playAnimationCustom(customType);
	}

	public string[] getAnimationName(string setName) {
		// An unregistered set name throws KeyNotFoundException.
		return animationSetChar[setName];
	}

	private void updateAnimation() {
		bool finished;
		switch(currentSet) {
		case ANIMATION_SET.NONE:
		case ANIMATION_SET.CUSTOM:
			//do nothing
			break;

		case ANIMATION_SET.IDLE:
			// The timer counts down every frame, and a pick happens when no clip is recorded or
			// the timer drops below zero.
			idleRandom -= Time.deltaTime;
			if(string.IsNullOrEmpty(currentAnimation) || idleRandom < 0f) {
				playRandomAnimation(IDLE_SET);
				idleRandom = Random.Range(MIN_IDLE_RANDOM, MAX_IDLE_RANDOM);
			}
			break;

		case ANIMATION_SET.ONCE:
			// A clip counts as finished when no name is recorded, it is not playing, or it is
			// within CROSSFADE_START of its end. For example, a 4-second clip counts as finished
			// at 3 seconds, so idle fades in before it stops.
			finished = string.IsNullOrEmpty(currentAnimation) || !charAnim.IsPlaying(currentAnimation) || charAnim[currentAnimation].time >= charAnim[currentAnimation].length - CROSSFADE_START;
			if(finished) {
				cycleSetIdle();
				playRandomAnimation(IDLE_SET);
				idleRandom = Random.Range(MIN_IDLE_RANDOM, MAX_IDLE_RANDOM);
			}
			break;

		case ANIMATION_SET.SPECIAL:
			if(idleTransition) {
				// The same finish test as ONCE, applied to the clip playing before idle takes
				// over.
				finished = string.IsNullOrEmpty(currentAnimation) || !charAnim.IsPlaying(currentAnimation) || charAnim[currentAnimation].time >= charAnim[currentAnimation].length - CROSSFADE_START;
				if(finished) {
					playRandomAnimation(IDLE_SET);
					idleRandom = Random.Range(MIN_IDLE_RANDOM, MAX_IDLE_RANDOM);
					idleTransition = false;
				}
			}else {
				idleRandom -= Time.deltaTime;
				if(string.IsNullOrEmpty(currentAnimation) || idleRandom < 0f) {
					// Playing the special clip sets idleTransition, so idle follows once that clip
					// nears its end.
					playRandomAnimation(specialAnimationSet);
					idleTransition = true;
				}
			}
			break;
		}
	}

	public void registerAnimationSet(string name, string assetName, WrapMode wrapMode) {
		AnimationHolder animList = DiskAssetsManager.GetContentScriptableObject<AnimationHolder>(assetName);
		registerAnimationSet(name, animList, wrapMode);
	}

	public void registerAnimationSet(string name, AnimationHolder animList, WrapMode wrapMode) {
		// Registering a known name does nothing, so the first wrap mode used for a set stays. The
		// wrap mode is set on the clip asset itself.
		if(!animationSetChar.ContainsKey(name)) {
			List<string> list = new List<string>();
			foreach(AnimationClip anim in animList.characterAnimation) {
				if(anim != null) {
					anim.wrapMode = wrapMode;
					list.Add(anim.name);
					charAnim.AddClip(anim, anim.name);
				}else {
					list.Add(string.Empty);
				}
			}
			animationSetChar.Add(name, list.ToArray());

			list = new List<string>();
			foreach(AnimationClip anim in animList.ballAnimation) {
				if(anim != null) {
					anim.wrapMode = wrapMode;
					list.Add(anim.name);
					ballAnim.AddClip(anim, anim.name);
				}else {
					list.Add(string.Empty);
				}
			}
			animationSetBall.Add(name, list.ToArray());
		}
	}

	private void playRandomAnimation(string setName) {
		string[] charClips = animationSetChar[setName];
		string[] ballClips = animationSetBall[setName];

		// The integer Random.Range excludes its upper bound, so i is a valid index into charClips.
		int i = Random.Range(0, charClips.Length);
		
		string charName = charClips[i];

		if(setName.Equals(IDLE_SET)) {
			charAnim.CrossFade(charName, CROSSFADE_IDLE);
		}else {
			charAnim.CrossFade(charName, CROSSFADE_TIME);
		}

		// The ball array may be shorter than the character array, so the same index is used only
		// when it exists.
		if(i < ballClips.Length) {
			ballAnim.CrossFade(ballClips[i], CROSSFADE_TIME);
		}

		// The accessory gets a generic idle cue for idle sets, and otherwise the character clip's
		// name.
		if(addedAcc != null) {
			if(setName.Equals(IDLE_SET)) {
				addedAcc.GetComponent<PartModelAcc>().playSpecialIdle();
			}else {
				addedAcc.GetComponent<PartModelAcc>().playSpecialSet(charName);
			}
		}

		currentAnimation = charName;
		Debug.Log("Playing: " + currentAnimation);
	}

	private void playSpecificAnimation(string setName, int index) {
		string[] charClips = animationSetChar[setName];
		string[] ballClips = animationSetBall[setName];

		string charName = charClips[index];
		charAnim.CrossFade(charName, CROSSFADE_TIME);

		// The ball clip is skipped when it is missing or empty, so the ball keeps its current
		// animation.
		if(index < ballClips.Length && !string.IsNullOrEmpty(ballClips[index])) {
			ballAnim.CrossFade(ballClips[index], CROSSFADE_TIME);
		}

		currentAnimation = charName;
	}
}
