/*
 * Holds the app's shared settings as static fields: server and store addresses, folders under
 * Unity's persistentDataPath, gameplay limits and timings, platform codes, parrot name pools and
 * format strings for goal text. No logic runs here beyond string concatenation. Many URLs are
 * built from HOST_URL or STATIC_HOST_URL, and many folders from persistentDataPath, so editing a
 * base value moves every entry derived from it. Static field initializers run in textual order, so
 * each base field must stay declared above the fields that read it. The scalar fields are
 * readonly, but the arrays are plain public fields.
 */
using System;
using message;
using assets;
using item;
using UnityEngine;
using cage;

namespace util
{
	public class UtilConstants
	{
        public static readonly String AD_ROTATOR_SERVER_URL = "http://ads.example/appservice/api.php?";
        
        /// <summary>
        /// Base for most folder URLs below. STATIC_HOST_URL holds the same text as a separate base,
        /// so the avatar, character and asset-bundle URLs follow STATIC_HOST_URL instead.
        /// </summary>
        public static readonly String HOST_URL = "http://mainhost.example/petnew/";

        public static readonly String API_URL = "http://mainhost.example/petnew/api.php?";

        public static readonly String API_STAGE_URL = "http://mainhost.example/petnew/api.php?";

        public static readonly String STATIC_HOST_URL = "http://mainhost.example/petnew/";

        /// <summary>
        /// A complete literal rather than one built from HOST_URL, so it does not follow a change
        /// to HOST_URL.
        /// </summary>
        public static readonly String RESOURCES_PATH = "http://mainhost.example/petnew/resources/res_320_480/";

        public static readonly string APP_VERSION = "73";

        /// <summary>
        /// Copies API_STAGE_URL's value at initialization. This works only because API_STAGE_URL is
        /// declared above; a field declared below would still be null at this point.
        /// </summary>
        public static readonly string SERVER_URL = API_STAGE_URL;

        public static readonly string EXCEPTION_HANDLING_URL = "http://errors.example/exception_handler/exception.php";

        public static readonly int PIXEL_TO_UNIT = 100;

        /// <summary>
        /// Kept as a fraction, 0.05f for five per cent, whereas BOOST_MAX_PERCENT stores a whole
        /// number, 5.
        /// </summary>
        public static readonly float COLLECT_BUTTON_SHOW_PERCENTAGE = 0.05f;

        public static readonly int RENAME_CHARACTERS_MAX_COUNT = 20;

        public static readonly String FB_APP_ID = "YOUR_FACEBOOK_APP_ID";

        public static readonly String UNITY_PROJECT_ID = "YOUR_UNITY_PROJECT_ID";

        /// <summary>
        /// Four distinct integer codes, 1 to 4, one per platform.
        /// </summary>
        public static readonly int GOOGLE_VERSION = 1;
        public static readonly int AMAZON_VERSION = 2;
        public static readonly int WINDOWS_VERSION = 3;
        public static readonly int IOS_VERSION = 4;

        public static readonly int MAX_GOOD_SPIN_COUNT = 5;

        public static readonly int BOOST_MAX_PERCENT = 5;

        public static readonly float DRAG_FISHES_RADIUS = 2f;

        public static readonly int HIDE_MAIN_VIEW_PANEL_TIME = 60;

        /// <summary>
        /// These versions are strings, so an ordinal comparison puts "10" before "2" unless they
        /// are parsed first.
        /// </summary>
        public static readonly String AMAZON_CONFIG_VERSION = "5";
        public static readonly String GOOGLE_CONFIG_VERSION = "2";
        public static readonly String CONFIG_VERSION = "2";

		/// <summary>
		/// Not readonly: any code can replace the array or change its elements at run time. The
		/// same names are repeated as separate literals inside PARROT_NAMES, so a rename must be
		/// made in both places.
		/// </summary>
		public static String[] MALE_PARROT_NAMES = new String[] {"Addie", "Aponi", "Arturo", "Ayo", "Bangles", "Banjo", "Bingo", "Bongo", "Bowie", "Bravo", "Brodie", "Brutus", "Buzz", "Caesar", "Captain", "Carlos", "Chaos", "Chi-Chi", "Chico", "Coco", "Copernicus", "Cowboy", "Cracker", "Crunch", "Cubby", "Dali", "Dandy", "Dante", "Dinky", "Disco", "Ducky", "Duke", "Dusty", "Einstein", "Elan", "Elmo", "Elvis", "Ewok", "Fargo", "Flapper", "Flintstone", "Flip", "Flipper", "Fluff", "Fly", "Gabriel", "Ghost", "Gizmo", "Grumpy", "Gusto", "Hagar", "Hamlet", "Hammer", "Harley", "Hobbit", "Hopper", "Howdy", "Hummer", "Hurley", "Indigo", "Irwin", "Pachua", "Pip", "Pitter", "Pocco", "Polo", "Poppy", "Puddin", "Rambo", "Ranger", "Reebok", "Rico", "Rio", "Rocket", "Rocko", "Rocky", "Talky", "Tickles", "Tiki", "Tippy", "Tito", "Tiva", "Tomi", "Tongo", "Tonto", "Topper", "Trigger", "Tugger", "Twinkle", "Twinkles", "Twister", "Yacko", "Yapper", "Zack", "Zipper" };
		public static String[] FEMALE_PARROT_NAMES = new String[] {"Amara", "Amina", "Anaya", "Bella", "Bibi", "Carma", "Cha-Cha", "Cherry", "Chita", "Daisy", "Doli", "Fala", "Fana", "Fanta", "Foxy", "Gia", "Ginger", "Gracie", "Penny", "Pepita" };
		
		/// <summary>
		/// Holds the 95 male names in MALE_PARROT_NAMES order, then the 20 female names from
		/// FEMALE_PARROT_NAMES, 115 entries in all, so indices 95 to 114 are the female names.
		/// </summary>
		public static String[] PARROT_NAMES = new String[]{
			"Addie", "Aponi", "Arturo", "Ayo", // A							
			"Bangles", "Banjo", "Bingo", "Bongo", "Bowie", "Bravo", "Brodie", "Brutus", "Buzz", // B
			"Caesar", "Captain", "Carlos", "Chaos", "Chi-Chi", "Chico", "Coco", "Copernicus", "Cowboy", "Cracker", "Crunch", "Cubby", // C
			"Dali", "Dandy", "Dante", "Dinky", "Disco", "Ducky", "Duke", "Dusty", // D
			"Einstein", "Elan", "Elmo", "Elvis", "Ewok", // E
			"Fargo", "Flapper", "Flintstone", "Flip", "Flipper", "Fluff", "Fly", // F				
			"Gabriel", "Ghost", "Gizmo", "Grumpy", "Gusto", // G
			"Hagar", "Hamlet", "Hammer", "Harley", "Hobbit", "Hopper", "Howdy", "Hummer", "Hurley", // H
			"Indigo", "Irwin", // I
			"Pachua", "Pip", "Pitter", "Pocco", "Polo", "Poppy", "Puddin", // P	
			"Rambo", "Ranger", "Reebok", "Rico", "Rio", "Rocket", "Rocko", "Rocky", // R
			"Talky", "Tickles", "Tiki", "Tippy", "Tito", "Tiva", "Tomi", "Tongo", "Tonto", "Topper", "Trigger", "Tugger", "Twinkle", "Twinkles", "Twister", // T			
			"Yacko", "Yapper", // Y
			"Zack", "Zipper",
			
			"Amara", "Amina", "Anaya", "Bella", "Bibi", "Carma", "Cha-Cha", "Cherry", "Chita", "Daisy", "Doli", "Fala", "Fana", "Fanta", "Foxy", "Gia", "Ginger", "Gracie", "Penny", "Pepita"
			};
		
		/// <summary>
		/// Index 0 is "Male" and index 1 is "Female".
		/// </summary>
		public static String[] SEX = new String[] {"Male", "Female"};

		/// <summary>
		/// Four dialogue lines at indices 0 to 3.
		/// </summary>
		public static String[] CHAPTER_1_STRINGS = new String[] { "Oh hello there! I am Chloe! Thank you for visiting our kindergarten!", "Children will be happy to know that their favorite puppies are here!", "I hope you have brought lots of puppies today!", "Kids are going to be so happy! They cannot wait to play with them!" };

		public static readonly float NEST_X = -0.1f;
        public static readonly float NEST_Y = -2.2f;

        /// <summary>
        /// Ordered from smallest to largest: mobile 4.2, mini tablet 6, tablet 8.9.
        /// </summary>
        public static readonly float MINI_TABLET_DIAGONAL = 6;
        public static readonly float TABLET_DIAGONAL = 8.9f;
        public static readonly float MOBILE_DIAGONAL = 4.2f;

        public static readonly float SCALE_FOR_BIG_DISPLAYS = .82f;

		/// <summary>
		/// Each of these reads Application.persistentDataPath once, when the type's static fields
		/// are initialized, and keeps the joined string after that. Each adds a subfolder that
		/// begins with "/", so SHOP_BIRD_SMALL_PATH is persistentDataPath + "/shop_birds/heads".
		/// </summary>
		public static readonly String SHOP_ITEM_PATH = Application.persistentDataPath + "/shop_items";
		public static readonly String SHOP_BIRD_PATH = Application.persistentDataPath + "/shop_birds";
		public static readonly String SHOP_BIRD_SMALL_PATH = Application.persistentDataPath + "/shop_birds/heads";
		public static readonly String SHOP_CHEST_PATH = Application.persistentDataPath + "/shop_chests";
		public static readonly String SHOP_BACKGROUND_PATH = Application.persistentDataPath + "/backgrounds";
		public static readonly String CAGES_BACKGROUND_PATH = Application.persistentDataPath + "/backgrounds/dialog";
        public static readonly String ELIXIR_PATH = Application.persistentDataPath + "/elixirs";
		public static readonly String NEWS_PATH = Application.persistentDataPath + "/news";
		public static readonly String QUEST_ICONS_PATH = Application.persistentDataPath + "/quests";
		public static readonly String AVATAR_ICONS_PATH = Application.persistentDataPath + "/avatars";
		public static readonly String CHARACTER_ICONS_PATH = Application.persistentDataPath + "/characters";
		public static readonly String CHARACTER_SMALL_ICONS_PATH = Application.persistentDataPath + "/characters/small";

		/// <summary>
		/// Each is built from HOST_URL and ends in "/", so a file name can be appended directly.
		/// BIRDS_URL and SHOP_BIRDS_URL end up as the same text. The heads and dialog subfolders
		/// here match the local folder paths above.
		/// </summary>
		public static readonly String BIRDS_URL = HOST_URL + "birds/";
		public static readonly String ELIXIR_RESOURCES_URL = HOST_URL + "resources/elixir/";
		public static readonly String SHOP_ITEMS_URL = HOST_URL + "items/";
		public static readonly String SHOP_BACKGROUNDS_URL = HOST_URL + "backgrounds/";
		public static readonly String CAGES_BACKGROUNDS_URL = HOST_URL + "backgrounds/dialog/";
		public static readonly String SHOP_BIRDS_URL = HOST_URL + "birds/";
		public static readonly String SHOP_BIRDS_SMALL_URL = HOST_URL + "birds/heads/";
		public static readonly String SHOP_CHEST_URL = HOST_URL + "chests/";
		public static readonly String QUEST_ICONS_URL = HOST_URL + "quests/";
		public static readonly String GOAL_ICON_URL = HOST_URL + "images/goal/";
		public static readonly String DECOR_GIF_URL = HOST_URL + "images/decor_gifs/";
		/// <summary>
		/// These three use STATIC_HOST_URL rather than HOST_URL, as ASSET_BUNDLES_URL does.
		/// </summary>
		public static readonly String AVATAR_ICON_URL = STATIC_HOST_URL + "images/avatars/";
		public static readonly String CHARACTER_ICON_URL = STATIC_HOST_URL + "images/characters/";
		public static readonly String CHARACTER_SMALL_ICON_URL = STATIC_HOST_URL + "images/characters/small/";
		/// <summary>
		/// The doubled backslashes are read as single ones in a regular C# string literal.
		/// </summary>
		public static readonly String SCREENSHOT_PATH = "C:\\Data\\Users\\Public\\Pictures";
		public static readonly String NEWS_URL = "http://news.example/apps/birdland/images/news_tutorial/";
		public static readonly String ASSET_BUNDLES_URL = STATIC_HOST_URL + "resources/asset_bundles/";

		public static readonly String WINDOWS_MARKET_URL = "http://www.windowsphone.com/en-us/store/app/birdland/7b3c5e1e-3f23-4a99-9f0c-3b21d165be1b";
		public static readonly String IOS_APP_STORE_URL = "https://itunes.apple.com/us/app/birdland-pet-game/id969934182?ls=1&mt=8";
		public static readonly String GOOGLE_PLAY_MARKET_URL = "market://details?id=com.velvevia.dogworld";
		public static readonly String AMAZON_APP_STORE_URL ="amzn://apps/android?p=com.velvevia.dogworld";

		/// <summary>
		/// Three distinct rating-state values: 1, 0 and -1.
		/// </summary>
		public static readonly int APP_RATED = 1;
		public static readonly int APP_CAN_RATE = 0;
		public static readonly int NEVER_SHOW_RATE = -1;

		/// <summary>
		/// Each starts with "/" and has no trailing slash, so base + WALL_PATH gives exactly one
		/// separator when the base has no trailing slash.
		/// </summary>
		public static readonly String WALL_PATH = "/wall";
		public static readonly String GROUND_PATH = "/ground";
		public static readonly String CEILING_PATH = "/ceiling";

		public static readonly String GOAL_DATA_PATH = Application.persistentDataPath + "/goals";
		/// <summary>
		/// Gives persistentDataPath + "/goals/goals.txt". GOAL_DATA_PATH must stay declared above
		/// this field, and ACHIEVEMENT_DATA_PATH must stay above ACHIEVEMENT_DATA_FILE_PATH.
		/// </summary>
		public static readonly String GOAL_DATA_FILE_PATH = GOAL_DATA_PATH + "/goals.txt";
		public static readonly String GOAL_ICON_PATH = GOAL_DATA_PATH + "/goal_icons";

		public static readonly String ACHIEVEMENT_DATA_PATH = Application.persistentDataPath + "/achievements";
        public static readonly String ACHIEVEMENT_DATA_FILE_PATH = ACHIEVEMENT_DATA_PATH + "/achievements.txt";

		public static readonly int DEFAULT_DIFFERENT_BIRD_BY_CAGE_COUNT = 7;
		/// <summary>
		/// These IDs are strings, so they compare as text, not as numbers.
		/// </summary>
		public static readonly String VALENTINE_THEME_ID = "28";
		public static readonly String GIFT_BOX_ID = "419";

		public static readonly int TOAST_TEXT_MIN_LIMIT = 21;

		public static readonly float TOAST_TIME = 2.5f;
		public static readonly float TOAST_TIME_LONG = 1.5f;
		public static readonly float ELIXIR_TOAST_TIME = 0.7f;
		public static readonly float TOAST_TIME_SLOW = 3.4f;

		public static readonly int PASSED_TIME_SECONDS_REALOAD = 90;

		/// <summary>
		/// Values range from 2 to 4; FRIENDS_BUTTON_LEVEL is the lowest.
		/// </summary>
		public static readonly int EGG_BUTTONS_LEVEL = 3;
		public static readonly int FRIENDS_BUTTON_LEVEL = 2;
		public static readonly int CAGES_BUTTON_LEVEL = 3;
		public static readonly int CHAT_BUTTON_LEVEL = 4;
		public static readonly int FEATURED_BUTTON_LEVEL = 4;

		public static readonly int FRIENDS_LIMIT = 50;

		public static readonly int CLUB_EXP_MAX_LEVEL = 50;
		public static readonly int CLUB_EXP_ADMIN = 10;

		public static readonly int ANIMATED_COIN_COUNT = 20;
		public static readonly int ANIMATED_DIAMOND_COUNT = 20;

		public static readonly int LATER_BUTTON_HIDE_COUNT = 2;

		/// <summary>
		/// Composite-format strings for string.Format. The trailing comment on each line is its
		/// index. {0}, {1} and {2} take the arguments in order, so entry 4 with 3 gives "Have 3
		/// Tank(s)", and entry 22 with "main" and 2 gives "Expand your main tank to level 2".
		/// Passing fewer arguments than an entry's highest placeholder needs makes string.Format
		/// throw FormatException; extra arguments are ignored.
		/// </summary>
		public static String[] GOALS_DESCRIPTION = new String[]{
			"Have {0} of {1} Fish in tank {2}", // 0
			"Have {0} of {1} Item in tank {2}", // 1
			"Get {0} of {1} Fish", // 2
			"Get {0} of {1} Item", // 3
			"Have {0} Tank(s)", // 4
			"Breed {0} Fish of {1} species", // 5
			"Get {0} of {1} Theme", // 6
			"Buy {0} Theme", // 7
			"Become Level {0}", // 8
			"Have {0} Fish of {1} species in tank {2}", // 9
			"Have {0} of any Fish in tank {1}", // 10
			"Have {0} of any Item in tank {1}", // 11
			"Visit and help {0} friends", // 12
			"Love {0} fish", // 13
			"Fill in {0} feeders", // 14
			"Clean {0} tanks", // 15
			"Pass mini game {0} time(s)", // 16
			"Spend {0} coins", // 17
			"Adopt {0} fish", // 18
			"Expand tank {0}", // 19
			"Empty {0} chests", // 20
			"Breed {0} fish", // 21
			"Expand your {0} tank to level {1}", // 22
			"Have any theme in tank {0}", // 23
			"Have {0} friends", // 24
			"Join Club", // 25
			"Spin the wheel {0} times", // 26
			"Put {0} Gifts", // 27
			"description 29", // 28
			"decription 30", // 29
			"Sell {0} fish" // 30
		};

	}
}
