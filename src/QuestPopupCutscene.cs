/*
 * Plays a scripted cutscene as a chain of events. playCutscene resets the panel and calls
 * playEvent, which takes the next event from the cutscene's list and dispatches it by type. A
 * handler either calls playEvent again at once, or adds the shared eventDelegate to an animation's
 * onFinished so the chain resumes when that animation ends. Text events instead type out in
 * FixedUpdate and wait for skipText, and time delays resume from FixedUpdate. Two background slots
 * take turns through frontBg. When the events run out or skipAnimation is called, endEvent stops
 * the cutscene music, reports analytics and invokes onFinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPopupCutscene : MonoBehaviour {
	public UIPanel cutscenePanel;

	public UIPlayAnimation[] animChar;
	public UITextureSwitcher[] bodyChar;
	public UITextureSwitcher[] faceChar;

	public UIPlayAnimation animText;
	public UILabel textTitle;
	public UILabel textContent;
	public UIPlayTween textNextButton;

	public UIPlayAnimation animInset;
	public UITextureSwitcher insetTxr;

	public UIPlayAnimation[] animBg;
	public UITextureSwitcher[] bgTxr;

	public UILabel dummyContent;

	/// <summary>
	/// Invoked once by endEvent, whether the cutscene ran out of events or was skipped.
	/// </summary>
	public EventDelegate.Callback onFinished;

	private BaseSystemCutscene cutsceneData;
	/// <summary>
	/// Index of the next event to play; playEvent post-increments it before dispatching.
	/// </summary>
	private int cutsceneProgress;

	/// <summary>
	/// Wraps playEvent; added to an animation's onFinished when an event waits for its animation.
	/// </summary>
	private EventDelegate eventDelegate;
	/// <summary>
	/// Wraps endBgChange, so the front background slot is swapped once the fade-out animation
	/// finishes.
	/// </summary>
	private EventDelegate bgDelegate;
	private BaseSystemCutscene.BaseEvent currentEvent;
	/// <summary>
	/// Characters still to be typed; null means no typing is in progress. FixedUpdate and skipText
	/// consume it.
	/// </summary>
	private List<char> queuedText;
	/// <summary>
	/// Characters added per fixed step; textCounter accumulates this budget, and dotTimeDelay holds
	/// what is still owed after a '.' (textDotDelay).
	/// </summary>
	private double textSpeed;
	private double textCounter;
	private double textDotDelay;
	private double dotTimeDelay;
	/// <summary>
	/// Seconds left before playEvent resumes the chain; 0 means no delay is running.
	/// </summary>
	private float timeDelay;
	/// <summary>
	/// Slot (0 or 1) of the background currently shown; the other slot is loaded behind it during a
	/// change.
	/// </summary>
	private int frontBg;

	/// <summary>
	/// Gate for playEvent, so animation callbacks that fire after stopAnimation or endEvent do
	/// nothing.
	/// </summary>
	private bool isPlaying;
	private bool isSkipped;

	private AudioSource textAudio;

	private void Awake() {
		// The typing sound loops while characters appear; the SFX volume is read only once, here.
		this.textAudio = GetComponent<AudioSource>();
		this.textAudio.loop = true;
		this.textAudio.volume = UserPersistence.GetInstance().soundSetting.getSfxVolume();
		this.textAudio.Stop();
	}

	/// <summary>
	/// Typewriter step: textSpeed is added to textCounter each fixed step, and each whole unit
	/// types one character. With speed 0.5 a character appears every second step; with speed 2.5
	/// the while loop types two or three per step.
	/// </summary>
	private void FixedUpdate() {
		if(this.queuedText != null) {
			if(this.queuedText.Count > 0) {
				this.textCounter += this.textSpeed;
				while(this.textCounter >= 1d && this.queuedText.Count > 0) {
					//dotTimeDelay
					if(this.dotTimeDelay > 0d) {
						// A pending dot pause is paid out of the counter before any character is
						// typed. With textDotDelay 3 and speed 1, the three steps after a '.' only
						// pay off the pause, and the next character appears on the fourth.
						if(this.textCounter > this.dotTimeDelay) {
							this.textCounter -= this.dotTimeDelay;
							this.dotTimeDelay = 0;
						} else {
							this.dotTimeDelay -= this.textCounter;
							this.textCounter = 0;
						}
					}

					// Paying the pause may leave less than one unit, so the budget is checked
					// again before a character is typed.
					if(this.textCounter >= 1d) {
						char c = this.queuedText[0];
						// A dot starts the pause and silences the typing sound; any other
						// character restarts it.
						if(c == '.') {
							this.dotTimeDelay = this.textDotDelay;

							if(this.textAudio.isPlaying) {
								this.textAudio.Stop();
							}
						} else {
							if(!this.textAudio.isPlaying) {
								this.textAudio.Play();
							}
						}

						this.textContent.text += c;
						this.queuedText.RemoveAt(0);
						this.textCounter--;
					}
				}


				// Typing is finished: the queue goes back to null and the next button appears, so
				// the chain now waits for skipText.
				if(this.queuedText.Count == 0) {
					this.queuedText = null;
					this.textNextButton.gameObject.SetActive(true);
					this.textNextButton.Play(true);
					this.textAudio.Stop();
				}
			} else {
				// Text that produced no characters ends the same way at once.
				this.queuedText = null;
				this.textNextButton.gameObject.SetActive(true);
				this.textNextButton.Play(true);
				this.textAudio.Stop();
			}
		}

		// Counts the event delay down by Time.deltaTime. A delay of 0.05 with a step of 0.02
		// leaves 0.03, then 0.01, and on the third step playEvent runs.
		if(this.timeDelay > 0) {
			if(this.timeDelay <= Time.deltaTime) {
				this.timeDelay = 0;
				this.playEvent();
			} else {
				this.timeDelay -= Time.deltaTime;
			}
		}
	}

	//stop the ongoing animation, used for end event
	public void stopAnimation() {
		// Clearing isPlaying makes any pending onFinished callback into playEvent a no-op, because
		// the delegates themselves stay on the animations.
		this.isPlaying = false;
		this.currentEvent = null;
		this.queuedText = null;
		this.timeDelay = 0;

		this.animBg[0].animation.Stop();
		this.animBg[1].animation.Stop();
		this.animChar[0].animation.Stop();
		this.animChar[1].animation.Stop();
		this.animInset.animation.Stop();
		this.animText.animation.Stop();
		this.textAudio.Stop();
	}

	/// <summary>
	/// The first events run inside initStartCutscene, before the analytics start call.
	/// </summary>
	public void playCutscene(BaseSystemCutscene cutscene) {
		this.cutsceneData = cutscene;
		this.initStartCutscene();
		UtilAnalytics.StartReadCutscene(cutscene.cutsceneId);
	}

	//used only for preview, load the background immediately
	public void previewBackground(string bgName) {
		// Shows only the front slot at full alpha with the named texture; it does not touch the
		// event chain or isPlaying.
		this.animBg[this.frontBg].gameObject.SetActive(true);
		this.animBg[1 - this.frontBg].gameObject.SetActive(false);
		bgTxr[0].GetComponent<AnimatedAlpha>().alpha =1;
		bgTxr[1].GetComponent<AnimatedAlpha>().alpha =1;

		bgTxr[this.frontBg].loadTexture(bgName);
	}

	private void initStartCutscene() {
		// Stops any cutscene that is still running, so its animations and typing cannot continue
		// into the new one.
		this.stopAnimation();
		Debug.Log("Start Cutscene : " + this.cutsceneData.title);

		this.isPlaying = true;
		this.isSkipped = false;
		this.frontBg = 0;
		this.timeDelay = 0;
		this.cutsceneProgress = 0;
		// New delegates are created for each start; handlers add them to animations' onFinished
		// lists.
		this.eventDelegate = new EventDelegate(playEvent);
		this.bgDelegate = new EventDelegate(endBgChange);

		// Initialization of animation based on current start function
		this.animChar[0].transform.position = new Vector3(-5000f, 0f,0f);
		this.animChar[1].transform.position = new Vector3(-5000f, 0f,0f);

		this.bodyChar[0].GetComponent<AnimatedColor>().color = Color.white;
		this.bodyChar[1].GetComponent<AnimatedColor>().color = Color.white;
		this.faceChar[0].GetComponent<AnimatedColor>().color = Color.white;
		this.faceChar[1].GetComponent<AnimatedColor>().color = Color.white;

		this.animText.transform.localPosition = Vector3.zero;
		this.textTitle.text = string.Empty;
		this.textTitle.gameObject.SetActive(false);
		this.textContent.text = string.Empty;
		this.textNextButton.gameObject.SetActive(false);

		this.animInset.transform.position = new Vector3(-5000f, 0f,0f);

		// Slot 0 becomes the front background, and both slots are reset to full alpha after any
		// earlier fade.
		this.animBg[this.frontBg].gameObject.SetActive(true);
		this.animBg[1 - this.frontBg].gameObject.SetActive(false);
		bgTxr[0].GetComponent<AnimatedAlpha>().alpha =1;
		bgTxr[1].GetComponent<AnimatedAlpha>().alpha =1;
		this.bgTxr[this.frontBg].loadTexture(this.cutsceneData.startBg);


		// The start music is optional; clips load from Resources under "08 Audio/".
		if(!string.IsNullOrEmpty(this.cutsceneData.startBgm)) {
			BGMControl.GetInstance().startCutsceneBGM(Resources.Load<AudioClip>("08 Audio/" + this.cutsceneData.startBgm));
		}

		this.playEvent();
	}

	//to skip text animation
	public void skipText() {
		if(this.currentEvent != null && this.currentEvent.eventType == BaseSystemCutscene.TYPE_TEXT_SHOW) {
			if(this.queuedText != null) {
				for(int i =0;i<queuedText.Count; i++) {
					this.textContent.text += this.queuedText[i];
				}
				this.queuedText = null;
				this.textNextButton.gameObject.SetActive(true);
				this.textNextButton.Play(true);
				this.textAudio.Stop();
			} else {
				this.textNextButton.gameObject.SetActive(false);
				this.playEvent();
			}
		}
	}

	//event into animation+event, and auto repeat
	private void playEvent() {
		if(this.isPlaying) {
			if(this.cutsceneProgress < this.cutsceneData.eventList.Count) {
				this.currentEvent = this.cutsceneData.eventList[this.cutsceneProgress++];
				Debug.Log("Play Event : " + this.currentEvent.eventType);

				// Animation based on event type
				switch(this.currentEvent.eventType) {
				case BaseSystemCutscene.TYPE_CHAR_ANIM:
					this.playCharAnim((BaseSystemCutscene.EventCharAnim)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_CHAR_SWITCH:
					this.playCharSwitch((BaseSystemCutscene.EventCharSwitch)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_TEXT_SHOW:
					// cutsceneProgress - 1 is the index of the event just taken, and it forms the
					// localization key.
					this.playTextShow((BaseSystemCutscene.EventTextShow)this.currentEvent, this.cutsceneProgress-1);
					break;
				case BaseSystemCutscene.TYPE_TEXT_ANIM:
					this.playTextAnim((BaseSystemCutscene.EventTextAnim)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_TEXT_CLEAR:
					this.playTextClear((BaseSystemCutscene.EventTextClear)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_INSET_ANIM:
					this.playInsetAnim((BaseSystemCutscene.EventInsetAnim)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_BG_CHANGE:
					this.playBgChange((BaseSystemCutscene.EventBgChange)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_TIME_DELAY:
					this.playTimeDelay((BaseSystemCutscene.EventTimeDelay)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_BGM_SWITCH:
					this.playBGMSwitch((BaseSystemCutscene.EventSound)this.currentEvent);
					break;
				case BaseSystemCutscene.TYPE_SFX_PLAY:
					this.playSFX((BaseSystemCutscene.EventSound)this.currentEvent);
					break;
				default:
					//For any errors in the future JSON data, should go here and skips instead of get stuck in the cutscene
					Debug.Log("[SKIP] Cutscene Event : Unknown Event Type [" + this.currentEvent.eventType +"]");
					playEvent();
					break;
				}
			} else {
				// End Cutscene
				this.endEvent();
			}
		}
	}

	/// <summary>
	/// charNumber selects the character slot. Mirroring negates x and flips the x scale: charPos
	/// (100, -20) becomes (-100, -20) with scale (-1, 1, 1). An empty charName or charFace keeps
	/// that part's current texture and placement.
	/// </summary>
	private void playCharAnim(BaseSystemCutscene.EventCharAnim evt) {
		int charIndex = evt.charNumber;

		if(!string.IsNullOrEmpty(evt.charName)) {
			this.bodyChar[charIndex].loadTexture(evt.charName);
			if(evt.mirror) {
				this.bodyChar[charIndex].transform.localPosition = new Vector3(0f-evt.charPos[0], evt.charPos[1],0f);
				this.bodyChar[charIndex].transform.localScale = new Vector3(-1f, 1f,1f);
			} else {
				this.bodyChar[charIndex].transform.localPosition = new Vector3(evt.charPos[0], evt.charPos[1],0f);
				this.bodyChar[charIndex].transform.localScale = Vector3.one;
			}

			UITexture sprite = this.bodyChar[charIndex].GetComponent<UITexture>();
			sprite.width = evt.charSize[0];
			sprite.height = evt.charSize[1];
		}

		if(!string.IsNullOrEmpty(evt.charFace)) {
			this.faceChar[charIndex].loadTexture(evt.charFace);
			if(evt.mirror) {
				this.faceChar[charIndex].transform.localPosition = new Vector3(0f-evt.facePos[0], evt.facePos[1],0f);
				this.faceChar[charIndex].transform.localScale = new Vector3(-1f, 1f,1f);
			} else {
				this.faceChar[charIndex].transform.localPosition = new Vector3(evt.facePos[0], evt.facePos[1],0f);
				this.faceChar[charIndex].transform.localScale = Vector3.one;
			}

			UITexture sprite = this.faceChar[charIndex].GetComponent<UITexture>();
			sprite.width = evt.faceSize[0];
			sprite.height = evt.faceSize[1];
		}

		//force enable
		this.animChar[charIndex].GetComponent<AnimatedAlpha>().alpha = 1;

		// Refreshes the panel after the texture and alpha changes, before the animation starts.
		this.cutscenePanel.Refresh();

		// animName must be a clip on that character's Animation component; its speed is set before
		// Play.
		this.animChar[charIndex].animation[evt.animName].speed = (float)evt.animSpeed;
		this.animChar[charIndex].clipName = evt.animName;
		// Clearing first keeps delegates from an earlier event from firing again.
		this.animChar[charIndex].onFinished.Clear();
		// With animWait the chain resumes when the clip finishes; otherwise the next event starts
		// while the clip is still playing.
		if(evt.animWait) {
			this.animChar[charIndex].onFinished.Add(eventDelegate);
			this.animChar[charIndex].Play(true, false);
		} else {
			this.animChar[charIndex].Play(true, false);
			this.playEvent();
		}
	}

	/// <summary>
	/// Same placement rules as playCharAnim, but without the alpha reset or an animation.
	/// </summary>
	private void playCharSwitch(BaseSystemCutscene.EventCharSwitch evt) {
		int charIndex = evt.charNumber;

		if(!string.IsNullOrEmpty(evt.charName)) {
			this.bodyChar[charIndex].loadTexture(evt.charName);
			if(evt.mirror) {
				this.bodyChar[charIndex].transform.localPosition = new Vector3(0f-evt.charPos[0], evt.charPos[1],0f);
				this.bodyChar[charIndex].transform.localScale = new Vector3(-1f, 1f,1f);
			} else {
				this.bodyChar[charIndex].transform.localPosition = new Vector3(evt.charPos[0], evt.charPos[1],0f);
				this.bodyChar[charIndex].transform.localScale = Vector3.one;
			}

			UITexture sprite = this.bodyChar[charIndex].GetComponent<UITexture>();
			sprite.width = evt.charSize[0];
			sprite.height = evt.charSize[1];
		}

		if(!string.IsNullOrEmpty(evt.charFace)) {
			this.faceChar[charIndex].loadTexture(evt.charFace);
			if(evt.mirror) {
				this.faceChar[charIndex].transform.localPosition = new Vector3(0f-evt.facePos[0], evt.facePos[1],0f);
				this.faceChar[charIndex].transform.localScale = new Vector3(-1f, 1f,1f);
			} else {
				this.faceChar[charIndex].transform.localPosition = new Vector3(evt.facePos[0], evt.facePos[1],0f);
				this.faceChar[charIndex].transform.localScale = Vector3.one;
			}

			UITexture sprite = this.faceChar[charIndex].GetComponent<UITexture>();
			sprite.width = evt.faceSize[0];
			sprite.height = evt.faceSize[1];
		}

		// no animation for instant switch, do next evt right away
		playEvent();
	}

	/// <summary>
	/// shownTitle and shownText only act as flags; the shown strings come from Localization under
	/// keys built from the cutscene id and this event's index, such as "Cutscene - {id} - 4 -
	/// Text". The method does not call playEvent, so the chain waits for typing to finish and for
	/// skipText.
	/// </summary>
	private void playTextShow(BaseSystemCutscene.EventTextShow evt, int eventIdx) {
		this.textTitle.text = string.IsNullOrEmpty(evt.shownTitle) ? string.Empty : Localization.Get(string.Format("Cutscene - {0} - {1} - Title", this.cutsceneData.cutsceneId, eventIdx));
		this.textTitle.gameObject.SetActive(!string.IsNullOrEmpty(evt.shownTitle));

		this.textContent.text = string.Empty;
		this.dotTimeDelay = 0;
		this.textCounter = 0;
		this.textSpeed = evt.textSpeed;
		this.textDotDelay = evt.dotDelay;
		// The text is word-wrapped into lines before it is queued for typing.
		this.queuedText = getQueuedText(string.IsNullOrEmpty(evt.shownText) ? string.Empty : Localization.Get(string.Format("Cutscene - {0} - {1} - Text", this.cutsceneData.cutsceneId, eventIdx)));
		this.textAudio.Play();
	}

	private void playTextAnim(BaseSystemCutscene.EventTextAnim evt) {
		this.animText.animation[evt.animName].speed = (float)evt.animSpeed;
		this.animText.clipName = evt.animName;
		this.animText.onFinished.Clear();
		if(evt.animWait) {
			this.animText.onFinished.Add(eventDelegate);
			this.animText.Play(true, false);
		} else {
			this.animText.Play(true, false);
			this.playEvent();
		}
	}

	private void playTextClear(BaseSystemCutscene.EventTextClear evt) {
		this.textContent.text = string.Empty;
		// Body text is always cleared; the title is hidden only when clearTitle is set.
		if(evt.clearTitle) {
			this.textTitle.text = string.Empty;
			this.textTitle.gameObject.SetActive(false);
		}
		this.playEvent();
	}

	private void playInsetAnim(BaseSystemCutscene.EventInsetAnim evt) {
		if(!string.IsNullOrEmpty(evt.insetName)) {
			this.insetTxr.loadTexture(evt.insetName);
			this.insetTxr.GetComponent<AnimatedAlpha>().alpha = 1;
			this.cutscenePanel.Refresh();
		}

		// Center, left and right use fixed local positions; any other value keeps the inset where
		// it was.
		switch(evt.insetPosition) {
		case BaseSystemCutscene.POSITION_CENTER:
			this.animInset.transform.localPosition = new Vector3(0, 57,0);
			break;
		case BaseSystemCutscene.POSITION_LEFT:
			this.animInset.transform.localPosition = new Vector3(-276, 57,0);
			break;
		case BaseSystemCutscene.POSITION_RIGHT:
			this.animInset.transform.localPosition = new Vector3(276, 57,0);
			break;
		}

		this.animInset.animation[evt.animName].speed = (float)evt.animSpeed;
		this.animInset.clipName = evt.animName;
		this.animInset.onFinished.Clear();
		if(evt.animWait) {
			this.animInset.onFinished.Add(eventDelegate);
			this.animInset.Play(true, false);
		} else {
			this.animInset.Play(true, false);
			this.playEvent();
		}
	}

	/// <summary>
	/// The new background loads into the hidden slot. Depth 16 keeps the current front above it
	/// (depth 15), so it shows through as the front fades out.
	/// </summary>
	private void playBgChange(BaseSystemCutscene.EventBgChange evt) {
		int nextBg = 1 - this.frontBg;
		this.animBg[nextBg].gameObject.SetActive(true);
		this.bgTxr[nextBg].loadTexture(evt.bgNext);

		//amke sure there is no fade in
		this.bgTxr[nextBg].GetComponent<AnimatedAlpha>().alpha =1;

		this.cutscenePanel.Refresh();

		this.bgTxr[this.frontBg].GetComponent<UITexture>().depth = 16;
		this.bgTxr[nextBg].GetComponent<UITexture>().depth = 15;

		if(evt.bgFade) {
			this.animBg[this.frontBg].animation["quest_cutscene_background_out_01"].speed = (float)evt.animSpeed;
			this.animBg[this.frontBg].clipName = "quest_cutscene_background_out_01";
			this.animBg[this.frontBg].onFinished.Clear();
			// bgDelegate is added whether or not the event waits, so the slot swap happens when
			// the fade ends. When the event waits, the swap runs before the next event.
			this.animBg[this.frontBg].onFinished.Add(bgDelegate);
			if(evt.animWait) {
				this.animBg[this.frontBg].onFinished.Add(eventDelegate);
				this.animBg[this.frontBg].Play(true, false);
			} else {
				this.animBg[this.frontBg].Play(true, false);
				this.playEvent();
			}
		} else {
			// no animation for instant switch, do next evt right away
			this.endBgChange();
			this.playEvent();
		}
	}

	/// <summary>
	/// Does not call playEvent; FixedUpdate resumes the chain once timeDelay has run down.
	/// </summary>
	private void playTimeDelay(BaseSystemCutscene.EventTimeDelay evt) {
		this.timeDelay = (float)evt.delay;
	}

	private void playBGMSwitch(BaseSystemCutscene.EventSound evt) {
		AudioClip clip = Resources.Load<AudioClip>("08 Audio/" + evt.audioClip);
		BGMControl.GetInstance().startCutsceneBGM(clip);
		this.playEvent();
	}

	private void playSFX(BaseSystemCutscene.EventSound evt) {
		AudioClip clip = Resources.Load<AudioClip>("08 Audio/" + evt.audioClip);
		// The clip plays through NGUITools, and the chain continues without waiting for it to end.
		NGUITools.PlaySound(clip);
		this.playEvent();
	}

	/// <summary>
	/// Hides the old front slot and flips the index (0 becomes 1, 1 becomes 0), so the loaded slot
	/// is now the front.
	/// </summary>
	private void endBgChange() {
		this.animBg[this.frontBg].gameObject.SetActive(false);
		this.frontBg = 1 - this.frontBg;
	}

	private void endEvent() {
		// Reports whether the cutscene was skipped, then resets the flag for the next run.
		UtilAnalytics.EndReadCutscene(isSkipped);
		BGMControl.GetInstance().stopCutsceneBGM();

		//raise flag to stop playing
		this.isPlaying = false;
		isSkipped = false;

		if(this.onFinished != null)
			this.onFinished.Invoke();
	}

	public void skipAnimation() {
		// The flag is set before endEvent so analytics records a skip, and stopAnimation runs
		// first so no further events play.
		isSkipped = true;
		this.stopAnimation();
		this.endEvent();
	}

	// word wrapper for queued text
	private List<char> getQueuedText(string shownText) {
		string[] split = shownText.Split(' ');
		string queuedText = split[0];
		string dummy = split[0];
		for(int i =1;i<split.Length;i++) {
			dummy = dummy + ' ' + split[i];
			this.dummyContent.text= dummy;
			// The comparison is strict, so a line exactly as wide as textContent also wraps.
			if(this.dummyContent.width < this.textContent.width) {
				queuedText = queuedText + ' ' + split[i];
			} else {
				queuedText = queuedText + '\n' + split[i];
				dummy = split[i];
			}
		}


		// An empty input splits to one empty word and returns an empty list, which FixedUpdate
		// ends at once.
		return new List<char>(queuedText.ToCharArray());
	}

	private void editorLog(string message) {
	}
}
