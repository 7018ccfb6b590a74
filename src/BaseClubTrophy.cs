/// <summary>
/// Holds one trophy record as plain stored values with no logic. Most values have two accessors
/// over one field: a write-only snake_case setter and a camelCase property that reads and writes
/// it. A value set under either name is read back through the camelCase one, while name, rank and
/// stamp each have a single property. BaseClubData.ClubTrophy reuses this class unchanged.
/// </summary>
public class BaseClubTrophy {
	private string _trophyID;
	private string _name;
	private string _seasonID;
	private string _compID;
	private string _compType;
	private string _compFullname;
	private string _clbType;
	private int _rank;
	private int _stamp;

	public string trophy_id { set { _trophyID = value; } }
	public string trophyID { get { return _trophyID; } set { _trophyID = value; } }
	public string name { get { return _name; } set { _name = value; } }
	public string season_id { set { _seasonID = value; } }
	public string seasonID { get { return _seasonID; } set { _seasonID = value; } }
	public string comp_id { set { _compID = value; } }
	public string compID { get { return _compID; } set { _compID = value; } }
	public string comp_type { set { _compType = value; } }
	public string compType { get { return _compType; } set { _compType = value; } }
	public string comp_fullname { set { _compFullname = value; } }
	public string compFullname { get { return _compFullname; } set { _compFullname = value; } }
	public string clb_type { set { _clbType = value; } }
	public string clbType { get { return _clbType; } set { _clbType = value; } }
	public int rank { get { return _rank; } set { _rank = value; } }
	public int stamp { get { return _stamp; } set { _stamp = value; } }
}
