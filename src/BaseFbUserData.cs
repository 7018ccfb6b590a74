/// <summary>
/// Details of Facebook user.
/// </summary>
public class BaseFbUserData {
	/// <summary>
	/// User's first name
	/// </summary>
	public string firstName;

	/// <summary>
	/// User's Facebook ID.
	/// </summary>
	public string id;

	/// <summary>
	///User's last name
	/// </summary>
	public string lastName;

	/// <summary>
	/// User's full name.
	/// </summary>
	public string name;

	/// <summary>
	/// The absolute URL to the User's profile page
	/// </summary>
	public string link;

	/// <summary>
	/// The user's locale
	/// </summary>
	public string locale;

	/// <summary>
	/// User's current city.
	/// </summary>
	public string location;

	/// <summary>
	/// URL of the User's current profile picture
	/// </summary>
	public string picture;

	public string first_name { set { this.firstName = value; } }
	public string last_name { set { this.lastName = value; } }

	/// <summary>
	/// Builds the Graph API picture URL from id. Call it after id is set, or the URL holds an empty
	/// segment.
	/// </summary>
	public void setProfilePicture() {
		this.picture = "https://graph.facebook.com/" + this.id + "/picture";
	}
}
