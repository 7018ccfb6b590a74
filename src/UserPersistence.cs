/*
 * Keeps per-user game state in Unity PlayerPrefs, stored as JSON with one fixed key per section
 * class. Each nested section derives from BasePersistence<T>, which maps the concrete type to its
 * key, loads it by deserializing the stored string or by building a fresh instance, and writes
 * itself back through saveData. UserPersistence is a lazily created singleton whose default
 * constructor loads twelve sections, while the device binding section is held in its own static
 * singleton. Section setters save at once: saveData(false) flushes PlayerPrefs directly, and
 * saveData(true) goes through SetPersistanceChange, which raises the "persist_change" flag and
 * then flushes. On the home screen scene that flag is hidden from IsPersistanceChange until
 * PassPersistanceDelay or savePersistence clears the delay.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
public class UserPersistence
{
	/// <summary>
	/// The self-referencing constraint lets the static members below create and deserialize the
	/// concrete subclass, so each section class is its own T.
	/// </summary>
	public abstract class BasePersistence<T> where T : UserPersistence.BasePersistence<T>, new()
	{
		protected BasePersistence() { }

		/// <summary>
		/// Returns the stored section if its key exists, otherwise a new instance built by the
		/// public parameterless constructor, so a first run gets the constructor's defaults.
		/// </summary>
		public static T GetPersistence()
		{
			string prefKey = BasePersistence<T>.GetPrefKey();
			if (PlayerPrefs.HasKey(prefKey))
			{
				return JsonConvert.DeserializeObject<T>(PlayerPrefs.GetString(prefKey));
			}
			return Activator.CreateInstance<T>();
		}
		/// <summary>
		/// Every section class must have a branch here. A type with no branch throws from both
		/// GetPersistence and saveData, so adding a section class needs a new key here as well.
		/// </summary>
		public static string GetPrefKey()
		{
			if (typeof(T) == typeof(UserPersistence.UserMail))
			{
				return "user_maildata";
			}
			if (typeof(T) == typeof(UserPersistence.UserSound))
			{
				return "user_sound";
			}
			if (typeof(T) == typeof(UserPersistence.UserTutorial))
			{
				return "user_tutorial";
			}
			if (typeof(T) == typeof(UserPersistence.UserQuest))
			{
				return "user_quest";
			}
			if (typeof(T) == typeof(UserPersistence.UserMatch))
			{
				return "user_match";
			}
			if (typeof(T) == typeof(UserPersistence.UserFeature))
			{
				return "user_feature";
			}
			if (typeof(T) == typeof(UserPersistence.UserDeviceBind))
			{
				return "user_device_bind";
			}
			if (typeof(T) == typeof(UserPersistence.UserDataIAP))
			{
				return "user_data_iap";
			}
			if (typeof(T) == typeof(UserPersistence.UserOther))
			{
				return "user_other";
			}
			if (typeof(T) == typeof(UserPersistence.UserPremium))
			{
				return "user_premium";
			}
			if (typeof(T) == typeof(UserPersistence.UserFriend))
			{
				return "user_friend";
			}
			if (typeof(T) == typeof(UserPersistence.AnalyticsData))
			{
				return "analytics_data";
			}
			if (typeof(T) == typeof(UserPersistence.UserGeneral))
			{
				return "user_general";
			}

			throw new Exception("Unregistered Class " + typeof(T).Name);
		}
		public void saveData(bool isImportant)
		{
			// Serializes this object, whose runtime type is T, so the subclass's public fields are
			// what end up under the key.
			PlayerPrefs.SetString(BasePersistence<T>.GetPrefKey(), JsonConvert.SerializeObject(this));
			// Important saves skip the direct flush because SetPersistanceChange sets the change
			// flag and calls PlayerPrefs.Save itself, so the JSON written above is still flushed.
			if (isImportant)
			{
				UserPersistence.SetPersistanceChange(true);
				return;
			}
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// Remembers which mails were read, each with its expiry, and drops entries some time after
	/// they expire.
	/// </summary>
	public class UserMail : UserPersistence.BasePersistence<UserPersistence.UserMail>
	{
		/// <summary>
		/// 172800 is 48 × 3600, a grace period added to each entry's expire before it is removed.
		/// </summary>
		public const int TIME_CLEANUP = 172800;

		public System.Collections.Generic.List<UserPersistence.UserMail.PrefDetails> listHasRead;

		public UserMail()
		{
			this.listHasRead = new System.Collections.Generic.List<UserPersistence.UserMail.PrefDetails>();
		}
		/// <summary>
		/// Removes read entries whose expire plus TIME_CLEANUP is earlier than the current
		/// timestamp. For example, an entry with expire 1,000,000 is removed once the timestamp
		/// passes 1,172,800.
		/// </summary>
		public void cleanReadedMail()
		{
			int currentTimestamp = UtilTime.GetCurrentTimestamp();
			bool removed = false;
			// Walks backwards so RemoveAt does not shift entries that have not been checked yet.
			for (int i = this.listHasRead.Count - 1; i >= 0; i--)
			{
				int cleanupTime = this.listHasRead[i].expire + TIME_CLEANUP;
				if (cleanupTime < currentTimestamp)
				{
					removed = true;
					Debug.LogWarning("clean readed : " + this.listHasRead[i].mailID);
					this.listHasRead.RemoveAt(i);
				}
			}
			// Only saves when at least one entry was removed, so a call that changes nothing
			// writes nothing.
			if (removed)
			{
				base.saveData(false);
			}
		}
		/// <summary>
		/// Linear search by mailID. It returns true if any entry matches, including a duplicate
		/// entry.
		/// </summary>
		public bool isMailReaded(string mailID)
		{
			foreach (UserPersistence.UserMail.PrefDetails current in this.listHasRead)
			{
				if (current.mailID == mailID)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Appends without checking for an existing mailID, so calling this twice for one mail
		/// stores two entries.
		/// </summary>
		public void addReadedMail(string mailID, int expire)
		{
			this.listHasRead.Add(new UserPersistence.UserMail.PrefDetails(mailID, expire));
			base.saveData(true);
		}

		public class PrefDetails
		{
			public string mailID;
			public int expire;
			public PrefDetails(string _mailID, int _expire)
			{
				this.mailID = _mailID;
				this.expire = _expire;
			}
		}
	}
	/// <summary>
	/// Holds music and effect volumes with separate mute flags. Muting keeps the stored volume, so
	/// unmuting restores the previous level.
	/// </summary>
	public class UserSound : UserPersistence.BasePersistence<UserPersistence.UserSound>
	{
		public bool bgmMute;
		public bool sfxMute;
		public float bgmVolume;
		public float sfxVolume;
		public UserSound()
		{
			this.bgmMute = false;
			this.sfxMute = false;
			this.bgmVolume = 1f;
			this.sfxVolume = 1f;
		}
		/// <summary>
		/// Same as getBgmVolume(true): a muted channel reports 0.
		/// </summary>
		public float getBgmVolume()
		{
			return this.getBgmVolume(true);
		}
		/// <summary>
		/// With muteAdjust false the stored volume comes back even while muted, for example to show
		/// the slider position.
		/// </summary>
		public float getBgmVolume(bool muteAdjust)
		{
			if (muteAdjust && this.bgmMute)
			{
				return 0f;
			}
			return this.bgmVolume;
		}
		public float getSfxVolume()
		{
			return this.getSfxVolume(true);
		}
		public float getSfxVolume(bool muteAdjust)
		{
			if (muteAdjust && this.sfxMute)
			{
				return 0f;
			}
			return this.sfxVolume;
		}
		public bool isBgmMuted()
		{
			return this.bgmMute;
		}
		public bool isSfxMuted()
		{
			return this.sfxMute;
		}
		public void setBgm(float volume, bool mute)
		{
			this.bgmVolume = volume;
			this.bgmMute = mute;
			base.saveData(false);
		}
		public void setSfx(float volume, bool mute)
		{
			this.sfxVolume = volume;
			this.sfxMute = mute;
			base.saveData(false);
		}
		public void setBgmMute(bool mute)
		{
			this.bgmMute = mute;
			base.saveData(false);
		}
		public void setSfxMute(bool mute)
		{
			this.sfxMute = mute;
			base.saveData(false);
		}
	}

	/// <summary>
	/// Tracks which help screens have been seen, which guiding actions are done and how far the
	/// ordered intro goals have got. Every setter here saves as important.
	/// </summary>
	public class UserTutorial : UserPersistence.BasePersistence<UserPersistence.UserTutorial>
	{
		public bool viewHomeTutorial;
		public bool viewContractInvite;
		public bool viewChallengeHelp;
		public bool viewTrainingHelp;
		public bool viewMatchTutorial;
		public bool viewFriendlyTutorial;
		public bool actionGuidingMatch;
		public bool actionGuidingEquipments;
		public bool actionGuidingClubWatchMatch;
		public int introGoalsDone;
		public bool introGoalsComplete;
		public UserTutorial()
		{
			this.viewHomeTutorial = false;
			this.viewContractInvite = false;
			this.viewChallengeHelp = false;
			this.viewTrainingHelp = false;
			this.viewMatchTutorial = false;
			this.viewFriendlyTutorial = false;
			this.actionGuidingClubWatchMatch = false;
			this.actionGuidingMatch = false;
			this.introGoalsDone = 0;
			this.introGoalsComplete = false;
		}
		public void setHomeTutorialViewed(bool value)
		{
			this.viewHomeTutorial = value;
			base.saveData(true);
		}
		public bool isInviteViewed()
		{
			return this.viewContractInvite;
		}
		public void setInviteViewed(bool viewed)
		{
			this.viewContractInvite = viewed;
			base.saveData(true);
		}
		public bool isChallengeHelpViewed()
		{
			return this.viewChallengeHelp;
		}
		public void setChallengeViewed(bool viewed)
		{
			this.viewChallengeHelp = viewed;
			base.saveData(true);
		}
		public bool isTrainingHelpViewed()
		{
			return this.viewTrainingHelp;
		}
		public void setTrainingViewed(bool viewed)
		{
			this.viewTrainingHelp = viewed;
			base.saveData(true);
		}
		public bool isMatchTutorialViewed()
		{
			return this.viewMatchTutorial;
		}
		public void setMatchViewed(bool viewed)
		{
			this.viewMatchTutorial = viewed;
			base.saveData(true);
		}
		public bool isFriendlyHelpViewed()
		{
			return this.viewFriendlyTutorial;
		}
		public void setFriendlyViewed(bool viewed)
		{
			this.viewFriendlyTutorial = viewed;
			base.saveData(true);
		}
		public void setGuidingClubActionWatchMatch(bool value)
		{
			this.actionGuidingClubWatchMatch = value;
			base.saveData(true);
		}
		public void setGuidingMatchAction(bool value)
		{
			this.actionGuidingMatch = value;
			base.saveData(true);
		}
		public void setGuidingEquipments(bool value)
		{
			this.actionGuidingEquipments = value;
			base.saveData(true);
		}
		/// <summary>
		/// True only for the next goal in order while the intro is unfinished. With introGoalsDone
		/// 2, only value 3 returns true.
		/// </summary>
		public bool isIntroGoals(int value)
		{
			return !this.introGoalsComplete && value == this.introGoalsDone + 1;
		}
		/// <summary>
		/// True for goals already done, or for any goal once the intro is complete. With
		/// introGoalsDone 2, values 1 and 2 pass and 3 does not.
		/// </summary>
		public bool isIntroPass(int value)
		{
			return this.introGoalsComplete || this.introGoalsDone + 1 > value;
		}
		/// <summary>
		/// Advances by exactly one goal. Any other value returns false and saves nothing, so goals
		/// cannot be skipped or repeated.
		/// </summary>
		public bool setIntroGoalsDone(int value)
		{
			if (value == this.introGoalsDone + 1)
			{
				this.introGoalsDone = value;
				// Once the count reaches UtilTutorial.NUM_INTRO_GOALS the intro is flagged
				// complete, and isIntroGoals then returns false for every value.
				if (this.introGoalsDone >= UtilTutorial.NUM_INTRO_GOALS)
				{
					this.introGoalsComplete = true;
				}
				base.saveData(true);
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Sets of quest ids whose screen was viewed and cutscene ids already watched, kept as lists
	/// without duplicates.
	/// </summary>
	public class UserQuest : UserPersistence.BasePersistence<UserPersistence.UserQuest>
	{
		public System.Collections.Generic.List<string> viewedQuest;
		public System.Collections.Generic.List<string> watchedCutscene;
		public UserQuest()
		{
			this.viewedQuest = new System.Collections.Generic.List<string>();
			this.watchedCutscene = new System.Collections.Generic.List<string>();
		}
		public bool isQuestViewed(string questid)
		{
			return this.viewedQuest.Contains(questid);
		}
		public void setQuestViewed(string questid, bool viewed)
		{
			// Adding saves only when the id is new. Removing always saves, even when the id was
			// not in the list.
			if (viewed)
			{
				if (!this.viewedQuest.Contains(questid))
				{
					this.viewedQuest.Add(questid);
					base.saveData(false);
				}
			}
			else
			{
				this.viewedQuest.Remove(questid);
				base.saveData(false);
			}
		}
		public bool isCutsceneWatched(string cutsceneid)
		{
			return this.watchedCutscene.Contains(cutsceneid);
		}
		public void setCutsceneWatched(string cutsceneid)
		{
			if (!this.watchedCutscene.Contains(cutsceneid))
			{
				this.watchedCutscene.Add(cutsceneid);
				base.saveData(true);
			}
		}
	}
	/// <summary>
	/// Keeps watched match hashes for one tick value at a time. A new tick value clears the list.
	/// </summary>
	public class UserMatch : UserPersistence.BasePersistence<UserPersistence.UserMatch>
	{
		public long dateTicks;
		public System.Collections.Generic.List<string> watchedMatch;
		public UserMatch()
		{
			this.dateTicks = 0L;
			this.watchedMatch = new System.Collections.Generic.List<string>();
		}
		public bool isMatchWatched(string hashID)
		{
			return this.watchedMatch.Contains(hashID);
		}
		/// <summary>
		/// Returns true only when hashID was not yet recorded for this tick. A tick change alone
		/// still triggers a save because the list was cleared.
		/// </summary>
		public bool addWatchedMatch(long tick, string hashID)
		{
			bool result = false;
			bool changed = false;
			// Any difference in the tick clears the list, whether the tick is larger or smaller.
			// For example, tick 5 with [a] followed by a call with tick 6 and hash a leaves [a]
			// and returns true.
			if (this.dateTicks != tick)
			{
				this.dateTicks = tick;
				this.watchedMatch.Clear();
				changed = true;
				Debug.Log("Different Date Tick: Clearing Watched Match");
			}
			if (!this.watchedMatch.Contains(hashID))
			{
				this.watchedMatch.Add(hashID);
				changed = true;
				result = true;
			}
			if (changed)
			{
				base.saveData(false);
			}
			return result;
		}
	}
	/// <summary>
	/// Set of feature codes the user has opened. Only the first access of a code saves.
	/// </summary>
	public class UserFeature : UserPersistence.BasePersistence<UserPersistence.UserFeature>
	{
		public System.Collections.Generic.List<string> accessedFeature;
		public UserFeature()
		{
			this.accessedFeature = new System.Collections.Generic.List<string>();
		}
		public bool isFeatureAccessed(string featureCode)
		{
			return this.accessedFeature.Contains(featureCode);
		}
		public void setAccessedFeature(string featureCode)
		{
			if (!this.isFeatureAccessed(featureCode))
			{
				this.accessedFeature.Add(featureCode);
				base.saveData(true);
			}
		}
	}
	/// <summary>
	/// Device login binding. It is loaded through GetDeviceInstance and not by the UserPersistence
	/// constructor.
	/// </summary>
	public class UserDeviceBind : UserPersistence.BasePersistence<UserPersistence.UserDeviceBind>
	{
		public string platform;
		public string authId;
		public bool guest;
		public string pushToken;
		public UserDeviceBind()
		{
			// The platform string is taken when the section is first created. A stored section
			// keeps the value saved in its JSON.
			this.platform = UtilTextFormat.GetPlatformString();
			this.authId = string.Empty;
			this.pushToken = string.Empty;
			this.guest = false;
		}
		public void setAuthId(string value)
		{
			this.authId = value;
			base.saveData(false);
		}
		public void setPushToken(string value)
		{
			this.pushToken = value;
			base.saveData(false);
		}
		public void setGuest(bool value)
		{
			this.guest = value;
			base.saveData(false);
		}
	}
	/// <summary>
	/// Holds at most one purchase record. A null value means none is pending.
	/// </summary>
	public class UserDataIAP : UserPersistence.BasePersistence<UserPersistence.UserDataIAP>
	{
		public IAPController.PurchaseData pendingPurchase;
		public UserDataIAP()
		{
			this.pendingPurchase = null;
		}
		public void setPendingPurchase(IAPController.PurchaseData data)
		{
			this.pendingPurchase = data;
			base.saveData(true);
		}
	}
	/// <summary>
	/// Miscellaneous flags for shop, rating prompt, memory warning and home match display.
	/// </summary>
	public class UserGeneral : UserPersistence.BasePersistence<UserPersistence.UserGeneral>
	{
		private const int RATE_COUNTER = 10;

		public string lastShopId;
		public string lastMatchIdReduceDiffShown;
		public bool isLimitRamShown;
		public bool isRatingCheck;
		public bool hasRating;
		public int countRatingDelay;
		public string lastHomeMatchID;
		public int lastHomeMatchPhase;
		public UserGeneral()
		{
			this.lastShopId = string.Empty;
			this.lastMatchIdReduceDiffShown = string.Empty;
			this.isLimitRamShown = false;
			this.isRatingCheck = true;
			this.hasRating = false;
			this.countRatingDelay = 8;
			this.lastHomeMatchID = string.Empty;
			this.lastHomeMatchPhase = -1;
		}
		/// <summary>
		/// The first call only records shopID and returns false, so the first shop seen never
		/// counts as new. Later calls return true and record the id when it differs from the stored
		/// one.
		/// </summary>
		public bool isNewShopID(string shopID)
		{
			if (string.IsNullOrEmpty(lastShopId))
			{
				this.lastShopId = shopID;
				base.saveData(false);
				return false;
			}
			else if (!this.lastShopId.Equals(shopID))
			{
				this.lastShopId = shopID;
				base.saveData(false);
				return true;
			}
			return false;
		}
		public void setLastMatchIdSpiritDiffShown(string matchId)
		{
			this.lastMatchIdReduceDiffShown = matchId;
			base.saveData(false);
		}
		public void setLimitRamShown (bool value)
		{
			this.isLimitRamShown = value;
			base.saveData(false);
		}
		/// <summary>
		/// While checking is enabled, each call with a count above zero decrements it, saves and
		/// returns false. Starting from 8, the first eight calls return false and the ninth returns
		/// true. It keeps returning true until setDelayShowRating resets the count or
		/// setDisableShowRating turns checking off.
		/// </summary>
		public bool isShowRating()
		{
			if (this.isRatingCheck)
			{
				if (this.countRatingDelay <= 0)
				{
					return true;
				}
				this.countRatingDelay--;
				base.saveData(false);
			}
			return false;
		}
		public void setDelayShowRating()
		{
			this.countRatingDelay = 8;
			base.saveData(false);
		}
		public void setDisableShowRating()
		{
			this.isRatingCheck = false;
			base.saveData(false);
		}
		public void setHasRatingDelay(bool value)
		{
			this.hasRating = value;
			base.saveData(false);
		}
		/// <summary>
		/// Phase -1 means there is no home match, so the result is false. Otherwise the result is
		/// true when either the id or the phase differs from the stored pair. matchID must not be
		/// null because Equals is called on it.
		/// </summary>
		public bool isNewHomeMatch(string matchID, int matchPhase)
		{
			return !matchPhase.Equals(-1) && (!matchID.Equals(this.lastHomeMatchID) || !matchPhase.Equals(this.lastHomeMatchPhase));
		}
		public void setNewHomeMatch(string matchID, int matchPhase)
		{
			this.lastHomeMatchID = matchID;
			this.lastHomeMatchPhase = matchPhase;

			base.saveData(false);
		}
	}
	/// <summary>
	/// Records the highest fame level already shown, starting at 1.
	/// </summary>
	public class UserOther : UserPersistence.BasePersistence<UserPersistence.UserOther>
	{
		public int lastFameLevelup;
		public UserOther()
		{
			this.lastFameLevelup = 1;
		}
		/// <summary>
		/// Only raises the stored level. Equal or lower values are ignored and not saved.
		/// </summary>
		public void setLastFameLevelup(int fameLevel)
		{
			if (this.lastFameLevelup < fameLevel)
			{
				this.lastFameLevelup = fameLevel;
				base.saveData(true);
			}
		}
	}
	/// <summary>
	/// Last special offer timestamp and last limited package id. Both setters overwrite and save at
	/// once.
	/// </summary>
	public class UserPremium : UserPersistence.BasePersistence<UserPersistence.UserPremium>
	{
		public int lastSeenSpecialOffer;
		public string lastLimitedPackageId;
		public UserPremium()
		{
			this.lastSeenSpecialOffer = 0;
			this.lastLimitedPackageId = string.Empty;
		}
		public void setLastSeenSpecialOffer(int timestamp)
		{
			this.lastSeenSpecialOffer = timestamp;
			base.saveData(false);
		}
		public void setLastLimitedPackageId(string packageId)
		{
			this.lastLimitedPackageId = packageId;
			base.saveData(false);
		}
	}
	/// <summary>
	/// Per-tab last-seen timestamps for the friend screens. Every setter overwrites the value and
	/// saves without raising the change flag.
	/// </summary>
	public class UserFriend : UserPersistence.BasePersistence<UserPersistence.UserFriend>
	{
		public int lastSeenAutoAssign;
		public int lastSeenFriend;
		public int lastSeenRequest;
		public int lastSeenHistory;
		public UserFriend()
		{
			this.lastSeenAutoAssign = 0;
			this.lastSeenFriend = 0;
			this.lastSeenRequest = 0;
			this.lastSeenHistory = 0;
		}
		public void setLastAutoAssign(int timestamp)
		{
			this.lastSeenAutoAssign = timestamp;
			base.saveData(false);
		}
		public void setLastFriend(int timestamp)
		{
			this.lastSeenFriend = timestamp;
			base.saveData(false);
		}
		public void setLastRequest(int timestamp)
		{
			this.lastSeenRequest = timestamp;
			base.saveData(false);
		}
		public void setLastSeenHistory(int timestamp)
		{
			this.lastSeenHistory = timestamp;
			base.saveData(false);
		}
	}

	/// <summary>
	/// Analytics bookkeeping: one-time event flags, a per-day set of watch-match actions and the
	/// start time of each quest.
	/// </summary>
	public class AnalyticsData : UserPersistence.BasePersistence<UserPersistence.AnalyticsData>
	{
		public System.Collections.Generic.Dictionary<string, bool> dictWatchMatchStandard;
		public System.Collections.Generic.Dictionary<string, int> dictQuestStartTime;
		public bool oneTimeCompletedIntro;
		public bool oneTimeIntroMatch;
		public bool oneTimeSuggestLineup;
		public bool oneTimeFirstWatchClubMatch;
		public bool oneTimeRegeneration;
		public bool hasSpendGold;
		public int numPurchaseIAP;
		public string strDate;
		public AnalyticsData()
		{
			this.strDate = string.Empty;
			this.oneTimeCompletedIntro = false;
			this.oneTimeIntroMatch = false;
			this.oneTimeSuggestLineup = false;
			this.oneTimeFirstWatchClubMatch = false;
			this.oneTimeRegeneration = false;
			this.hasSpendGold = false;
			this.numPurchaseIAP = 0;
			this.dictWatchMatchStandard = new System.Collections.Generic.Dictionary<string, bool>();
			this.dictQuestStartTime = new System.Collections.Generic.Dictionary<string, int>();
		}
		public void setOneTimeCompletedIntro(bool value)
		{
			this.oneTimeCompletedIntro = value;
			base.saveData(true);
		}
		public void setOneTimeIntroMatch(bool value)
		{
			this.oneTimeIntroMatch = value;
			base.saveData(true);
		}
		public void setOneTimeSuggestLineup(bool value)
		{
			this.oneTimeSuggestLineup = value;
			base.saveData(true);
		}
		public void setOneTimeFirstWatchClubMatch(bool value)
		{
			this.oneTimeFirstWatchClubMatch = value;
			base.saveData(true);
		}
		public void setOneTimeRegeneration(bool value)
		{
			this.oneTimeRegeneration = value;
			base.saveData(true);
		}
		public void setHasSpendGold(bool value)
		{
			this.hasSpendGold = value;
			base.saveData(true);
		}
		public void setNumPurchaseIAP(int value)
		{
			this.numPurchaseIAP = value;
			base.saveData(true);
		}

		/// <summary>
		/// The dictionary is used as a set. Only the presence of the key matters, never its bool
		/// value.
		/// </summary>
		public bool hasDoneActionInWatchMatchStandard(string actionKey)
		{
			if (this.dictWatchMatchStandard.ContainsKey(actionKey))
			{
				return true;
			}
			return false;
		}
		public void setActionDoneInWatchMatchStandard(string actionKey)
		{
			if (!this.dictWatchMatchStandard.ContainsKey(actionKey))
			{
				this.dictWatchMatchStandard.Add(actionKey, true);
				base.saveData(false);
			}
		}
		/// <summary>
		/// Records the first start time only. Later calls for the same quest keep the original
		/// timestamp.
		/// </summary>
		public void trackStartQuest(string questID)
		{
			if (!this.dictQuestStartTime.ContainsKey(questID))
			{
				dictQuestStartTime.Add(questID, UtilTime.GetCurrentTimestamp());
				this.saveData(false);
			}
		}
		public void deleteTrackQuestTime(string questID)
		{
			dictQuestStartTime.Remove(questID);
			this.saveData(false);
		}
		/// <summary>
		/// Returns 0 when the quest has no recorded start.
		/// </summary>
		public int getQuestStartTime(string questID)
		{
			if (dictQuestStartTime.ContainsKey(questID))
			{
				return dictQuestStartTime[questID];
			}
			return 0;
		}
		/// <summary>
		/// When the formatted local date differs from the stored one, it replaces the watch-match
		/// action set, so each action can be recorded again once per day.
		/// </summary>
		public void checkDateChange()
		{
			string strNow = UtilTime.GetFormattedLocalTime(UtilTime.TimeFormat.DATE_MONTH_YEAR);
			if (!strNow.Equals(this.strDate))
			{
				this.strDate = strNow;
				this.dictWatchMatchStandard = new System.Collections.Generic.Dictionary<string, bool>();
				this.saveData(false);
			}
		}
	}

	/// <summary>
	/// Singleton returned by GetInstance. savePersistence also replaces it with the instance being
	/// saved.
	/// </summary>
	private static UserPersistence Instance;
	public UserPersistence.UserTutorial tutorial;
	public UserPersistence.UserQuest quest;
	public UserPersistence.UserMail mail;
	public UserPersistence.UserFeature feature;
	public UserPersistence.AnalyticsData analyticsData;
	public UserPersistence.UserDataIAP dataIAP;
	public UserPersistence.UserOther other;
	public UserPersistence.UserFriend friend;

    // Ignore these parameters when serializing
    [JsonIgnore]
	public UserPersistence.UserSound soundSetting;
	[JsonIgnore]
	public UserPersistence.UserMatch matches;
	[JsonIgnore]
	public UserPersistence.UserPremium premium;
	[JsonIgnore]
	public UserPersistence.UserGeneral general;

	// Device persistence
	private static UserPersistence.UserDeviceBind DeviceInstance;

	/// <summary>
	/// While true, IsPersistanceChange reports false even when the stored flag is 1.
	/// </summary>
	private static bool PersistanceChangeDelay;
	/// <summary>
	/// Loads every section except the device binding from PlayerPrefs, falling back to defaults for
	/// keys that are missing.
	/// </summary>
	public UserPersistence()
	{
		this.tutorial = UserPersistence.BasePersistence<UserPersistence.UserTutorial>.GetPersistence();
		this.quest = UserPersistence.BasePersistence<UserPersistence.UserQuest>.GetPersistence();
		this.mail = UserPersistence.BasePersistence<UserPersistence.UserMail>.GetPersistence();
		this.feature = UserPersistence.BasePersistence<UserPersistence.UserFeature>.GetPersistence();
		this.analyticsData = UserPersistence.BasePersistence<UserPersistence.AnalyticsData>.GetPersistence();
		this.dataIAP = UserPersistence.BasePersistence<UserPersistence.UserDataIAP>.GetPersistence();
		this.other = UserPersistence.BasePersistence<UserPersistence.UserOther>.GetPersistence();
		this.friend = UserPersistence.BasePersistence<UserPersistence.UserFriend>.GetPersistence();
		this.soundSetting = UserPersistence.BasePersistence<UserPersistence.UserSound>.GetPersistence();
		this.matches = UserPersistence.BasePersistence<UserPersistence.UserMatch>.GetPersistence();
		this.premium = UserPersistence.BasePersistence<UserPersistence.UserPremium>.GetPersistence();
		this.general = UserPersistence.BasePersistence<UserPersistence.UserGeneral>.GetPersistence();
	}
	/// <summary>
	/// With reset true, builds default sections without reading PlayerPrefs. With false, every
	/// section stays null.
	/// </summary>
	public UserPersistence(bool reset)
	{
		if (reset)
		{
			this.tutorial = new UserPersistence.UserTutorial();
			this.quest = new UserPersistence.UserQuest();
			this.mail = new UserPersistence.UserMail();
			this.feature = new UserPersistence.UserFeature();
			this.analyticsData = new UserPersistence.AnalyticsData();
			this.dataIAP = new UserPersistence.UserDataIAP();
			this.other = new UserPersistence.UserOther();
			this.friend = new UserPersistence.UserFriend();
			this.soundSetting = new UserPersistence.UserSound();
			this.matches = new UserPersistence.UserMatch();
			this.premium = new UserPersistence.UserPremium();
			this.general = new UserPersistence.UserGeneral();
		}
	}

	/// <summary>
	/// Creates and loads the singleton on first use and clears the delay flag at that moment only.
	/// </summary>
	public static UserPersistence GetInstance()
	{
		if (UserPersistence.Instance == null)
		{
			UserPersistence.Instance = new UserPersistence();
			UserPersistence.PersistanceChangeDelay = false;
		}
		return UserPersistence.Instance;
	}

	public static UserPersistence.UserDeviceBind GetDeviceInstance()
	{
		if (UserPersistence.DeviceInstance == null)
		{
			UserPersistence.DeviceInstance = UserPersistence.BasePersistence<UserPersistence.UserDeviceBind>.GetPersistence();
		}
		return UserPersistence.DeviceInstance;
	}
	/// <summary>
	/// Drops both cached singletons and the delay flag, so the next Get call reloads from
	/// PlayerPrefs. Stored keys are not deleted.
	/// </summary>
	public static void Destroy()
	{
		UserPersistence.Instance = null;
		UserPersistence.DeviceInstance = null;
		UserPersistence.PersistanceChangeDelay = false;
	}

	public static string GetUserID()
	{
		return PlayerPrefs.GetString("user_id", string.Empty);
	}
	public static string GetGUID()
	{
		return PlayerPrefs.GetString("guid", string.Empty);
	}
	public static void SetUserIDAndGUID(string newUserID, string newGUID)
	{
		PlayerPrefs.SetString("user_id", newUserID);
		PlayerPrefs.SetString("guid", newGUID);
		PlayerPrefs.Save();
	}
	public static void SetGUID(string newGUID)
	{
		PlayerPrefs.SetString("guid", newGUID);
		PlayerPrefs.Save();
	}
	public static string GetAppsLimitInfo()
	{
		return PlayerPrefs.GetString("apps_limit_info", string.Empty);
	}
	public static void SaveAppsLimitInfo(string base64Info)
	{
		PlayerPrefs.SetString("apps_limit_info", base64Info);
		PlayerPrefs.Save();
	}
	/// <summary>
	/// Stored as an int: 1 means true. Any other value, or no key at all, gives false.
	/// </summary>
	public static bool GetTargetIPv6()
	{
		if (PlayerPrefs.HasKey("target_ipv6"))
		{
			int value = PlayerPrefs.GetInt("target_ipv6");
			return value == 1;
		}
		return false;
	}
	public static void SetTargetIPv6(bool value)
	{
		PlayerPrefs.SetInt("target_ipv6", (!value) ? 0 : 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The delay set on the home screen masks the stored flag until PassPersistanceDelay,
	/// savePersistence or Destroy clears it.
	/// </summary>
	public static bool IsPersistanceChange()
	{
		if(PersistanceChangeDelay) return false;
		return PlayerPrefs.GetInt("persist_change", 0) == 1;
	}
	public static void PassPersistanceDelay()
	{
		PersistanceChangeDelay = false;
	}
	public static void SetPersistanceChange(bool value)
	{
		// A change raised while the "0201 Home Screen" scene is loaded turns on the delay. The
		// flag is still written to PlayerPrefs below.
		if(value && Application.loadedLevelName.Equals("0201 Home Screen"))
		{
			PersistanceChangeDelay = true;
		}
		int intValue = (!value) ? 0 : 1;
		PlayerPrefs.SetInt("persist_change", intValue );
		PlayerPrefs.Save();
		UnityEngine.Debug.LogWarning("SET PERSISTANCE VALUE " + intValue);
	}
    
    /// <summary>
    /// Writes only the eight non-ignored sections, each with a direct flush and without raising the
    /// change flag. It then makes this object the singleton, so an instance built with reset true
    /// replaces the cached one, and clears the delay.
    /// </summary>
    public void savePersistence()
	{
		this.tutorial.saveData(false);
		this.quest.saveData(false);
		this.mail.saveData(false);
		this.feature.saveData(false);
		this.analyticsData.saveData(false);
		this.dataIAP.saveData(false);
		this.other.saveData(false);
		this.friend.saveData(false);

		UserPersistence.Instance = this;

		PersistanceChangeDelay = false;
	}
}
