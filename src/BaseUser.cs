/*
 * Defines the nested data types that describe a user's card slots, equipment, challenge results,
 * club, competition cards, training, injuries, season history, trophies and avatar, plus static
 * helpers that build default instances of some of them. Most nested classes keep private fields
 * behind paired properties: a camelCase property that reads and writes, and a snake_case property
 * that only writes the same field, so a value set under either name is read back through the
 * camelCase getter. The two protected helpers group a run of equal values and order the matching
 * position codes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class BaseUser
{
    #region Constant Value

    public enum REC_TYPE
    {
        REC_APPS,
        REC_GOALS,
        REC_YCARDS,
        REC_RCARDS,
        REC_ASSISTS,
        REC_CSHEETS,
        REC_CONCEDED,
        REC_KEEPERSAVE,
        REC_TACKLE,
        REC_MOM,
        REC_SRATINGS,
        REC_AVGRATINGS,

        /// <summary>
        /// Enum members number from 0, so this sentinel equals 12, the count of record kinds above
        /// it; it must stay last for that to hold.
        /// </summary>
        REC_NUMTYPES,
    }
    #endregion

    public BaseUser()
    {
    }

    #region System
    /// <summary>
    /// Returns the positions from arrPos that share the value at startIdx in arrValues, sorted by
    /// RecPosSort. Example: arrValues {7, 7, 4}, startIdx 0, numIdx 3 counts two matches and
    /// returns arrPos[0..1] in position order. The run is only detected if equal values sit next to
    /// each other.
    /// </summary>
    protected static List<string> RecPosHelper(List<string> arrPos, List<int> arrValues, int startIdx, int numIdx)
    {
        // Read before the loop, so startIdx must be a valid index of arrValues even when numIdx is
        // not greater than startIdx; in that case count stays 0 and an empty list comes back.
        int value = arrValues[startIdx];

        int count = 0;
        // numIdx is an exclusive bound, and the loop stops at the first differing value, so later
        // equal values are not counted.
        for (int i = startIdx; i < numIdx; ++i)
        {
            if (arrValues[i] == value)
                count++;
            else
                break;
        }

        // GetRange returns a new list, so sorting it leaves arrPos unchanged; arrPos needs at
        // least startIdx + count entries.
        List<string> arrTarget = arrPos.GetRange(startIdx, count);
        arrTarget.Sort(RecPosSort);

        return arrTarget;
    }

    /// <summary>
    /// Compares position codes by their index in the fixed order GK, CB, WB, MF, MW, ST. A code not
    /// in that list gets index -1 and sorts ahead of GK. Example: "ST" against "CB" compares 5 with
    /// 1 and returns 1, placing CB first.
    /// </summary>
    protected static int RecPosSort(string a, string b)
    {
        List<string> arrPos = new List<string>() { "GK", "CB", "WB", "MF", "MW", "ST" };

        int idxA = arrPos.IndexOf(a);
        int idxB = arrPos.IndexOf(b);

        // No branch returns 0, so two equal codes compare as 1.
        if (idxA < idxB)
            return -1;

        return 1;
    }
    #endregion

    /// <summary>
    /// Builds stats with every key listed in BaseStats.StatString set to 1.
    /// </summary>
    public static BaseStats GetDefaultBaseStats()
    {
        BaseStats stats = new BaseStats();

        foreach (string key in BaseStats.StatString)
        {
            stats[key] = 1;
        }

        return stats;
    }

    /// <summary>
    /// Resets progress, last and expire to 0 while carrying over the count and weather from
    /// prevTraining, which must not be null.
    /// </summary>
    public static UserTraining GetDefaultTrainingData(UserTraining prevTraining)
    {
        UserTraining training = new UserTraining();
        training.trainProgress = 0;
        training.trainLast = 0;
        training.trainExpire = 0;
        training.trainCount = prevTraining.trainCount;
        training.trainWeather = prevTraining.trainWeather;

        return training;
    }

    public static UserCardSlot GetDefaultCardSlotData()
    {
        return GetDefaultCardSlotData(false);
    }


    /// <summary>
    /// details starts null, so code reading a slot must handle a slot with no detail object.
    /// </summary>
    public static UserCardSlot GetDefaultCardSlotData(bool isAvailable)
    {
        UserCardSlot slotData = new UserCardSlot();
        slotData.available = isAvailable;
        slotData.active = false;
        slotData.details = null;

        return slotData;
    }

    /// <summary>
    /// State of one card slot: whether it can be used, whether it is active, and the card occupying
    /// it.
    /// </summary>
    public class UserCardSlot
    {
        private bool _available;
        private bool _active;

        private UserCardSlotsDetail _details;

        #region Public Attributes
        public bool available
        {
            get { return _available; }
            set { _available = value; }
        }

        public bool active
        {
            get { return _active; }
            set { _active = value; }
        }

        public UserCardSlotsDetail details
        {
            get { return _details; }
            set { _details = value; }
        }
        #endregion
    }

    public class UserCardSlotsDetail
    {
        private string _itemID;
        private string _uidx;
        private string _name;

        private int _level;
        private BaseStats _effStats;
        private BasePlaystyle _playstyle;
        private int _activeTime;

        #region Public Attributes
        /// <summary>
        /// Write-only alias of itemID; the same pattern applies to eff_stats and active_time below.
        /// </summary>
        public string item_id
        {
            set { _itemID = value; }
        }
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        public string uidx
        {
            get { return _uidx; }
            set { _uidx = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        public BaseStats eff_stats
        {
            set { _effStats = value; }
        }

        public BaseStats effStats
        {
            get { return _effStats; }
            set { _effStats = value; }
        }

        public BasePlaystyle playstyle
        {
            get { return _playstyle; }
            set { _playstyle = value; }
        }

        public int active_time
        {
            set { _activeTime = value; }
        }
        public int activeTime
        {
            get { return _activeTime; }
            set { _activeTime = value; }
        }

        #endregion
    }

    /// <summary>
    /// Equipped item data: id, uidx, grade, used slot count, summed stats and skill, with
    /// snake_case write-only aliases for the same fields.
    /// </summary>
    public class UserEquipped
    {
        string _itemID;
        string _uidx;
        int _grade;
        int _numUsedSlot;
        BaseStats _totalStats;
        BaseSystemEquipment.SkillData _skill;

        #region Public Attributes
        public string item_id
        {
            set { _itemID = value; }
        }

        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        public string uidx
        {
            get { return _uidx; }
            set { _uidx = value; }
        }

        public int grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        public int num_usedslot
        {
            set { _numUsedSlot = value; }
        }
        public int numUsedSlot
        {
            get { return _numUsedSlot; }
            set { _numUsedSlot = value; }
        }

        public BaseStats total_stats
        {
            set { _totalStats = value; }
        }
        public BaseStats totalStats
        {
            get { return _totalStats; }
            set { _totalStats = value; }
        }

        public BaseSystemEquipment.SkillData skill
        {
            get { return _skill; }
            set { _skill = value; }
        }
        #endregion
    }

    /// <summary>
    /// Win and loss counts for one challenge set type.
    /// </summary>
    public class UserChallenge
    {
        string _setType;
        int _numWin;
        int _numLose;

        #region Public Attributes
        public string set_type
        {
            set { _setType = value; }
        }
        public string setType
        {
            get { return _setType; }
            set { _setType = value; }
        }

        public int num_win
        {
            set { _numWin = value; }
        }
        public int numWin
        {
            get { return _numWin; }
            set { _numWin = value; }
        }

        public int num_lose
        {
            set { _numLose = value; }
        }
        public int numLose
        {
            get { return _numLose; }
            set { _numLose = value; }
        }
        #endregion
    }

    /// <summary>
    /// Club details are public fields; club_id and comp_fullname only write into clubID and
    /// compFullname.
    /// </summary>
    public class UserClubDetail
    {
        public string clubID;
        public string type;
        public string name;
        public string compFullname;
        public int salary;
        public int raised;
        public int number;

        #region Public Attributes
        public string club_id
        {
            set { clubID = value; }
        }

        public string comp_fullname
        {
            set { compFullname = value; }
        }
        #endregion
    }

    /// <summary>
    /// Yellow, red and ban counts for one competition.
    /// </summary>
    public class UserCompCard
    {
        int _yellow;
        int _red;
        int _ban;

        #region Public Attributes
        public int yellow
        {
            get { return _yellow; }
            set { _yellow = value; }
        }

        public int red
        {
            get { return _red; }
            set { _red = value; }
        }

        public int ban
        {
            get { return _ban; }
            set { _ban = value; }
        }
        #endregion
    }

    /// <summary>
    /// Training state; the snake_case properties only write and the camelCase ones are used to
    /// read.
    /// </summary>
    public class UserTraining
    {
        int _trainProgress;
        int _trainLast;
        int _trainExpire;
        int _trainCount;
        string _trainWeather;

        #region Public Attributes
        public int train_progress
        {
            set { _trainProgress = value; }
        }
        public int trainProgress
        {
            get { return _trainProgress; }
            set { _trainProgress = value; }
        }

        public int train_last
        {
            set { _trainLast = value; }
        }
        public int trainLast
        {
            get { return _trainLast; }
            set { _trainLast = value; }
        }

        public int train_expire
        {
            set { _trainExpire = value; }
        }
        public int trainExpire
        {
            get { return _trainExpire; }
            set { _trainExpire = value; }
        }

        public int train_count
        {
            set { _trainCount = value; }
        }
        public int trainCount
        {
            get { return _trainCount; }
            set { _trainCount = value; }
        }

        public string train_weather
        {
            set { _trainWeather = value; }
        }
        public string trainWeather
        {
            get { return _trainWeather; }
            set { _trainWeather = value; }
        }
        #endregion
    }

    /// <summary>
    /// Injury values all start at 0 on a new instance.
    /// </summary>
    public class UserInjury
    {
        public int state = 0;
        public int type = 0;
        public int recovery = 0;

        public UserInjury() { }
        /// <summary>
        /// Copies the three values, so later changes to either object do not affect the other;
        /// source must not be null.
        /// </summary>
        public UserInjury(UserInjury source)
        {
            state = source.state;
            type = source.type;
            recovery = source.recovery;
        }
    }

    /// <summary>
    /// One history entry per season and club, holding a name and a list of numeric records.
    /// </summary>
    public class UserHistory
    {
        string _seasonID;
        string _clubID;

        string _name;
        List<double> _records;

        #region Public Attributes
        public string season_id { set { _seasonID = value; } }
        public string seasonID
        {
            get { return _seasonID; }
            set { _seasonID = value; }
        }

        public string club_id { set { _clubID = value; } }
        public string clubID
        {
            get { return _clubID; }
            set { _clubID = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public List<double> records
        {
            get { return _records; }
            set { _records = value; }
        }
        #endregion
    }

    /// <summary>
    /// Adds a club name to the inherited trophy data, settable through club_name or clubName.
    /// </summary>
    public class UserTrophy : BaseClubTrophy
    {
        string _clubName;
        #region Public Attributes
        public string club_name { set { _clubName = value; } }
        public string clubName
        {
            get { return _clubName; }
            set { _clubName = value; }
        }

        #endregion
    }

    /// <summary>
    /// Each appearance index starts at 1.
    /// </summary>
    public class UserAvatar
    {
        public int head = 1;
        public int skincolor = 1;
        public int hair = 1;
        public int haircolor = 1;
    }
}
