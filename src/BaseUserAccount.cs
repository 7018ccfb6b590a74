/// <summary>
/// Extends BaseUserInfo with a reputation score that starts at zero.
/// </summary>
public class BaseUserAccount : BaseUserInfo
{
    public int reputation = 0;

    public BaseUserAccount() { }
}
