/// <summary>
/// Debug helpers; PremiumScreen names it under the alias Dbg and calls nothing on it yet.
/// </summary>
public class UtilDebug
{
}
