/// <summary>
/// Holds integer codes for injury severity states and for injury types.
/// </summary>
public class ConstInjury {

	/// <summary>
	/// The states are spaced at 0, 4, 7 and 9, while the types run from 0 to 9 without gaps, so a
	/// bare int does not show which kind it is.
	/// </summary>
	public const int STATE_LIGHT = 0;
	public const int STATE_MEDIUM = 4;
	public const int STATE_SEVERE = 7;
	public const int STATE_CRITICAL = 9;

	public const int TYPE_FATIGUE		    = 0;
	public const int TYPE_CUTS              = 1; 
	public const int TYPE_BRUISES           = 2;
	public const int TYPE_DEHYDRATION       = 3;
	public const int TYPE_SHIN              = 4;
	public const int TYPE_SPRAINS           = 5;
	public const int TYPE_HAMSTRING         = 6;
	public const int TYPE_HERNIA            = 7;
	public const int TYPE_BONE              = 8;
	public const int TYPE_LIGAMENT          = 9;
}
