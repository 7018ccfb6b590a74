/// <summary>
/// The startup content's "limitedpackage" offer, or null when none runs: {"packageId":"...",
/// "cost":100,"img":"<texture>","timeEnd":<timestamp>}. cost is in gold.
/// </summary>
public class BaseLimitedPackage
{
	public string packageId;
	public int cost;
	public string img;
	public int timeEnd;
}
