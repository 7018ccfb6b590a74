/// <summary>
/// The pre-match data reply of club.getprematchdata, kept by MatchPreviewGetter.
/// </summary>
public class MatchPreview
{
}
