/*
 * Turns game actions into analytics events sent to Firebase Analytics and, in many methods, to
 * Unity Analytics as well. A lazily created single instance holds a table from each base event
 * name to a category string. Each Log method builds its own event-specific parameters and passes
 * them to InitBaseParamsAndMerge, which puts a fixed block of player-state parameters in front of
 * them. The merged array then goes through CreateFireBaseParametrs and, where used,
 * CreateUnityParametrs. In every method that logs to both, the Firebase call comes first, so
 * Firebase gets the array in its built order before CreateUnityParametrs sorts it in place and
 * keeps at most ten entries. Several events are sent under composed names, such as a base name
 * plus a chapter or step id, while the category lookup still uses the base name.
 */
using Firebase.Analytics;
using System.Collections.Generic;
using data;
using UnityEngine.Analytics;
using System;
using UnityEngine;

/// <summary>
/// 
/// How to add new event:
///     1) Add static variable with event name value
///     2) Add event name and event category to method Init. Example:
///     categorys.Add(EVENT_TUTORIAL_STEPS, "tutorial");
///     3) Create method for event log.
///     
///     
/// </summary>
/// 
public class AnalyticsManager
{
    /// <summary>
    /// Holds the one object handed out by the instance property. ClearInstance sets it back to
    /// null, so the next access builds a fresh object and rebuilds the category table.
    /// </summary>
    private static AnalyticsManager Instance = null;

    //#############################################################################
    //                            EVENTS GROUP
    //#############################################################################

    //==============================================================
    //                           GROUP COMMON
    //==============================================================

    public static readonly string EVENT_TUTORIAL_STEPS = "tutorial_steps";
    /// <summary>
    /// The string value of each constant is both a key in the category table and, unless a method
    /// composes a longer name from it, the event name sent to the analytics services.
    /// </summary>
    public static readonly string EVENT_LEVEL_UP = "level_up";
    public static readonly string EVENT_PACK_BUY = "pack_buy";

    // CREATURE EVENTS
    public static readonly string EVENT_CREATURE_BREED = "creature_breed";
    public static readonly string EVENT_CREATURE_BREED_END = "creature_breed_end";
    public static readonly string EVENT_CREATURE_SELL = "creature_sell";
    public static readonly string EVENT_CREATURE_MOVE = "creature_move";
    public static readonly string EVENT_CREATURE_LEVEL_UP = "creature_level_up";
    public static readonly string EVENT_CREATURE_COIN_COLLECT = "creature_coin_collect";
    public static readonly string EVENT_CREATURE_NURTURE_END = "creature_nurture_end";
    public static readonly string EVENT_CREATURE_NURTURE_START = "creature_nurture_start";

    // ROOM EVENTS
    public static readonly string EVENT_FROM_ROOM_COIN_COLLECT = "room_coin_collect"; 

    // ITEM EVENTS
    public static readonly string EVENT_ITEM_MOVE = "item_move";
    public static readonly string EVENT_ITEM_BUY = "item_buy";
    public static readonly string EVENT_ITEM_SELL = "item_sell";
    public static readonly string EVENT_THEME_BUY = "theme_buy";
    public static readonly string EVENT_ITEM_UPGRADE_START = "item_upgrade_start";
    public static readonly string EVENT_ITEM_UPGRADE_END = "item_upgrade_end";


    // SPEED UP EVENTS
    public static readonly string EVENT_BREED_SPEED_UP = "breed_speed_up";
    public static readonly string EVENT_NURSERY_SPEED_UP = "nursery_speed_up";
    public static readonly string EVENT_FOOD_UPGRADE_SPEED_UP = "food_upgrade_speed_up";

    /// <summary>
    /// These three share the "ads" category in Init. The cross promotion pair reaches the services
    /// only through the eventName argument of LogCrossPromotionAdComplete.
    /// </summary>
    public static readonly string EVENT_VIDEO_AD_COMPLETE = "video_ad_complete";
    public static readonly string EVENT_CROSS_PROMOTION_VIEW = "cross_promotion_view";
    public static readonly string EVENT_PROMOTION_INSTALL = "cross_promotion_install";

    public static readonly string EVENT_BUY_NEW_ROOM = "buy_new_room";
    public static readonly string EVENT_RATE_BUTTON_CLICK = "rate_button_click";

    //===============================================================
    //                         GROUP SIGNUP 
    //===============================================================

    public static readonly string EVENT_GOOGLE_SIGNUP = "google_signup";
    public static readonly string EVENT_FB_SIGNUP = "fb_signup";

    //===============================================================
    //                         GROUP PAYMENT 
    //===============================================================

    public static readonly string EVENT_PAYMENT = "payment";

    //===============================================================
    //                         GROUP FRIEND 
    //===============================================================

    public static readonly string EVENT_ADD_FRIEND = "add_friend";
    public static readonly string EVENT_REMOVE_FRIEND = "remove_friend";
    public static readonly string EVENT_INVITE_FRIEND = "invite_friend";

    //===============================================================
    //                         GROUP GIFT 
    //===============================================================

    public static readonly string EVENT_SEND_GIFT = "send_gift";
    public static readonly string EVENT_CLAIM_GIFT = "claim_gift";

    public static readonly string EVENT_THROW_GIFT = "throw_gift";
    public static readonly string EVENT_HELP_FRIEND = "help_friend";

    //===============================================================
    //                         GROUP GOAL
    //===============================================================

    public static readonly string EVENT_COMPLETE_GOAL = "complete_goal";

    //===============================================================
    //                         GROUP QUEST 
    //===============================================================

    public static readonly string EVENT_STORY_QUEST_COMPLETE = "story_quest_complete";
    public static readonly string EVENT_DAILY_QUEST_COMPLETE = "daily_quest_complete";
    public static readonly string EVENT_UPGRADE_ROOM = "upgrade_room";
    public static readonly string EVENT_OVEN_UPGRADE = "oven_upgrade";
    public static readonly string EVENT_OVEN_ORDER = "oven_order";

    /// <summary>
    /// The value "event_dialog" is the name LogEventForDialog sends, and the key under which Init
    /// files the "dialog" category.
    /// </summary>
    public static readonly string EVENT_DIALOG = "event_dialog";

    //===============================================================
    //                         GROUP SCENE_NAME 
    //===============================================================

    public static readonly string EVENT_SCENE_NAME = "scene_name";

    public static readonly string EVENT_STORY_QUEST_START = "story_quest_start";
    public static readonly string EVENT_DAILY_QUEST_START = "daily_quest_start";

    /// <summary>
    /// Public and mutable, and read each time LogEventForDialog runs, where it is sent as the
    /// "extension" parameter. It stays "empty" until a caller assigns it, and an assigned value
    /// persists for every later dialog event until changed again.
    /// </summary>
    public static string DIALOG_PARAMETER_EXTENSION = "empty";

    /// <summary>
    /// Creates the manager on first access and returns that same object afterwards. Because the
    /// constructor is private, this property is the only way to obtain an instance.
    /// </summary>
    public static AnalyticsManager instance {

        get {
            if (Instance == null) {
                Instance = new AnalyticsManager();
            }
            return Instance;
        }
    }

    /// <summary>
    /// Only the reference is dropped. The user ID and properties already registered by
    /// SetUserProperties are left as they were, and the next instance access builds a new object
    /// with a new category table and comparer.
    /// </summary>
    public static void ClearInstance() {
        Instance = null;
    }

    //#########################################################################
    //                           COMMON LOG METHODS
    //#########################################################################
    EventParametrsComparator eventParametrsComparator = new EventParametrsComparator();

    /// <summary>
    /// Cached player data, overwritten from DataManager at the start of InitBaseParamsAndMerge and
    /// SetUserProperties. It reflects the latest read rather than the state when the manager was
    /// built.
    /// </summary>
    data.UserData userData;

    /// <summary>
    /// Maps each base event name to the value sent as the "category" parameter.
    /// InitBaseParamsAndMerge indexes it directly, so any event name it is given must be registered
    /// in Init. Otherwise a KeyNotFoundException is thrown whenever the base block is built.
    /// </summary>
    Dictionary<string, string> categorys = new Dictionary<string, string>();

    /// <summary>
    /// The table is filled once, at construction, before the object is returned from the instance
    /// property.
    /// </summary>
    private AnalyticsManager() {
        Init();
    }

    /// <summary>
    /// Clear runs first because Dictionary.Add throws ArgumentException on a key that already
    /// exists. With it, running Init on a filled table rebuilds it instead of failing. Many names
    /// share one category. The item move and item upgrade entries map to string.Empty, so those
    /// keys still resolve in the lookup.
    /// </summary>
    private void Init() {
        //================GROUP_TUTORIAL================

        categorys.Clear();

        categorys.Add(EVENT_TUTORIAL_STEPS, "tutorial");
        categorys.Add(EVENT_LEVEL_UP, "level_up");
        // Diamond-priced pack purchases get their own category, separate from the real-money
        // category registered for EVENT_PAYMENT below.
        categorys.Add(EVENT_PACK_BUY, "purchases_diamond");

        //================GROUP CREATURE================

        categorys.Add(EVENT_CREATURE_BREED_END, "creatures");
        // Breeding, selling, moving, nurturing, levelling and coin collection for creatures all
        // report the same category, so only the event name tells them apart.
        categorys.Add(EVENT_CREATURE_BREED, "creatures");
        categorys.Add(EVENT_CREATURE_SELL, "creatures");
        categorys.Add(EVENT_CREATURE_MOVE, "creatures");
        categorys.Add(EVENT_CREATURE_NURTURE_END, "creatures");
        categorys.Add(EVENT_CREATURE_NURTURE_START, "creatures");
        categorys.Add(EVENT_CREATURE_LEVEL_UP, "creatures");
        categorys.Add(EVENT_CREATURE_COIN_COLLECT, "creatures");

        //================GROUP ITEM================

        categorys.Add(EVENT_ITEM_MOVE, string.Empty);
        categorys.Add(EVENT_ITEM_BUY, "item_balance");
        categorys.Add(EVENT_ITEM_SELL, "item_balance");
        categorys.Add(EVENT_THEME_BUY, "item_balance");
        categorys.Add(EVENT_ITEM_UPGRADE_START, string.Empty);
        categorys.Add(EVENT_ITEM_UPGRADE_END, string.Empty);

        //================GROUP ADS================

        categorys.Add(EVENT_BREED_SPEED_UP, "speed_up");
        categorys.Add(EVENT_NURSERY_SPEED_UP, "speed_up");
        categorys.Add(EVENT_FOOD_UPGRADE_SPEED_UP, "speed_up");
 
        categorys.Add(EVENT_VIDEO_AD_COMPLETE, "ads");
        categorys.Add(EVENT_CROSS_PROMOTION_VIEW, "ads");
        categorys.Add(EVENT_PROMOTION_INSTALL, "ads");

        // Room purchase and room upgrade both map to "room", and so does room coin collection
        // further down.
        categorys.Add(EVENT_BUY_NEW_ROOM, "room");
        categorys.Add(EVENT_RATE_BUTTON_CLICK, "rate");

        //================GROUP SIGNUP================

        categorys.Add(EVENT_GOOGLE_SIGNUP, "signup");
        categorys.Add(EVENT_FB_SIGNUP, "signup");

        //================GROUP PAYMENT================

        categorys.Add(EVENT_PAYMENT, "purchases_money");

        //================GROUP FRIEND================

        categorys.Add(EVENT_ADD_FRIEND, "friends");
        categorys.Add(EVENT_REMOVE_FRIEND, "friends");
        categorys.Add(EVENT_INVITE_FRIEND, "friends");

        //================GROUP GIFT================

        categorys.Add(EVENT_SEND_GIFT, "gifts");
        categorys.Add(EVENT_CLAIM_GIFT, "gifts");
        categorys.Add(EVENT_THROW_GIFT, "gifts");
        categorys.Add(EVENT_HELP_FRIEND, "gifts");

        //================GROUP GOAL================

        categorys.Add(EVENT_COMPLETE_GOAL, "goals");

        //================GROUP QUEST================

        categorys.Add(EVENT_STORY_QUEST_COMPLETE, "quests");
        categorys.Add(EVENT_DAILY_QUEST_COMPLETE, "quests");
        categorys.Add(EVENT_STORY_QUEST_START, "quests");
        categorys.Add(EVENT_DAILY_QUEST_START, "quests");

        categorys.Add(EVENT_UPGRADE_ROOM, "room");
        categorys.Add(EVENT_FROM_ROOM_COIN_COLLECT, "room");
        categorys.Add(EVENT_OVEN_UPGRADE, "oven");
        categorys.Add(EVENT_OVEN_ORDER, "oven");
        categorys.Add(EVENT_DIALOG, "dialog");

        //================GROUP SCENE_NAME================

        categorys.Add(EVENT_SCENE_NAME, "scene");
    }

    /// <summary>
    /// Init and merge system parameters
    /// </summary>
    /// <param name="eventName">(string) - event name</param>
    /// <param name="paramValue">(int) - value spent or received</param>
    /// <param name="secondParrams">(AnalyticsParameter[])</param>
    public AnalyticsParameterData[] InitBaseParamsAndMerge(string eventName, float paramValue, AnalyticsParameterData[] secondParrams = null) {

        // Read again on every call, so balances and level describe the moment of the event. The
        // base block is built only when this player data and GameScene.instance both exist.
        userData = DataManager.GetInstanse().userData;

        // Without a player or a running game scene, the method skips the base block, including the
        // category lookup, and returns only the caller's parameters.
        if (userData != null && GameScene.instance != null) {

            // The count and goals string keep these defaults, 0 and the literal "not_initialized",
            // until GoalManager reports that it is initialized.
            int currentGoalsCount = 0;

            string currentGoals = "not_initialized";

            if (manager.GoalManager.isInitialized) {

                currentGoalsCount = manager.GoalManager.getInstance().GetCurrentGoalsCount();
                currentGoals = manager.GoalManager.getInstance().GetCurrentGoalsAsString();

            }

            // Thirteen base parameters with fixed names. paramValue goes out under Firebase's
            // standard value parameter, so each caller decides what the value means: a price, a
            // level, a count or 0. The current cage is fetched from DataManager twice, once for
            // its id and once for its index.
            AnalyticsParameterData[] parameters = new AnalyticsParameterData[] {

            new AnalyticsParameterData("user_id", userData.id, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData(FirebaseAnalytics.ParameterLevel, userData.level, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData(FirebaseAnalytics.ParameterValue, paramValue, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("diamond_balance", userData.feather, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("bone_balance", userData.bone, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("money_balance", userData.coin, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("food_balance", userData.food, AnalyticsParameterData.SECOND_PRIORITY),
            new AnalyticsParameterData("exp_value", userData.experience , AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("category", categorys[eventName], AnalyticsParameterData.SECOND_PRIORITY),
            new AnalyticsParameterData("current_goal_count", currentGoalsCount, AnalyticsParameterData.THIRD_PRIORITY),
            new AnalyticsParameterData("goals", currentGoals, AnalyticsParameterData.SECOND_PRIORITY),
            new AnalyticsParameterData("current_cage_id", DataManager.GetInstanse().GetUserCurCage().cageId, AnalyticsParameterData.THIRD_PRIORITY),
            new AnalyticsParameterData("current_cage_index", DataManager.GetInstanse().GetUserCurCage().index, AnalyticsParameterData.THIRD_PRIORITY)
        };

            // Base parameters come first and the caller's follow. For example, the six video ad
            // parameters give 13 + 6 = 19 entries. A non-null but empty extra array falls through
            // to returning the base block alone.
            if (secondParrams != null && secondParrams.Length > 0) {
                AnalyticsParameterData[] resultParams = new AnalyticsParameterData[parameters.Length + secondParrams.Length];

                // The first copy fills positions 0 to 12 with the base block. The second starts at
                // offset parameters.Length, so none of the caller's entries overwrite a base
                // entry.
                Array.Copy(parameters, resultParams, parameters.Length);
                Array.Copy(secondParrams, 0, resultParams, parameters.Length, secondParrams.Length);

                return resultParams;
            }

            return parameters;

        } else {

            // When no base block is built, a null extra array becomes an empty array rather than
            // null, so callers can pass the result to either converter.
            if (secondParrams != null) {
                return secondParrams;
            }

            return new AnalyticsParameterData[0];
        }
    }

    /// <summary>
    /// Builds one parameter per dictionary entry, named "rarity_id_" plus the key, with the count
    /// as its value. A key of 3 with a count of 2 gives rarity_id_3 = 2. Entries use the
    /// constructor's default priority and follow the dictionary's enumeration order.
    /// </summary>
    private AnalyticsParameterData[] CreateRarityCountsParams(Dictionary<int, int> raritysCounts) {

        List<AnalyticsParameterData> paramsList = new List<AnalyticsParameterData>();

        foreach (KeyValuePair<int, int> keyValue in raritysCounts) {
            paramsList.Add(new AnalyticsParameterData("rarity_id_" + keyValue.Key, keyValue.Value));
        }
        return paramsList.ToArray();
    }

    /// <summary>
    /// Registers the player with Firebase (user ID plus level, market, paying and registration-date
    /// properties) and with Unity Analytics (user ID only). userData is dereferenced without a
    /// check, so this must run after DataManager has a player loaded.
    /// </summary>
    public void SetUserProperties() {
        userData = DataManager.GetInstanse().userData;

        FirebaseAnalytics.SetUserId(userData.id);
        // The level is turned into a string at call time, so the Firebase property keeps that
        // level until this method is called again.
        FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.ParameterLevel, userData.level.ToString());
        FirebaseAnalytics.SetUserProperty("market", util.UtilConstants.CONFIG_VERSION);
        FirebaseAnalytics.SetUserProperty("paying_user", userData.isPayingUser.ToString());
        FirebaseAnalytics.SetUserProperty("registration_date", userData.registrationDate);

        Analytics.SetUserId(userData.id);
    }

    /// <summary>
    /// Sends the scene name to Firebase only. With player data, the base block is added in front of
    /// it; without player data, the event carries only scene_name.
    /// </summary>
    public void LogScene(string sceneName) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
      {
             new AnalyticsParameterData("scene_name", sceneName)
        };

        AnalyticsParameterData[] parameters;

        // Only userData is checked here. If GameScene.instance is null, InitBaseParamsAndMerge
        // still returns just the scene parameter, so both branches can send the same content.
        if (DataManager.GetInstanse().userData != null) {

            parameters = InitBaseParamsAndMerge(EVENT_SCENE_NAME, 0f, secondParrams);
            FirebaseAnalytics.LogEvent(EVENT_SCENE_NAME, CreateFireBaseParametrs(parameters));

        } else {
            FirebaseAnalytics.LogEvent(EVENT_SCENE_NAME, CreateFireBaseParametrs(secondParrams));

        }

    }

    /// <summary>
    /// Sends the ad's package name, probability and reward under whatever event name the caller
    /// supplies. Unity Analytics receives the event only when player data exists.
    /// </summary>
    public void LogCrossPromotionAdComplete(string eventName, AdData ad) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("ad_package_name", ad.packageName, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("probability", ad.probability),
            new AnalyticsParameterData("reward_type", ad.rewardType),
            new AnalyticsParameterData("reward_value", ad.rewardValue),
        };

        if (DataManager.GetInstanse().userData != null) {

            AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_SCENE_NAME, 0f, secondParrams);

            FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
            Analytics.CustomEvent(eventName, CreateUnityParametrs(parameters));

        } else {
            FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(secondParrams));
        }
    }

    /// <summary>
    /// Logged under EVENT_VIDEO_AD_COMPLETE, with that event's category.
    /// </summary>
    public void LogVideoAdComplete(Advert ad) {

        // Six ad fields. Only ad_name is given first priority; the others take the constructor's
        // default, and that ranking decides which of them fit within the ten entries the Unity
        // copy keeps.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("ad_id", ad.adData.adID),
            new AnalyticsParameterData("ad_name", ad.adData.adName, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("ad_probability", ad.adData.adProbability),
            new AnalyticsParameterData("reward_type", ad.adData.rewardType),
            new AnalyticsParameterData("reward_value", ad.adData.rewardValue),
            new AnalyticsParameterData("view_count", ad.adData.viewCount),
        };

        // With no player data the event still reaches Firebase, carrying only the six ad fields,
        // and Unity Analytics receives nothing.
        if (DataManager.GetInstanse().userData != null) {

            AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_VIDEO_AD_COMPLETE, 0f, secondParrams);

            FirebaseAnalytics.LogEvent(EVENT_VIDEO_AD_COMPLETE, CreateFireBaseParametrs(parameters));
            Analytics.CustomEvent(EVENT_VIDEO_AD_COMPLETE, CreateUnityParametrs(parameters));

        } else {
            FirebaseAnalytics.LogEvent(EVENT_VIDEO_AD_COMPLETE, CreateFireBaseParametrs(secondParrams));
        }
    }

    /// <summary>
    /// Sends the base block alone with a value of 0, to Firebase only. eventName must be a key in
    /// the category table whenever the base block is built.
    /// </summary>
    public void LogBaseParrams(string eventName) {
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, 0, null);
        FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
    }

    /// <summary>
    /// Works like LogBaseParrams but passes the given integer as the event value, and it adds no
    /// extra parameters.
    /// </summary>
    public void LogEventWithOneParameters(string eventName, int value) {
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, value, null);
        FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
    }


    /// <summary>
    /// Sends the sign-up type and the player's fbId to both services. fbId is read from userData
    /// without a null check, so this throws if DataManager has no player yet.
    /// </summary>
    public void LogEventSignUp(string eventName, string type) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
                new AnalyticsParameterData("type", type, AnalyticsParameterData.FIRST_PRIORITY),
                new AnalyticsParameterData("fb_id", DataManager.GetInstanse().userData.fbId, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, 0, secondParrams);

        FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(eventName, CreateUnityParametrs(parameters));

    }

    /// <summary>
    /// Reads the extra diamond_balance from DataManager, as InitBaseParamsAndMerge does, so it
    /// shows the balance at the moment of the event.
    /// </summary>
    public void LogSpeedUpEvent(string eventName, int diamondSpent, long time) {

        // diamondSpent appears twice, as "amount" and as the base value parameter. time is passed
        // through unchanged, in whatever unit the caller uses.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("amount", diamondSpent, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("diamond_balance", DataManager.GetInstanse().userData.feather),
            new AnalyticsParameterData("time", time, AnalyticsParameterData.FIRST_PRIORITY),
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, diamondSpent, secondParrams);

        FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(eventName, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// Nurture start goes to Firebase only. It carries the creature, gene and rarity ids, with the
    /// creature id also parsed as the event value.
    /// </summary>
    public void LogEventCreatureNurtureStart(BirdData creatureData) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("creature_id", creatureData.birdId),
            new AnalyticsParameterData("gene_id", creatureData.geneId),
            new AnalyticsParameterData("rarity_id", creatureData.rarityID)
         };

        // birdId must be a numeric string, because int.Parse turns it into the event value. A
        // non-numeric id throws FormatException before anything is logged.
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_NURTURE_START, int.Parse(creatureData.birdId), secondParrams);
        FirebaseAnalytics.LogEvent(EVENT_CREATURE_NURTURE_START, CreateFireBaseParametrs(parameters));
    }

    /// <summary>
    /// value is sent both as room_index and as the event value, and this event goes to Firebase
    /// only.
    /// </summary>
    public void LogEventCreatureNurture(BirdData creatureData, int value) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("creature_id", creatureData.birdId),
            new AnalyticsParameterData("creature_user_id", creatureData.userBirdId),
            new AnalyticsParameterData("gene_id", creatureData.geneId),
            new AnalyticsParameterData("rarity_id", creatureData.rarityID),
            new AnalyticsParameterData("room_index", value)
        };


        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_NURTURE_END, value, secondParrams);
        FirebaseAnalytics.LogEvent(EVENT_CREATURE_NURTURE_END, CreateFireBaseParametrs(parameters));
    }

    /// <summary>
    /// The collected amount in value becomes only the event value and is not repeated among the
    /// creature parameters. Firebase only.
    /// </summary>
    public void LogEventCreatureCoinCollect(BirdData creatureData, int value) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
       {
            new AnalyticsParameterData("creature_id", creatureData.birdId),
            new AnalyticsParameterData("creature_level", creatureData.level),
            new AnalyticsParameterData("creature_user_id", creatureData.userBirdId)
       };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_COIN_COLLECT, value, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_COIN_COLLECT, CreateFireBaseParametrs(parameters));
    }

    /// <summary>
    /// The collected amount is sent twice, as collected_amount and as the event value, and this
    /// event goes to both services.
    /// </summary>
    public void LogEventRoomCoinClaim(int roomIndex, int value) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
           new AnalyticsParameterData("room_index", roomIndex, AnalyticsParameterData.FIRST_PRIORITY),
           new AnalyticsParameterData("collected_amount", value, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_FROM_ROOM_COIN_COLLECT, value, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_FROM_ROOM_COIN_COLLECT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_FROM_ROOM_COIN_COLLECT, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// sellReward and its valueObject are dereferenced, so a creature without a sell reward throws.
    /// level must parse as an int, because it becomes the event value.
    /// </summary>
    public void LogCreatureSellEvent(BirdData creatureData) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("creature_id", creatureData.birdId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("creature_user_id", creatureData.userBirdId),
            new AnalyticsParameterData("creature_level", creatureData.level),
            new AnalyticsParameterData("reward_type", creatureData.sellReward.type),
            new AnalyticsParameterData("reward_count", creatureData.sellReward.valueObject.count)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_SELL, int.Parse(creatureData.level), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_SELL, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_CREATURE_SELL, CreateUnityParametrs(parameters));
    }


    /// <summary>
    /// birdId is parsed as the event value, as in the nurture start event. move_from and move_to
    /// are passed through as given, and this event goes to Firebase only.
    /// </summary>
    public void LogCreatureMoveEvent(BirdData dogData, int moveFrom, int moveTo) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("move_from", moveFrom),
            new AnalyticsParameterData("move_to", moveTo),
            new AnalyticsParameterData("creature_id", dogData.birdId),
            new AnalyticsParameterData("creature_user_id", dogData.userBirdId)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_MOVE, int.Parse(dogData.birdId), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_MOVE, CreateFireBaseParametrs(parameters));
    }


    /// <summary>
    /// The creature's level is sent as creature_level and, parsed to an int, as the event value.
    /// Firebase only.
    /// </summary>
    public void LogCreatureLevelUpEvent(BirdData dogData) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("creature_id", dogData.birdId),
            new AnalyticsParameterData("creature_user_id", dogData.userBirdId),
            new AnalyticsParameterData("creature_level", dogData.level)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_LEVEL_UP, int.Parse(dogData.level), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_LEVEL_UP, CreateFireBaseParametrs(parameters));
    }

    public void LogCreaturesBreedEvent(BirdData dogData1, BirdData dogData2, string breedPlace, string childGeneId) {


        // breed_time is the sum of both parents' breedPeriod: periods of 3600 and 1800 give 5400,
        // in whatever unit breedPeriod uses. It is long, so the sum does not wrap while the total
        // stays within long's range.
        long breedTime = dogData1.breedPeriod + dogData2.breedPeriod;

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("pair1_id", dogData1.birdId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("pair2_id", dogData2.birdId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("pair1_user_id", dogData1.userBirdId),
            new AnalyticsParameterData("pair2_user_id", dogData2.userBirdId),
            new AnalyticsParameterData("breed_time", breedTime),
            new AnalyticsParameterData("breed_place", breedPlace),
            new AnalyticsParameterData("child_gene_id", childGeneId, AnalyticsParameterData.FIRST_PRIORITY)
        };

        // breedPlace must be numeric, because it is parsed as the event value. It is also sent
        // unparsed as breed_place.
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_BREED, int.Parse(breedPlace), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_BREED, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_CREATURE_BREED, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// Mirrors the breed start event and adds the card id, the child's name and the child's id. It
    /// goes to Firebase only, and cardData is dereferenced, so it must not be null.
    /// </summary>
    public void LogCreaturesBreedEventEnd(BirdData dogData1, BirdData dogData2, string breedPlace, string dogId, CardData cardData) {

        long breedTime = dogData1.breedPeriod + dogData2.breedPeriod;

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("pair1_id", dogData1.birdId),
            new AnalyticsParameterData("pair2_id", dogData2.birdId),
            new AnalyticsParameterData("pair1_user_id", dogData1.userBirdId),
            new AnalyticsParameterData("pair2_user_id", dogData2.userBirdId),
            new AnalyticsParameterData("breed_time", breedTime),
            new AnalyticsParameterData("breed_place", breedPlace),
            new AnalyticsParameterData("card_card_id", cardData.id),
            new AnalyticsParameterData("child_name", cardData.cardName),
            new AnalyticsParameterData("child_id", dogId)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_CREATURE_BREED_END, int.Parse(breedPlace), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_CREATURE_BREED_END, CreateFireBaseParametrs(parameters));
    }

    public void LogTutorialStep(int step, TutorialStep tutorialStep) {

        // The current sub-step is found through currentSubStepIndex, which must be a valid index
        // into tutorialSubSteps. Otherwise this throws before anything is logged.
        int tutorialSubStepId = tutorialStep.stepData.tutorialSubSteps[tutorialStep.currentSubStepIndex].subStepData.id;

        // The three tutorial flags come from PreferenceManager as strings produced by ToString on
        // their results, so they are sent as text rather than numbers.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("step_id", tutorialStep.stepData.id),
            new AnalyticsParameterData("step_name", tutorialStep.stepData.name),
            new AnalyticsParameterData("step_type", tutorialStep.stepData.type),
            new AnalyticsParameterData("sub_step_id", tutorialSubStepId),
            new AnalyticsParameterData("step_requirement", tutorialStep.stepData.requirement),
            new AnalyticsParameterData("sub_step_requirement", tutorialStep.stepData.tutorialSubSteps[tutorialStep.currentSubStepIndex].subStepData.requirement),
            new AnalyticsParameterData("reward_name", tutorialStep.stepData.rewardName),
            new AnalyticsParameterData("tutorial_first_quest_fail", manager.PreferenceManager.getInstance().IsTutorialFirstQuestFail().ToString()),
            new AnalyticsParameterData("tutorial_first_breed", manager.PreferenceManager.getInstance().IsTutorialFirstBreed().ToString()),
            new AnalyticsParameterData("is_tutorial_passed", manager.PreferenceManager.getInstance().IsTutorialPassed().ToString())
        };

        // The category lookup uses the base EVENT_TUTORIAL_STEPS name, while the event itself goes
        // out under the composed name below. step is only the event value.
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_TUTORIAL_STEPS, step, secondParrams);

        // For step id 4 and sub-step id 2 the name becomes tutorial_steps_4_subStep_2, so each
        // sub-step gets its own Firebase event.
        string EVENT = EVENT_TUTORIAL_STEPS + "_" + tutorialStep.stepData.id + "_subStep_" + tutorialSubStepId;
        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
    }

    /// <summary>
    /// Carries no parameters of its own. The new level reaches both services through the base
    /// block, and the event value is 0.
    /// </summary>
    public void LogUserLevelUp() {
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_LEVEL_UP, 0, null);
        FirebaseAnalytics.LogEvent(EVENT_LEVEL_UP, CreateFireBaseParametrs(parameters));

        Analytics.CustomEvent(EVENT_LEVEL_UP, CreateUnityParametrs(parameters));
    }

    public void LogItemMoveEvent(string itemId, string itemName, int moveFrom, int moveTo) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("item_id", itemId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("item_name", itemName),
            new AnalyticsParameterData("move_from", moveFrom, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("move_to", moveTo, AnalyticsParameterData.FIRST_PRIORITY)
        };

        // itemId must be numeric, because it is parsed as the event value. It is also sent as the
        // first-priority item_id string.
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_ITEM_MOVE, int.Parse(itemId), secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_ITEM_MOVE, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_ITEM_MOVE, CreateUnityParametrs(parameters));
    }

    public void LogItemSellEvent(ItemData itemData) {

        string currencyType;
        int sellPrice;

        // A zero diamond sell price means the item sells for coins. With sellPriceFeather 0 and
        // sellPriceCoins 40, the result is sell_price_coin = 40 and an event value of 40. A
        // diamond price of 5 gives sell_price_diamond = 5, and the coin price is ignored.
        if (itemData.sellPriceFeather == 0) {
            currencyType = "sell_price_coin";
            sellPrice = itemData.sellPriceCoins;
        } else {
            currencyType = "sell_price_diamond";
            sellPrice = itemData.sellPriceFeather;
        }

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("item_id", itemData.itemId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("user_item_id", itemData.userItemId),
            new AnalyticsParameterData(currencyType, sellPrice, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_ITEM_SELL, sellPrice, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_ITEM_SELL, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_ITEM_SELL, CreateUnityParametrs(parameters));
    }

    public void LogItemBuyEvent(ItemData itemData) {

        string currencyType;
        int price;

        // Same currency choice as selling, with the coin price read from itemData.price. For
        // example, buyPriceFeather 0 and price 200 give price_coin = 200 and an event value of
        // 200.
        if (itemData.buyPriceFeather == 0) {
            currencyType = "price_coin";
            price = itemData.price;
        } else {
            currencyType = "price_diamond";
            price = itemData.buyPriceFeather;
        }

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("item_id", itemData.itemId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData(currencyType, price, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_ITEM_BUY, price, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_ITEM_BUY, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_ITEM_BUY, CreateUnityParametrs(parameters));
    }

    public void LogThemeBuyEvent(ShopItemData shopItemData) {

        string currencyType;
        int price;

        // Same rule as LogItemBuyEvent, but read from ShopItemData properties, and the theme's
        // name is also sent as item_name.
        if (shopItemData.BuyPriceFeather == 0) {
            currencyType = "price_coin";
            price = shopItemData.Price;
        } else {
            currencyType = "price_diamond";
            price = shopItemData.BuyPriceFeather;
        }

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("item_id", shopItemData.ItemId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData(currencyType, price, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("item_name", shopItemData.Name)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_THEME_BUY, price, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_THEME_BUY, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_THEME_BUY, CreateUnityParametrs(parameters));
    }

    public void LogStoryQuestStartEvent(QuestData questData, int currentIndex, int successProcent) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("story_quest_id", questData.Id, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("quest_name", questData.Title),
            new AnalyticsParameterData("chapter", questData.chapterId),
            new AnalyticsParameterData("number", currentIndex),
            new AnalyticsParameterData("success_procent", successProcent)
        };

        // For chapter 2 and quest index 5 the event name is story_quest_start_2_5. chapterId is
        // also used as the event value, while the category lookup keeps the base name.
        string EVENT = EVENT_STORY_QUEST_START + "_" + questData.chapterId + "_" + currentIndex;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_STORY_QUEST_START, questData.chapterId, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));
    }

    public void LogStoryQuestCompleteEvent(QuestData questData, int currentIndex, List<RewardData> rewardList, string rewardStatus, int successProcent) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("story_quest_id", questData.Id, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("quest_name", questData.Title),
            new AnalyticsParameterData("chapter", questData.chapterId),
            new AnalyticsParameterData("number", currentIndex),
            new AnalyticsParameterData("status", rewardStatus, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("success_procent", successProcent, AnalyticsParameterData.FIRST_PRIORITY)
        };

        // Reward parameters are placed ahead of the quest fields, and InitBaseParamsAndMerge then
        // puts the base block ahead of both. The final order is base, rewards, quest fields: with
        // two rewards that is 13 + 6 + 6 = 25 entries before the Unity copy keeps ten.
        AnalyticsParameterData[] rewardsParams = CreateRewardsParams(rewardList);

        AnalyticsParameterData[] newSecondParamArray = new AnalyticsParameterData[rewardsParams.Length + secondParrams.Length];
        Array.Copy(rewardsParams, newSecondParamArray, rewardsParams.Length);
        Array.Copy(secondParrams, 0, newSecondParamArray, rewardsParams.Length, secondParrams.Length);

        // Chapter 3 and index 1 give story_quest_complete_3_1, matching the start event's suffix
        // scheme so a quest's start and completion share a suffix.
        string EVENT = EVENT_STORY_QUEST_COMPLETE + "_" + questData.chapterId + "_" + currentIndex;

        // The number of rewards, not their amounts, becomes the event value. An empty list gives a
        // value of 0 and no reward parameters.
        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_STORY_QUEST_COMPLETE, rewardList.Count, newSecondParamArray);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));
    }

    public void LogDailyQuestStartEvent(QuestData questData, int currentIndex, int successProcent) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
       {
            new AnalyticsParameterData("quest_name", questData.Title),
            new AnalyticsParameterData("number", currentIndex, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("success_procent", successProcent, AnalyticsParameterData.FIRST_PRIORITY)
       };

        // Daily quests have no chapter, so only the index is appended: index 3 gives
        // daily_quest_start_3. The index is also the event value.
        string EVENT = EVENT_DAILY_QUEST_START + "_" + currentIndex;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_DAILY_QUEST_START, currentIndex, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));

    }

    public void LogDailyQuestCompleteEvent(QuestData questData, int currentIndex, List<RewardData> rewardList, string rewardStatus, int successProcent) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
                    new AnalyticsParameterData("quest_name", questData.Title),
                    new AnalyticsParameterData("number", currentIndex),
                    new AnalyticsParameterData("status", rewardStatus, AnalyticsParameterData.FIRST_PRIORITY),
                    new AnalyticsParameterData("success_procent", successProcent, AnalyticsParameterData.FIRST_PRIORITY),
        };

        // Same merge as the story quest completion: reward parameters first, then the daily
        // fields, then the base block in front of both.
        AnalyticsParameterData[] rewardsParams = CreateRewardsParams(rewardList);

        AnalyticsParameterData[] newSecondParamArray = new AnalyticsParameterData[rewardsParams.Length + secondParrams.Length];
        Array.Copy(rewardsParams, newSecondParamArray, rewardsParams.Length);
        Array.Copy(secondParrams, 0, newSecondParamArray, rewardsParams.Length, secondParrams.Length);

        // Index 2 gives daily_quest_complete_2, and the reward count is the event value.
        string EVENT = EVENT_DAILY_QUEST_COMPLETE + "_" + currentIndex;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_DAILY_QUEST_COMPLETE, rewardList.Count, newSecondParamArray);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));

    }

    public void LogGoalEvent(GoalData goalData) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("goal_id", goalData.Id, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("goal_name", goalData.Title)
        };

        // The goal's own reward list supplies the reward parameters and, through its Count, the
        // event value.
        AnalyticsParameterData[] rewardsParams = CreateRewardsParams(goalData.GoalReward);

        AnalyticsParameterData[] newSecondParamArray = new AnalyticsParameterData[rewardsParams.Length + secondParrams.Length];
        Array.Copy(rewardsParams, newSecondParamArray, rewardsParams.Length);
        Array.Copy(secondParrams, 0, newSecondParamArray, rewardsParams.Length, secondParrams.Length);

        // Goal id 12 gives the event name complete_goal_12. The category lookup uses
        // EVENT_COMPLETE_GOAL.
        string EVENT = EVENT_COMPLETE_GOAL + "_" + goalData.Id;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_COMPLETE_GOAL, goalData.GoalReward.Count, newSecondParamArray);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));

    }

    /// <summary>
    /// eventName is both the name sent and the category key, so it must be registered in Init,
    /// normally as one of the gift names. The reward count becomes the event value.
    /// </summary>
    public void LogGiftEvent(string eventName, GiftData giftData) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("gift_id", giftData.Id, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] rewardsParams = CreateRewardsParams(giftData.rewardList);

        AnalyticsParameterData[] newSecondParamArray = new AnalyticsParameterData[rewardsParams.Length + secondParrams.Length];
        Array.Copy(rewardsParams, newSecondParamArray, rewardsParams.Length);
        Array.Copy(secondParrams, 0, newSecondParamArray, rewardsParams.Length, secondParrams.Length);

        string EVENT = eventName;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, giftData.rewardList.Count, newSecondParamArray);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// friendCount is sent as friend_count and as the event value. userId is the other player's id,
    /// not the current player's, which reaches the event through the base block.
    /// </summary>
    public void LogEventAboutFriend(string eventName, string userId, int friendCount) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("friend_count", friendCount, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("friend_id", userId, AnalyticsParameterData.FIRST_PRIORITY)
       };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(eventName, friendCount, secondParrams);

        FirebaseAnalytics.LogEvent(eventName, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(eventName, CreateUnityParametrs(parameters));
    }

    public void LogEventBuyNewRoom(int roomNumber, int coinSpent) {

        // Room number 3 gives buy_new_room_3. coinSpent is the event value, no other parameters
        // are added, and the event goes to Firebase only.
        string EVENT = EVENT_BUY_NEW_ROOM + "_" + roomNumber;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_BUY_NEW_ROOM, coinSpent, null);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
    }

    public void LogEventPackBuy(ChestData chestData, List<RewardData> rewardList) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {

            new AnalyticsParameterData("price_currency", chestData.priceCurrency),
            new AnalyticsParameterData("chest_type", chestData.type)

        };

        // Reward parameters come first, then currency and chest type. The event name appends the
        // chest id, as in pack_buy_7 for id 7, and the chest price is the event value.
        AnalyticsParameterData[] rewardsParams = CreateRewardsParams(rewardList);

        AnalyticsParameterData[] newSecondParamArray = new AnalyticsParameterData[rewardsParams.Length + secondParrams.Length];
        Array.Copy(rewardsParams, newSecondParamArray, rewardsParams.Length);
        Array.Copy(secondParrams, 0, newSecondParamArray, rewardsParams.Length, secondParrams.Length);

        string EVENT = EVENT_PACK_BUY + "_" + chestData.id;

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_PACK_BUY, chestData.price, newSecondParamArray);

        FirebaseAnalytics.LogEvent(EVENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT, CreateUnityParametrs(parameters));
    }

    public void LogEventPayment(float moneySpent, string packageName, string sku, string market) {
        // moneySpent is a float and is sent both as money_spent and as the event value, so
        // fractional amounts reach Firebase unrounded.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {

            new AnalyticsParameterData("package_name", packageName),
            new AnalyticsParameterData("sku", sku),
            new AnalyticsParameterData("market", market),
            new AnalyticsParameterData("money_spent", moneySpent, AnalyticsParameterData.FIRST_PRIORITY)


        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_PAYMENT, moneySpent, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_PAYMENT, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_PAYMENT, CreateUnityParametrs(parameters));

    }

    public void LogEventUpgradeRoom(int roomIndex, int upgradePrice, int newLevel) {
        // The previous level is derived rather than passed in: newLevel 4 gives room_old_level 3,
        // and newLevel 0 would give -1. roomIndex is the event value.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("room_index", roomIndex, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("upgrade_price", upgradePrice, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("room_current_level", newLevel, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("room_old_level", newLevel - 1)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_UPGRADE_ROOM, roomIndex, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_UPGRADE_ROOM, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_UPGRADE_ROOM, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// The oven's level is both oven_level and the event value. Cost, currency and time come from
    /// the same contract data.
    /// </summary>
    public void LogEventUpgradeOven(FoodContractData foodContractData) {
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("id", foodContractData.id),
            new AnalyticsParameterData("upgrade_price", foodContractData.upgradeCost, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("upgrade_currency", foodContractData.upgradeCurrency),
            new AnalyticsParameterData("oven_level", foodContractData.level, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("upgrade_time", foodContractData.upgradeTime, AnalyticsParameterData.FIRST_PRIORITY)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_OVEN_UPGRADE, foodContractData.level, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_OVEN_UPGRADE, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_OVEN_UPGRADE, CreateUnityParametrs(parameters));
    }

    public void LogEventFoodOrder(UserFoodContractData userFoodContractData, int updatePrice) {

        // Only update_price is given second priority, so in the Unity copy it sorts after the
        // three first-priority contract fields. contractId is also the event value.
        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("contract_id", userFoodContractData.contractId, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("produced_food", userFoodContractData.producedFood, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("food_produce_remaining_time", userFoodContractData.foodProduceRemainingTime, AnalyticsParameterData.FIRST_PRIORITY),
            new AnalyticsParameterData("update_price", updatePrice, AnalyticsParameterData.SECOND_PRIORITY)
        };


        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_OVEN_ORDER, userFoodContractData.contractId, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_OVEN_ORDER, CreateFireBaseParametrs(parameters));
        Analytics.CustomEvent(EVENT_OVEN_ORDER, CreateUnityParametrs(parameters));
    }

    /// <summary>
    /// Sent to Firebase only, with a value of 0. It carries the dialog and action names and the
    /// current DIALOG_PARAMETER_EXTENSION value.
    /// </summary>
    public void LogEventForDialog(string dialogName, string actionName) {

        AnalyticsParameterData[] secondParrams = new AnalyticsParameterData[]
        {
            new AnalyticsParameterData("dialog_name", dialogName),
            new AnalyticsParameterData("action_name", actionName),
            new AnalyticsParameterData("extension", DIALOG_PARAMETER_EXTENSION)
        };

        AnalyticsParameterData[] parameters = InitBaseParamsAndMerge(EVENT_DIALOG, 0, secondParrams);

        FirebaseAnalytics.LogEvent(EVENT_DIALOG, CreateFireBaseParametrs(parameters));
    }

    //####################################################################
    //                          OTHER DOBULE_EVENTS PART
    //####################################################################

    private AnalyticsParameterData[] CreateRewardsParams(List<RewardData> rewardList) {
        // Each reward yields three first-priority parameters whose names embed its type. For a
        // type T they are reward_type_T (the type itself), reward_T_id and reward_T_count. Two
        // rewards of the same type produce the same three names, which Firebase receives twice and
        // the Unity conversion tries to merge.
        List<AnalyticsParameterData> analyticsParameterDatas = new List<AnalyticsParameterData>();

        // An empty list gives an empty array, and callers then pass only their own fields. A null
        // list throws at Count.
        for (int i = 0; i < rewardList.Count; i++) {
            analyticsParameterDatas.Add(new AnalyticsParameterData("reward_type_" + rewardList[i].type, rewardList[i].type, AnalyticsParameterData.FIRST_PRIORITY));
            analyticsParameterDatas.Add(new AnalyticsParameterData("reward_" + rewardList[i].type + "_id", rewardList[i].valueObject.id, AnalyticsParameterData.FIRST_PRIORITY));
            analyticsParameterDatas.Add(new AnalyticsParameterData("reward_" + rewardList[i].type + "_count", rewardList[i].valueObject.count, AnalyticsParameterData.FIRST_PRIORITY));
        }

        return analyticsParameterDatas.ToArray();
    }

    public Dictionary<string, object> CreateUnityParametrs(AnalyticsParameterData[] eventParametrs) {

        // Sorts the caller's array in place by ascending priority value, which is why each Log
        // method builds its Firebase parameters before calling this. Array.Sort is not stable, so
        // entries with equal priority can land in any order.
        Array.Sort(eventParametrs, eventParametrsComparator);

        Dictionary<string, object> resultDictionary = new Dictionary<string, object>();

        // The limit counts array positions, not distinct names. A duplicate merged into an
        // existing key still uses one of the ten slots, so the result can hold fewer than ten
        // keys, and everything after position nine is left out.
        int maxParameters = 10;

        for (int i = 0; i < eventParametrs.Length; i++) {

            if (i >= maxParameters)
                break;

            // A repeated name is combined by converting both values to int and adding them, so 3
            // and 4 become 7. If either value cannot be converted, such as a non-numeric string,
            // the exception is swallowed and the value already stored stays.
            if (resultDictionary.ContainsKey(eventParametrs[i].parameterName)) {

                try {
                    resultDictionary[eventParametrs[i].parameterName] = Convert.ToInt32(resultDictionary[eventParametrs[i].parameterName]) + Convert.ToInt32(eventParametrs[i].parameterValue);
                } catch (Exception) {

                }

            } else {
                resultDictionary.Add(eventParametrs[i].parameterName, eventParametrs[i].parameterValue);
            }
        }

        return resultDictionary;
    }

    /// <summary>
    /// Copies each entry's prebuilt Firebase parameter in the array's current order, with no limit
    /// and no de-duplication. Repeated names are passed to Firebase as separate entries, and an
    /// empty input gives an empty array.
    /// </summary>
    public Parameter[] CreateFireBaseParametrs(AnalyticsParameterData[] eventParametrs) {
        Parameter[] resultParameter = new Parameter[eventParametrs.Length];

        for (int i = 0; i < resultParameter.Length; i++) {
            resultParameter[i] = eventParametrs[i].fireBaseParameter;
        }
        return resultParameter;
    }

    /// <summary>
    /// Orders parameters by ascending numeric priority and reports equal priorities as equal.
    /// CreateUnityParametrs sorts with it, so lower priority values are the ones kept under the
    /// ten-entry limit.
    /// </summary>
    public class EventParametrsComparator : IComparer<AnalyticsParameterData> {
        public int Compare(AnalyticsParameterData object1, AnalyticsParameterData object2) {
            if (object1.priority < object2.priority) return -1;
            if (object1.priority > object2.priority) return 1;
            else return 0;
        }
    }
}
