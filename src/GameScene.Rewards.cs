// GameScene's members for rewards (CardDialog, PackDialog, RewardManager).
public partial class GameScene
{
    public CardDialog cardDialog;
    public PackDialog packDialog;

    // The player is loaded: analytics learns who plays, and the rewards saved unclaimed last time are granted.
    partial void OnUserLoadedRewards()
    {
        AnalyticsManager.instance.SetUserProperties();
        RewardManager.GetInstance().CreateRewardsFromPreference();
    }
}
