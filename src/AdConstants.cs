/// <summary>
/// Holds fixed ad settings: the ad server base URL, which ends in '?' so query parameters append
/// directly, the app name sent with requests, a pixels-per-unit value and store URL prefixes.
/// </summary>
public class AdConstants
{
    public static readonly string AD_ROTATOR_SERVER_URL = "http://ads.example/appservice/api.php?";
    public static readonly string appName = "dogtown";
    public static readonly int PIXEL_TO_UNIT = 100;

    public static readonly string WINDOWS_MARKET_URL="http://www.windowsphone.com/en-us/store/app/birdland/7b3c5e1e-3f23-4a99-9f0c-3b21d165be1b";

    public static readonly string IOS_APP_STORE_URL="https://itunes.apple.com/us/app/birdland-pet-game/id969934182?ls=1&mt=8";

    public static readonly string GOOGLE_PLAY_MARKET_URL=string.Empty;
    public static readonly string AMAZON_APP_STORE_URL = string.Empty;
}
