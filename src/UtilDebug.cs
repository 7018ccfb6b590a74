/// <summary>
/// Debug helpers; nothing uses it yet.
/// </summary>
public class UtilDebug
{
}
