// GameScene's members of the rewards area (they name classes of the compile unit).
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
