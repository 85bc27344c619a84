// A reward video ad and its server data.
public class Advert
{
    public class AdvertData
    {
        public int adID;
        public string adName;
        public int adProbability;
        public string rewardType;
        public int rewardValue;
        public int viewCount;
    }

    public AdvertData adData = new AdvertData();
}
