using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// One quest cutscene: a start background and BGM, then events played in order. Each event's
/// eventType picks its class; the other keys of the event are that class's fields.
/// </summary>
public class BaseSystemCutscene
{
	public const string TYPE_CHAR_ANIM = "char_anim";
	public const string TYPE_CHAR_SWITCH = "char_switch";
	public const string TYPE_TEXT_SHOW = "text_show";
	public const string TYPE_TEXT_ANIM = "text_anim";
	public const string TYPE_TEXT_CLEAR = "text_clear";
	public const string TYPE_INSET_ANIM = "inset_anim";
	public const string TYPE_BG_CHANGE = "bg_change";
	public const string TYPE_TIME_DELAY = "time_delay";
	public const string TYPE_BGM_SWITCH = "bgm_switch";
	public const string TYPE_SFX_PLAY = "sfx_play";

	public const string POSITION_CENTER = "center";
	public const string POSITION_LEFT = "left";
	public const string POSITION_RIGHT = "right";

	public string cutsceneId;
	public string title;
	public string startBg;
	public string startBgm;
	public List<BaseEvent> eventList;

	public BaseSystemCutscene(JObject data)
	{
		// {"cutsceneId":"...","title":"...","startBg":"<texture>","startBgm":"<audio or empty>",
		//  "eventList":[{"eventType":"text_show","shownTitle":"x","shownText":"x","textSpeed":0.5,"dotDelay":10}, ...]}
		cutsceneId = (string)data["cutsceneId"];
		title = (string)data["title"];
		startBg = (string)data["startBg"];
		startBgm = (string)data["startBgm"];

		eventList = new List<BaseEvent>();
		foreach (JToken evt in data["eventList"])
		{
			eventList.Add(ParseEvent(evt));
		}
	}

	/// <summary>
	/// An unknown type is kept as a plain BaseEvent, which the player skips.
	/// </summary>
	private static BaseEvent ParseEvent(JToken evt)
	{
		switch ((string)evt["eventType"])
		{
		case TYPE_CHAR_ANIM: return evt.ToObject<EventCharAnim>();
		case TYPE_CHAR_SWITCH: return evt.ToObject<EventCharSwitch>();
		case TYPE_TEXT_SHOW: return evt.ToObject<EventTextShow>();
		case TYPE_TEXT_ANIM: return evt.ToObject<EventTextAnim>();
		case TYPE_TEXT_CLEAR: return evt.ToObject<EventTextClear>();
		case TYPE_INSET_ANIM: return evt.ToObject<EventInsetAnim>();
		case TYPE_BG_CHANGE: return evt.ToObject<EventBgChange>();
		case TYPE_TIME_DELAY: return evt.ToObject<EventTimeDelay>();
		case TYPE_BGM_SWITCH:
		case TYPE_SFX_PLAY: return evt.ToObject<EventSound>();
		}
		return evt.ToObject<BaseEvent>();
	}

	public class BaseEvent
	{
		public string eventType;
	}

	/// <summary>
	/// Shows a character in slot charNumber (0 or 1) without animating it. Positions and sizes are
	/// [x, y]; an empty charName or charFace leaves that part as it is.
	/// </summary>
	public class EventCharSwitch : BaseEvent
	{
		public int charNumber;
		public string charName;
		public string charFace;
		public int[] charPos;
		public int[] charSize;
		public int[] facePos;
		public int[] faceSize;
		public bool mirror;
	}

	public class EventCharAnim : EventCharSwitch
	{
		public string animName;
		public double animSpeed;
		/// <summary>
		/// True waits for the clip to end before the next event.
		/// </summary>
		public bool animWait;
	}

	/// <summary>
	/// shownTitle and shownText only say whether a title and text are shown; the words come from
	/// localization keys made of the cutscene id and the event index.
	/// </summary>
	public class EventTextShow : BaseEvent
	{
		public string shownTitle;
		public string shownText;
		public double textSpeed;
		public double dotDelay;
	}

	public class EventTextAnim : BaseEvent
	{
		public string animName;
		public double animSpeed;
		public bool animWait;
	}

	public class EventTextClear : BaseEvent
	{
		public bool clearTitle;
	}

	public class EventInsetAnim : BaseEvent
	{
		public string insetName;
		/// <summary>
		/// One of the POSITION_ values; any other leaves the inset where it is.
		/// </summary>
		public string insetPosition;
		public string animName;
		public double animSpeed;
		public bool animWait;
	}

	public class EventBgChange : BaseEvent
	{
		public string bgNext;
		public bool bgFade;
		public double animSpeed;
		public bool animWait;
	}

	/// <summary>
	/// Seconds to wait before the next event.
	/// </summary>
	public class EventTimeDelay : BaseEvent
	{
		public double delay;
	}

	/// <summary>
	/// A clip name under Resources "08 Audio", for a BGM switch or a sound effect.
	/// </summary>
	public class EventSound : BaseEvent
	{
		public string audioClip;
	}
}
