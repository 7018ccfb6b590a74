/*
 * Drives one side-job card in the side-job menu, showing exactly one of three blocks. The card is
 * locked while the user's generation is below the job's unlock generation, ongoing while a job
 * with the same code is in the user's active jobs, and active otherwise. setSidejob picks the
 * block and records the state and the job code. While the state is ongoing, updateTime refreshes
 * the timer, live score and progress bar each time the menu passes it a new timestamp. The live
 * score comes from getScore, which replays seeded per-interval points and scales the elapsed share
 * to the job's final score.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class SidejobContent : MonoBehaviour
{
	/// <summary>
	/// Display states stored in state; STATE_NONE is the value before setSidejob has run once.
	/// </summary>
	private const int STATE_NONE = 0;
	private const int STATE_ACTIVE = 1;
	private const int STATE_ONGOING = 2;
	private const int STATE_LOCK = 3;
	
	public GameObject blockActive;
	public GameObject blockOngoing;
	public GameObject blockLocked;
	
	public UIButton actionButton;
	
	public UILabel activeNameLabel;
	public UISprite[] costSprites;
	public UILabel[] costLabels;
	public UITextureSwitcher iconTexture;
	public UISprite progressSprite;
	public UILabel levelLabel;
	public UILabel timeLabel;
	public UISprite[] resultSprites;
	public UILabel recordLabel;
	public UILabel descLabel;
	
	public UILabel ongoingNameLabel;
	public UILabel ongoingTimeLabel;
	public UILabel ongoingInfoLabel;
	public UILabel ongoingProgressLabel;
	public UISprite ongoingProgressSprite;
	public UITextureSwitcher ongoingTexture;
	public UIPlayAnimation ongoingAnim;
	
	public UILabel lockedLevelLabel;
	
	
	/// <summary>
	/// Holds the state chosen by the last setSidejob. updateTime acts only on STATE_ONGOING, and
	/// setSidejob reads it to tell whether the card is moving from active to ongoing.
	/// </summary>
	private int state = 0;
	private bool isInit = false;
	
	/// <summary>
	/// Length of one scoring tick used by getScore, read from the side-job config in initialize.
	/// </summary>
	private int progressInterval;
	
	/// <summary>
	/// Job code of the card, set by setSidejob and read by SidejobMenuMain.confirmSidejob from the
	/// pressed button's object.
	/// </summary>
	[HideInInspector] public string code;
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer()
	{
		activeNameLabel.registerToUtilLocalizer(false);
		levelLabel.registerToUtilLocalizer(false);
		timeLabel.registerToUtilLocalizer(false);
		recordLabel.registerToUtilLocalizer(false);
		descLabel.registerToUtilLocalizer(false);
		ongoingNameLabel.registerToUtilLocalizer(false);
		ongoingTimeLabel.registerToUtilLocalizer(false);
		ongoingInfoLabel.registerToUtilLocalizer(false);
		ongoingProgressLabel.registerToUtilLocalizer(false);
		lockedLevelLabel.registerToUtilLocalizer(false);
		foreach (UILabel l in costLabels)
			l.registerToUtilLocalizer(false);
	}
	
	void Awake()
	{
		initialize();
	}
	
	/// <summary>
	/// Guarded by isInit so that Awake and setSidejob can both call it; whichever runs first loads
	/// the interval.
	/// </summary>
	private void initialize()
	{
		if (!isInit)
		{
			progressInterval = SystemConfig.GetInstance().config.confActivity.sidejobs.progress_interval;
			isInit = true;
		}
	}
	
	public void updateTime(int currTime)
	{
		if (state == STATE_ONGOING)
		{
			BaseUserSelf.QuestActiveJob job = getOngoingJob(code);
			// The timer and score are shown only before completion; once complete is reached, or
			// the job is gone, the labels are blanked and the bar is shown full.
			if (job != null && job.complete > currTime)
			{
				ongoingTimeLabel.text = UtilTime.GetFormattedTimeLeft(job.complete - currTime, UtilTime.TimeFormat.TIMELEFT);
				ongoingProgressLabel.text = string.Format(Localization.Get("1501 Content Active - Scoring " + code), UtilTextFormat.FormatNumber(getScore(job, currTime)));
				// Elapsed fraction of the job, e.g. start 1000, complete 1600 and currTime 1300
				// give 300 / 600 = 0.5.
				ongoingProgressSprite.fillAmount = (currTime - job.start) / (float)(job.complete - job.start);
			}
			else
			{
				ongoingTimeLabel.text = string.Empty;
				ongoingProgressLabel.text = string.Empty;
				ongoingProgressSprite.fillAmount = 1;
			}
		}
	}
	
	public void setSidejob(BaseSystemConfig.ActivitySidejobs confSidejob, BaseSystemConfig.SideJobData data)
	{
		initialize();
		
		UserSelf user = UserSelf.GetInstance();
		code = data.code;
		
		// disable button first
		actionButton.isEnabled = false;
		
		if (user.generation < data.unlockGen)
		{
			blockActive.SetActive(false);
			blockOngoing.SetActive(false);
			blockLocked.SetActive(true);
			
			lockedLevelLabel.text = string.Format(Localization.Get("1505 Content Locked - Info"), UtilTextFormat.FormatNumber(data.unlockGen));
			
			state = STATE_LOCK;
		}
		else if (getOngoingJob(code) != null)
		{
			blockActive.SetActive(false);
			blockOngoing.SetActive(true);
			blockLocked.SetActive(false);
			
			ongoingNameLabel.text = Localization.Get("1501 Sidejob - Name " + data.code);
			// Random.Range with ints excludes the upper bound, so one of five info texts (0 to 4)
			// is picked each time.
			ongoingInfoLabel.text = Localization.Get("1501 Content Ongoing - Text " + code + " " + UnityEngine.Random.Range(0, 5));
			ongoingTexture.loadTexture("sidejob_" + data.code);
			
			// When an active card turns ongoing, the active block is shown again and the animation
			// is played on top of the ongoing block.
			if (state == STATE_ACTIVE)
			{
				blockActive.SetActive(true);
				ongoingAnim.Play(true, false);
			}
			
			state = STATE_ONGOING;
			// Fills the ongoing labels at once instead of waiting for the next timestamp change in
			// the menu.
			updateTime(UtilTime.GetCurrentTimestamp());
		}
		else
		{
			blockActive.SetActive(true);
			blockOngoing.SetActive(false);
			blockLocked.SetActive(false);
			actionButton.isEnabled = true;
			
			activeNameLabel.text = Localization.Get("1501 Sidejob - Name " + data.code);
			
			int i = 0;
			
			// costs
			BaseSystemConfig.SideJobData confJob = SidejobMenuMain.GetSidejobData(code, confSidejob);
			// Each cost entry fills the next icon and label slot; the loop after it hides the
			// slots left over up to index 2, so the cost arrays are used as three slots.
			foreach (var cost in data.cost)
			{
				// The displayed value is the same generation-scaled cost that confirmSidejob
				// checks and doSideJob deducts.
				int value = SidejobMenuMain.GetSidejobCost(cost.Value, user, confJob);
				
				costSprites[i].gameObject.SetActive(true);
				costLabels[i].gameObject.SetActive(true);
				
				costSprites[i].spriteName = getCostIcon(cost.Key);
				costLabels[i].text = UtilTextFormat.FormatNumber(value);
				
				i++;
			}
			
			// unused (not set)
			for (; i < 3; i++)
			{
				costSprites[i].gameObject.SetActive(false);
				costLabels[i].gameObject.SetActive(false);
			}
			
			iconTexture.loadTexture("sidejob_icon_" + data.code);
			
			// A job the user has never done gets a fresh record, so level, progress and high score
			// show its default values.
			BaseUserSelf.QuestSidejob record;
			if (user.recordjobs.ContainsKey(data.code))
				record = user.recordjobs[data.code];
			else
				record = new BaseUserSelf.QuestSidejob();
			
			// Progress toward the next job level, e.g. modNextJobLvl 5 and level 2 give a maximum
			// of 10, and 4 jobs done fill 0.4 of the bar.
			int maxprogress = confSidejob.modNextJobLvl * record.level;
			float progress = record.numdone / (float)maxprogress;
			
			progressSprite.fillAmount = progress;
			levelLabel.text = string.Format(Localization.Get("1505 Content Active - Level"), UtilTextFormat.FormatNumber(record.level));
			timeLabel.text = UtilTime.GetFormattedTimeLeft(data.duration, UtilTime.TimeFormat.TIMELEFT);

			i = 0;
			
			// rewards
			if (data.baseRewards.gold > 0 && i < resultSprites.Length)
			{
				resultSprites[i].gameObject.SetActive(true);
				resultSprites[i].spriteName = "home_icon_gold_01";
				i++;
			}
			if (data.baseRewards.cash > 0 && i < resultSprites.Length)
			{
				resultSprites[i].gameObject.SetActive(true);
				resultSprites[i].spriteName = "home_icon_money_01";
				i++;
			}
			if (data.baseRewards.reputation > 0 && i < resultSprites.Length)
			{
				resultSprites[i].gameObject.SetActive(true);
				resultSprites[i].spriteName = "home_icon_fame_01";
				i++;
			}
			if (data.baseRewards.exp > 0 && i < resultSprites.Length)
			{
				resultSprites[i].gameObject.SetActive(true);
				resultSprites[i].spriteName = "home_icon_xp_01";
				i++;
			}
			
			// unused (not set)
			for (; i < resultSprites.Length; i++)
			{
				resultSprites[i].gameObject.SetActive(false);
			}
			
			// The high score is formatted with the job's own scoring text and then placed inside
			// the record text.
			string hscore = string.Format(Localization.Get("1501 Content Active - Scoring " + code), UtilTextFormat.FormatNumber(record.hscore));
			recordLabel.text = string.Format(Localization.Get("1501 Content Active - Record"), hscore);
			descLabel.text = Localization.Get("1501 Content Active - Description " + code);
			
			state = STATE_ACTIVE;
		}
	}
	
	public void hideActive()
	{
		blockActive.SetActive(false);
	}
	
	/// <summary>
	/// Maps a cost key to its icon sprite; an unknown key gives an empty sprite name.
	/// </summary>
	private string getCostIcon(string costKey)
	{
		switch (costKey)
		{
		case "cash":
			return "home_icon_money_01";
		case "energy":
			return "home_icon_energy_01";
		case "condition":
			return "home_icon_cnd_01";
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Linear search of the user's active jobs by code; returns null when none matches.
	/// </summary>
	private BaseUserSelf.QuestActiveJob getOngoingJob(string jobCode)
	{
		foreach (BaseUserSelf.QuestActiveJob job in UserSelf.GetInstance().activejobs)
			if (job.code.Equals(jobCode))
				return job;
		
		return null;
	}
	
	/// <summary>
	/// Regenerates the tick points from the job's progressSeed, so the same seed gives the same
	/// points on every call. The points up to currTime are summed, with a partial tick counted pro
	/// rata, and the total is scaled to finalScore.
	/// </summary>
	private int getScore(BaseUserSelf.QuestActiveJob sidejob, int currTime)
	{
		FSRandom r = UtilRandomizer.GetNewFSRandomInstance(sidejob.progressSeed, 0);
		
		int dur = sidejob.complete - sidejob.start;
		// Number of ticks, rounded up, e.g. a duration of 600 with an interval of 100 gives 6
		// ticks, and 650 gives 7.
		int maxtick = Mathf.CeilToInt(dur / (float)progressInterval);
		
		// score synchronized with server
		float[] tick = new float[maxtick];
		int sum_tick = 0;
		for (int i=0; i<maxtick; i++)
		{
			int score = r.Next(100);
			tick[i] = score;
			sum_tick += score;
		}
		
		// calculate the actual
		float actualTick = 0;
		// With start 0, interval 100 and currTime 250, ticks 0 and 1 (ending at 100 and 200) count
		// fully. Tick 2 ends at 300, so it counts (250 - 200) / 100 = 0.5 of its points and the
		// loop stops.
		for (int i=0; i<maxtick; i++)
		{
			float point = tick[i];
			int t = sidejob.start + (progressInterval * (i + 1));
			if (t < currTime)
			{
				actualTick += point;
			}
			else
			{
				if (t > sidejob.complete)
					t = sidejob.complete;
				float ratio = (currTime - (t - progressInterval)) / (float)progressInterval;
				float actualscore = point * ratio;
				actualTick += actualscore;
				
				break;
			}
		}
		
		// Elapsed points as a share of all points, times finalScore, rounded down; it reaches
		// finalScore only when every tick has fully elapsed.
		return Mathf.FloorToInt((actualTick * sidejob.finalScore) / sum_tick);
	}
}
