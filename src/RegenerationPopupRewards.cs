/// <summary>
/// Reward subpopup that shows the granted rewards through the base class and labels the new
/// generation.
/// </summary>
public class RegenerationPopupRewards : BasePopupRewards
{
	// Inspector Variables
	public UILabel generationLabel;
	
	public void setInfo(BaseReward reward, int newGeneration)
	{
		setReward(reward);
		generationLabel.text = string.Format(Localization.Get("0000 General - Generation 2"), UtilTextFormat.FormatNumber(newGeneration));
	}
}
