using System.Collections;
using data;

namespace manager
{
    // The special offer the player has now (null when none or once bought).
    public class SpecialOfferManager
    {
        private static SpecialOfferManager instance;

        public OfferData currOfferData;

        private SpecialOfferManager() { }

        public static SpecialOfferManager GetInstance()
        {
            if (instance == null)
                instance = new SpecialOfferManager();
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        // The player's answer from get_user.
        public void Init(IDictionary user)
        {
            currOfferData = user.Contains("offer") && user["offer"] != null ? new OfferData((IDictionary)user["offer"]) : null;
        }
    }
}
