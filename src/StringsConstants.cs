/*
 * Holds the game's user-facing text, plus a few web addresses and resource-name prefixes, as
 * public static readonly strings on one class. Any code reads them through the class name without
 * needing an instance. Many values are composite format strings whose numbered placeholders are
 * filled by string.Format where the text is shown, so each such call must supply a value for every
 * index used. Other values carry escape sequences, bracket tags or leading and trailing spaces,
 * and all of these become part of what a label displays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class derives from MonoBehaviour, so it can be attached to a GameObject, but every field is
/// static and belongs to the type, not to an instance. The initializers run in declaration order
/// when the type is first used. Because the fields are readonly, no code can reassign them after
/// that point.
/// </summary>
public class StringsConstants : MonoBehaviour
{
	/// <summary>
	/// The fields are static readonly rather than const, so none of them can serve where C# needs a
	/// compile-time constant, such as a switch case label or an attribute argument. Comparisons
	/// against them must use ordinary equality in if statements instead.
	/// </summary>
	public static readonly string APP_URL_GOOGLE_PLAY = "https://play.google.com/store/apps/details?id=com.velvevia.birdlandtropicana&hl=en";
	/// <summary>
	/// The full address is kept as one plain string, including its trailing suffix. Nothing in this
	/// class checks its form, so an edited value that is malformed only fails when something tries
	/// to fetch it.
	/// </summary>
	public static readonly string FB_INVITE_PREVIEW_IMAGE_URL = "https://lh3.googleusercontent.com/eSAmlEORwT6IO92TrDc3jUDAM7C2x9hUih4asnDAQbeHy-UvHZuM9EJHV_ss-SUV1w=w300-rw";

	/// <summary>
	/// These short button and dialog captions have no placeholders, so they are shown exactly as
	/// written. Passing one through string.Format anyway returns it unchanged, because it contains
	/// no braces.
	/// </summary>
	public static readonly string restore = "Restore";
	public static readonly string newGame = "New Game";
	public static readonly string restoringMessage = "Restore Game";
	public static readonly string restoreDesc = "Dog World has a game tied to this account. Would you like to restore it?";
	public static readonly string changeCageSuccess = "Room change successful.";
	public static readonly string empty = string.Empty;
	public static readonly string EMPTY_LABEL = "Empty";
	public static readonly string SELECT_DOG_FROM_LIST_BELOW = "Select a dog from list below";
	public static readonly string SELECT_DOG = "Select a dog";
	public static readonly string ok = "Ok";
	public static readonly string quit = "Quit";
	public static readonly string restart = "Restart";
	public static readonly string cancel = "Cancel";

	public static readonly string exitGameMessage = "Are you sure you want to quit?";
	/// <summary>
	/// This string takes two arguments in a fixed order, name first and amount second. For example,
	/// string.Format(sellBirdMessage, "Rex", 50) gives "Are you sure you want to give Rex away for
	/// 50 tokens?". Supplying only one argument throws a FormatException, because {1} would have
	/// nothing to fill it.
	/// </summary>
	public static readonly string sellBirdMessage = "Are you sure you want to give {0} away for {1} tokens?";
	public static readonly string sellItemMessage = "Are you sure you want to sell this item for {0} coins?";
	/// <summary>
	/// Each argument is inserted using its ToString form, so a number or a string works equally
	/// well. For example, 12 gives "Are you sure you want to skip this goal for 12 diamonds?".
	/// </summary>
	public static readonly string skipGoalMessage = "Are you sure you want to skip this goal for {0} diamonds?";
	/// <summary>
	/// The argument is placed directly before "You can't give it away" with only a space between
	/// them. Whatever punctuation should end the first sentence has to come from the argument
	/// itself.
	/// </summary>
	public static readonly string lastDogById = "Last {0} You can't give it away";

	public static readonly string GO_TO_SURVEY = "Go To Survey";
	public static readonly string TAP_TO_SEE_REWARD = "Tap to see the reward";
	public static readonly string BUY = "Buy";
	public static readonly string TO = "to";

	public static readonly string BUY_CARD = "Buy card";
	public static readonly string NURTURE = "Nurture";
	public static readonly string NURTURE_PUPPY_NOW = "Nurture puppy now";
	public static readonly string NURTURE_NOW = "Nurture now";
	public static readonly string NOT_NOW = "Later";
	public static readonly string DONT_ASK_AGAIN = "Don't ask again";

	/// <summary>
	/// The amount and the currency word are both placeholders, so one string covers every currency.
	/// For example, (500, "coins") gives "Are you sure you want to buy this room for 500 coins?".
	/// If the arguments are swapped, the sentence comes out reversed.
	/// </summary>
	public static readonly string newCageMessage = "Are you sure you want to buy this room for {0} {1}?";
	public static readonly string buyPackMessage = "Are you sure you want to buy this pack for {0} diamonds?";
	/// <summary>
	/// This string takes a single level number, for example 8, which gives "You will be able to buy
	/// this room at Level 8.".
	/// </summary>
	public static readonly string cantBuy = "You will be able to buy this room at Level {0}.";
	public static readonly string needCoins = "You need {0} coins.";
	public static readonly string OUT_OF_COINS = "Not enough coins";
	public static readonly string SUCCESS_RATE_IN_TUTORIAL = "Must be 100% success rate";
	public static readonly string SUCCESS_RATE = "Success rate";
	public static readonly string OUT_OF_DIMONDS = "Not enough diamonds";
	public static readonly string LEVEL_FOR_UPGRADE_CAGE = "You must be at {0} Level to upgrade the room.";
	public static readonly string payFeather = "Are you sure you want to finish it now for {0} diamonds?";
	public static readonly string payCoin = "Are you sure you want to pay {0} coins?";
	public static readonly string friendsLimit = "You have maximum neighbors";
	public static readonly string nestIsFull = "Breeding nest is occupied";
	/// <summary>
	/// The \n splits the message into two lines. The spaces on either side of it stay in the text,
	/// so the second line starts with a space. The {0} is the room's dog limit as supplied by the
	/// caller.
	/// </summary>
	public static readonly string breedCountLilitMore = "You have more then {0} dogs in this room, \n Upgrade your room or buy new one";
	public static readonly string birdCountLimitEqual = "You can't have more than {0} dogs in this room, \n give away or move to another room any dog.";
	public static readonly string breeded = "Dogs must rest a little after breeding. Try again later.";
	/// <summary>
	/// The two arguments end up separated by one space and followed by a period. For example,
	/// ("male", "Beagle") gives "There is no adult male Beagle.".
	/// </summary>
	public static readonly string thereIsNoGenderBird = "There is no adult {0} {1}.";
	/// <summary>
	/// This string and the two after it share the same reason, at least one stick, and differ only
	/// in the action that was refused. Each is a separate field, so changing the wording of one
	/// leaves the other two as they are.
	/// </summary>
	public static readonly string stickCount = "Can't sell. There must be at least 1 stick.";
	public static readonly string stickCountForSwitch = "Can't switch room. There must be at least 1 stick.";
	public static readonly string stickCountForInventory = "Can't move to inventory. There must be at least 1 stick.";
	public static readonly string scoutMode = "You are now in scout mode";
	public static readonly string nestBlocked = "Nest is blocked";
	public static readonly string MOVE_TO_INVENTORY = "Add to Collection";

	public static readonly string levelUpTitle = "Level Up!";
	/// <summary>
	/// The two sentences are separated by \r, a carriage return, rather than the \n used by most
	/// multi-line strings in this class. Whether a line break appears therefore depends on how the
	/// displaying label treats that character.
	/// </summary>
	public static readonly string BREED_TITLE = "Hi! I have heard you have many CUTE pups.\rIs it possible to have one?";
	public static readonly string levelUpDesc = "You have reached a higher Level.";
	public static readonly string screenShot = "Nice Pic";
	public static readonly string hint_colon = "Hint:";
	public static readonly string HINT = "Hint";
	public static readonly string searchByName = "Search By Name";
	public static readonly string update = "Update";
	public static readonly string failure = "Failure";
	public static readonly string FAILED = "Failed";
	public static readonly string success = "Success";
	public static readonly string gameExists = "Another game found";
	public static readonly string gameExistsDecs = "Another game is already tied to this account. Choose if you want to keep it or start a new game.";
	/// <summary>
	/// This field has the same text as CLAN_LEVEL and FRIEND_LEVEL, but they are independent
	/// fields. Editing one does not change the others. For example, formatting with 4 gives "Level
	/// 4".
	/// </summary>
	public static readonly string gameRestartBtnText = "Level {0}";

	public static readonly string cleanCageDesc = "This room is shiny and clean now! Your dogs will enjoy it.";
	public static readonly string allCleanTitle = "All Clean";
	/// <summary>
	/// The \n inside these two-word labels puts each word on its own line. For example,
	/// ROOM_CLEANED displays as "Room" above "Cleaned".
	/// </summary>
	public static readonly string ROOM_CLEANED = "Room\nCleaned";
	public static readonly string BREED_DONE = "Breed\nDone";
	public static readonly string QUEST_COMPLETED_NEW_LINE = "Quest\nCompleted";
	public static readonly string goodJobText = "Good Job!";
	public static readonly string set = "SET";
	/// <summary>
	/// The trailing space after the exclamation mark is part of the value. Code that trims the text
	/// or appends to it will see that space.
	/// </summary>
	public static readonly string breedTitle = "Expecting Puppy! ";
	/// <summary>
	/// Both dog names are placeholders, in the order given. For example, ("Max", "Bella") gives
	/// "Your dog: Max and Bella are now expecting a new baby dog! ", trailing space included.
	/// </summary>
	public static readonly string breedNote = "Your dog: {0} and {1} are now expecting a new baby dog! ";
	public static readonly string rewardNote = "You just completed the following goal: {0}!";

	public static readonly string userRenameFailed = "This name is occupied.Try another one.";

	public static readonly string userRenameSuccess = "Successfully renamed.";
	/// <summary>
	/// The neighbor's name fills {0} just before the question mark. For example, "Sam" gives "Are
	/// you sure you want to remove this neighbor Sam?".
	/// </summary>
	public static readonly string removeFriend = "Are you sure you want to remove this neighbor {0}?";

	public static readonly string NAME_EMPTY_HINT = "You have to write something";
	/// <summary>
	/// The embedded \n breaks the message after "can't". Moving that escape changes where the two
	/// lines split.
	/// </summary>
	public static readonly string cantDragInFriendsCage = "Now you are in your neighbor's room, can't\ndrag neighbor' items.";
	public static readonly string cantSeeBirdsFriendsCage = "Dogs do not want to share their info with you.";
	public static readonly string cantSeeFriendsNest = "Now you are in neighbor's house, can't open nest";
	public static readonly string CURRENT = "Current";
	public static readonly string FREE = "Free";
	/// <summary>
	/// UNLOCKS_AT ends at "Level" with a line break before it and no placeholder, so any number has
	/// to be added outside the string. UNLOCKS_AT_LEVEL carries its own {0}; formatting it with 7
	/// gives "Unlocks at Level 7".
	/// </summary>
	public static readonly string UNLOCKS_AT = "Unlocks at \n Level";
	public static readonly string UNLOCKS_AT_LEVEL = "Unlocks at Level {0}";
	public static readonly string UNLOCK = "Unlock";
	public static readonly string COLLECTION = "Collection";
	public static readonly string UNLOCKED = "Unlocked";
	public static readonly string USE = "Use";

	/// <summary>
	/// A single placeholder holds the XP amount. For example, 250 gives "Club XP 250", and
	/// ADDED_CLUB_EXPS with 250 gives "Just added 250 club XP".
	/// </summary>
	public static readonly string CLUB_EXP = "Club XP {0}";
	public static readonly string ADDED_CLUB_EXPS = "Just added {0} club XP";
	public static readonly string HAVE_NOT_CARD = "You dont have {0} card";
	public static readonly string HAVE_NOT_FOOD = "You dont have {0} food";
	/// <summary>
	/// The first argument names who ate and the second gives the level reached. For example,
	/// ("Rex", 3) gives "Rex eat up to level 3!".
	/// </summary>
	public static readonly string LEVEL_REACHED = "{0} eat up to level {1}!";

	public static readonly string FOOD = "Food";
	public static readonly string TOKENS = "Tokens";
	public static readonly string ORDER = "Order";
	public static readonly string ORDER_MORE = "Order More";
	public static readonly string NEW = "New";
	public static readonly string NEW_WITH_EXCLAMATION = "New!";
	/// <summary>
	/// This single-character value is meant for joining onto other text. For example, NEW +
	/// EXCLAMATION_SIGN equals the value of NEW_WITH_EXCLAMATION.
	/// </summary>
	public static readonly string EXCLAMATION_SIGN = "!";
	public static readonly string DOGS = "Dog Collection";
	public static readonly string DOG = "Dog";
	public static readonly string DONE = "Done";
	public static readonly string OVEN = "Oven";
	public static readonly string DECORATIONS = "Decorations";
	public static readonly string ACCESSORIES = "Accessories";
	public static readonly string THEME = "Room";
	public static readonly string INVENTORY = "Inventory";
	public static readonly string INVENTORIES = "Inventories";
	/// <summary>
	/// CHESTS and PACKS hold the same text but are separate fields. Changing one label leaves the
	/// other unchanged.
	/// </summary>
	public static readonly string CHESTS = "Packs";
	public static readonly string CARDS = "Cards";
	public static readonly string CARD = "Card";
	public static readonly string PACKS = "Packs";
	public static readonly string JSON_ERROR = "Something went wrong. Please restart the game.";
	/// <summary>
	/// The \n breaks the question after "to", and {0} takes the diamond cost. For example, 20 ends
	/// the second line with "unlock this for 20 diamonds?".
	/// </summary>
	public static readonly string UNLOCK_GOOD = "Do you want to \nunlock this for {0} diamonds?";
	public static readonly string INSTANT_GROW = "Successfully grown";
	public static readonly string YOU_DONT_HAVE_THIS_DOG_YET = "You dont have this dog yet";
	public static readonly string DOG_IS_NOT_AVAILABLE = "Dog is not available";
	public static readonly string HATCH_SUCCESSFUL = "Successfully hatched";
	public static readonly string INSTANT_GROW_CONFIRM = "Are you sure you want to grow this dog for {0} diamonds?";
	/// <summary>
	/// This text ends with "in " and has no placeholder, so the remaining time must be appended to
	/// it. For example, adding "5m" gives a second line of "again in 5m".
	/// </summary>
	public static readonly string cantPutGift = "You can leave a gift\nagain in ";
	public static readonly string haveNoGifts = "You haven't received any gifts from your neighbors";
	public static readonly string friendsCageWarning = "Shop is not available in neighbor's room";
	/// <summary>
	/// The diamond cost fills {0}. Note that a space comes before the final question mark in this
	/// text.
	/// </summary>
	public static readonly string instantClaimGift = "Are you sure you want to pay {0} diamonds to claim your gift sooner ?";
	public static readonly string giftMessage = "A message from {0}";
	public static readonly string NO_NETWORK = "No network connection. Please connect to the internet and try again.";

	/// <summary>
	/// The id is stored as text, not as a number. Comparing it as a string treats "3" and "03" as
	/// different, so numeric use requires parsing it first.
	/// </summary>
	public static readonly string GIFT_BOX_ID = "3";

	public static readonly string claimGift = "Congratulations!! You got {0} as a gift.";
	/// <summary>
	/// Only the gift name is a placeholder. The rest, including the period that runs straight into
	/// "You don't", is fixed text.
	/// </summary>
	public static readonly string claimGiftInventory = "You got {0} as a gift.You don't have enough space in this room. It has been placed in Inventory";
	public static readonly string HAVE_NOT_MONEY = "You don't have enough money";
	public static readonly string HAVE_NOT_ENOUGH_WEIGHT = "Not enough elixir weight";
	public static readonly string HAVE_NOT_MONEY_FEEDER = "You don't have enough money to fill feeder";
	public static readonly string RATING_NOTE = "If you like Dog World, please rate us";
	public static readonly string RATE = "Rate";
	/// <summary>
	/// This string takes an amount and then a currency word. For example, (10, "diamonds") gives
	/// "It will cost you 10 diamonds to apply.".
	/// </summary>
	public static readonly string breed_elixir = "You have selected elixir. It will cost you {0} {1} to apply.";
	public static readonly string selectBirdsToBreed = "Please select dogs to breed!";
	public static readonly string elixir_description = "Select elixir to add crazy effect.";
	public static readonly string breeding_is_blocked = "Breeding is not available";

	/// <summary>
	/// These four values are name prefixes ending in a hyphen, not display text. Anything appended
	/// to them follows directly after the hyphen, so changing a prefix changes every name built
	/// from it.
	/// </summary>
	public static readonly string elixir_bg_name = "dynamicElixirBg-";
	public static readonly string elixir_color_name = "elixir-middle-bg-";
	public static readonly string elixir_fg_name = "dynamicElixirFg-";
	public static readonly string elixir_shadow_name = "elixir-shadow-";

	public static readonly string ITEM_LIMIT_LEVEL = "Item limit per Level";
	public static readonly string ITEM_LIMIT_PER_CAGE = "Item limit per room";

	public static readonly string MY_CLAN = "My Club";
	public static readonly string CLAN_TYPE = "Club Type";
	public static readonly string CREATED_CLAN = "Club was successfully created";
	public static readonly string EDITED_CLAN = "Club successfully edited";
	public static readonly string CLAN = "Club";
	public static readonly string CHAT = "Chat";
	public static readonly string PLZ_INPUT_TXT = "Please type first letters of the Club you want to search";
	public static readonly string PLZ_INPIT_TXTY_SMALL_DEVICE = "Please type first letters of  the Club you want to search";
	/// <summary>
	/// Several \n escapes, each surrounded by spaces, split the prompt into five short lines. The
	/// double space after "players" also stays in the displayed text.
	/// </summary>
	public static readonly string EMPTY_CLAN_MESSAGE = "Join or create \n a Club \n and communicate\n with other players  \n all over the world";
	public static readonly string CLAN_CHAT = "Chat";
	/// <summary>
	/// Formatting with this string returns only the argument's string form. For example, "Pups"
	/// gives "Pups". It adds no text around the club name.
	/// </summary>
	public static readonly string CL_NAME = "{0}";
	public static readonly string CLAN_LEVEL = "Level {0}";
	/// <summary>
	/// CLAN_IS_FULL and CLAN_BUILDING_IS_FULL hold the same text in separate fields, so each can be
	/// reworded without affecting the other.
	/// </summary>
	public static readonly string CLAN_IS_FULL = "Club is full";
	public static readonly string CLAN_BUILDING_IS_FULL = "Club is full";
	/// <summary>
	/// The required level fills {0}. For example, 12 gives "You need to reach Level 12 to join this
	/// club".
	/// </summary>
	public static readonly string LOW_LEVEL = "You need to reach Level {0} to join this club";
	public static readonly string LVL = "Level";
	/// <summary>
	/// The {0} is filled with a rating value supplied by the caller.
	/// </summary>
	public static readonly string REQUIRED_INVITE_LEVEL = "To accept this invitation you need at least rating of {0}";
	/// <summary>
	/// The search term is inserted as given. For example, "pup" gives "Displaying search results
	/// for pup", and NO_RESULT with the same term gives "No results for pup".
	/// </summary>
	public static readonly string DISPLAY_RESLTS = "Displaying search results for {0}";
	public static readonly string NO_RESULT = "No results for {0}";

	public static readonly string RESULT = "Result";
	public static readonly string HIGH_LEVEL_REUIRED = "Higher Level required";
	/// <summary>
	/// The apostrophe-like mark in "can`t" is a backtick. A text search for the usual apostrophe
	/// will not find this string.
	/// </summary>
	public static readonly string CANT_LEAVE_MESSAGE = "You can`t leave your Club while there are other members";

	public static readonly string LEAVE_CLAN_TITLE = "Are you sure you want to leave your Club?";
	public static readonly string NO_CLAN_MESSAGE = "Club doesn't exist anymore";
	public static readonly string JOIN_CLAN_TITLE = "Are you sure you want to join this Club?";

	public static readonly string SEARCH_ROOM = "Search Club by name";
	public static readonly string CREATE_CLAN = "Create";
	public static readonly string JOIN_CLAN = "Join";
	public static readonly string LEAVE_CLAN = "Leave";
	public static readonly string SEARCH_CLAN = string.Empty;
	public static readonly string SEARCH = "Search";
	public static readonly string SEARCH_FOR_FRIENDS = "Search for neighbors";
	/// <summary>
	/// This field holds a single asterisk, unlike JOIN_CLAN, which reads "Join". The two are
	/// independent fields.
	/// </summary>
	public static readonly string JOIN = "*";
	public static readonly string EDIT = "Edit";
	public static readonly string LEAVE = "Leave";
	public static readonly string PROMOTE_TO_ELDER = "Make Co-Owner";
	public static readonly string DEMOTE_TO_MEMBER = "Demote To Member";
	public static readonly string KICK_OUT = "Kick Out";
	public static readonly string CLAN_NAME = "Club Name";
	public static readonly string CLAN_SYMBOL = "Club Symbol";
	public static readonly string BROWSE = "Browse";
	public static readonly string CLAN_DESCRIPTION = "Description";
	public static readonly string SEND_MESSAGE = "Send";

	public static readonly string AGO = "ago";
	public static readonly string CO_OWNER = "co-owner";
	public static readonly string JUST_NOW = "Just now ";
	/// <summary>
	/// The "BY" forms carry no subject, only the verb and the target in {0}, so some other text
	/// must supply who did it. The plain forms start with {0}; for example, "Ann" gives "Ann was
	/// promoted".
	/// </summary>
	public static readonly string WAS_PROMOTED_BY = "promoted {0}";
	public static readonly string WAS_PROMOTED = "{0} was promoted";
	public static readonly string WAS_DEMOTED_BY = "demoted {0}";
	public static readonly string WAS_DEMOTED = "{0} was demoted";
	public static readonly string WAS_KICKED_OUY_BY = "kicked out {0}";
	public static readonly string WAS_KICKED_OUT = "{0} was kicked out";
	/// <summary>
	/// These two fragments have no placeholder and start with a lowercase verb. The member's name
	/// has to be placed before them by concatenation.
	/// </summary>
	public static readonly string JOINED_CLAN = "joined the Club";
	public static readonly string HAS_LEFT_CLAN = "has left the Club";
	/// <summary>
	/// Only the member name is a placeholder. The amount 100 is fixed in the text, so a different
	/// donation amount needs a change to this string.
	/// </summary>
	public static readonly string HAS_DONATED_CONS = "{0} has donated 100 coins";
	public static readonly string SURE_TO_PROMOTE = "Are you sure you want to promote {0} ?";
	public static readonly string SURE_TO_DEMOTE = "Are you sure you want to demote {0} ?";

	public static readonly string SURE_TO_KICK_OUT = "Are you sure you want to kick out {0} ?";
	public static readonly string UNLOCK_STICKER_PACK = "Do you want to unlock this pack for {0} diamonds?";
	public static readonly string STICKER_PURCHASE_MESSAGE = "The sticker pack was successfully purchased";

	public static readonly string CLAN_NAME_RUQUIRED = "Club name and description are required";
	public static readonly string SEARCH_HINT = "Please type first of the Club you want to search";
	public static readonly string NO_CHAT_ROOM_RESULT = "No Clubs were found";

	public static readonly string CLAN_NAME_HINT = "You can type here";

	/// <summary>
	/// The member name fills {0}, which is followed by a space and then the question mark.
	/// SURE_TO_INVITE uses the same pattern for the invited player.
	/// </summary>
	public static readonly string SURE_TO_BAN = "Are you sure you want to bann {0} ?";
	public static readonly string WAS_BANNED_BY = "Banned {0}";
	public static readonly string WAS_BANNED = "{0} was banned";
	public static readonly string HAVE_BEEN_BANNED = "You have been banned by the club";
	public static readonly string SURE_TO_INVITE = "Are you sure you want to invite {0} to your clan?";
	public static readonly string SURE_TO_CONFIRM = "Are you sure you want to accept this invitation?";
	public static readonly string SURE_TO_REJECT = "Are you sure you want to reject this invitation?";
	public static readonly string ALREADY_MEMBER = "Leave your clan to accept this invitation";

	public static readonly string ALREADY_HAVE_DOG = "You already have this dog";
	public static readonly string UNLOCKED_ALREADY = "Already unlocked";
	public static readonly string SUCCESSFULLY_MOVED = "Successfully moved";
	public static readonly string SUCCESSFULLY_MOVED_TO = "Successfully moved to Inventory";
	public static readonly string SUCCESSFULLY_SOLD = "Successfully sold";
	public static readonly string MOVE_TO_CAGE_BUTTON = "Move";
	public static readonly string SELL_BUTTON = "Give away";
	public static readonly string NO_SPACE_CAGE_AND_INVENTORY = "There is no space in Your room or Inventory. Please free some space or give away this dog";
	public static readonly string INVENTORY_LIMITATION = "Your Inventory is full. Please give away or switch to another room";
	/// <summary>
	/// The room's dog limit fills {0}. For example, 6 gives "You can't have more then 6 dogs in
	/// this room".
	/// </summary>
	public static readonly string CAGE_LIMITATION = "You can't have more then {0} dogs in this room";
	public static readonly string NO_ITEMS_SHOP = "There are no items in this category";
	public static readonly string CANT_BREED_OFTEN = "You can't breed this dog so often";
	public static readonly string CANT_BREED_HUNGER = "Dogs can't breed when hungry";
	public static readonly string CANT_BREED_IS_BREEDING = "Dog is in breeding nest";
	public static readonly string CANT_BREED_BABY = "Only full grown dogs can breed";
	public static readonly string SUCCESSFULLY_BOUGHT = "Successfully bought";
	public static readonly string FRIEND_LEVEL = "Level {0}";
	public static readonly string FRIEND_LEVEL_ORIG = "Level:";
	public static readonly string OTHER_CAGE = "Other room";
	public static readonly string CAGE = "Room";
	public static readonly string ADD_ROOM = "Add Room";
	public static readonly string MOVE_BIRD = "Do you want to move the dog to other room?";

	public static readonly string ARE_YOU_SURE_YOU_WANT_TO_UPGRADE_UPGRADE_ROOM = "Are you sure you want to upgrade this room?";
	public static readonly string UPGRADE_ROOM = "Upgrade room";
	public static readonly string GAME_FEEDBACK_TITLE = "Survey";
	public static readonly string GAME_FEEDBACK_TEXT = "Please fill in the survey to help us better understand players.";
	public static readonly string SUCCESSFULLY_UPGRADED_ROOM = "You have successfully upgraded this room";
	public static readonly string MOVE_ITEM = "Do you want to move this item to inventory or to other room?";
	/// <summary>
	/// The item version takes the price, currency included, as its second argument. The dog version
	/// below adds the word "tokens" itself. For example, INVENTORY_SELL_OR_MOVE_DESC with ("Rex",
	/// 30) gives "Do you want to give Rex away for 30 tokens or move to another room?".
	/// </summary>
	public static readonly string INVENTORY_SELL_OR_MOVE_DESC_ITEM = "Do you want to give {0} away for {1} or move to another room?";
	public static readonly string INVENTORY_SELL_OR_MOVE_DESC = "Do you want to give {0} away for {1} tokens or move to another room?";
	public static readonly string INVENTORY_SELL_OR_MOVE_TITLE = "Sell or Move to another room";
	public static readonly string INVENTORY_SELL_OR_MOVE_TITLE_DOG = "Give away or Move to another room";

	public static readonly string INSTANT_BREED_TITLE = "Get next breed";
	public static readonly string INSTANT_BREED = "Do you want to move the dog to inventory or to other room?";

	public static readonly string CANT_SELL_TEEN = "Sorry you can't give away a puppy";
	public static readonly string CANT_MOVE_TEEN = "Sorry you can't move a puppy";
	public static readonly string TEEN = "Teen";
	public static readonly string BUSY_WITH_QUEST = "On Quest";
	public static readonly string IN_QUEST = "On Quest";
	public static readonly string IN_DAILY_QUEST = "On Daily Quest";
	public static readonly string BUSY = "Busy";

	/// <summary>
	/// The time value goes on a second line after "\n ", so it is displayed with a leading space.
	/// For example, "2h" gives "Next Breed in:" followed by " 2h".
	/// </summary>
	public static readonly string NEXT_BREED_DIALOG_TEXT = "Next Breed in:\n {0}";
	public static readonly string GROWS_DIALOG_TEXT = "Grows in:\n {0}";
	/// <summary>
	/// The colon and trailing space let a time be appended directly. For example,
	/// NEXT_BREED_IN_TEXT + "2h" gives "Next Breed in: 2h".
	/// </summary>
	public static readonly string NEXT_BREED_IN_TEXT = "Next Breed in: ";
	public static readonly string NEXT_STORY_IN_TEXT = "Next Story in: ";
	public static readonly string TIME_WITH_COLON = "Time";
	public static readonly string NEXT_BREED_TEXT = "Next \nBreed";
	public static readonly string GROWS_TEXT = "Grows \n in:";
	public static readonly string FEATURED = "Featured";

	/// <summary>
	/// The bracket tags surround the placeholder. For example, "Help" gives "[u]Help[/u]". Only a
	/// label that interprets such tags shows the underline; any other label shows the tags as
	/// literal characters.
	/// </summary>
	public static readonly string UNDERLINED_TEXT = "[u]{0}[/u]";
	/// <summary>
	/// The first argument is the current count and the second is the limit. For example, (3, 5)
	/// gives "Capacity 3/5".
	/// </summary>
	public static readonly string CAPACITY = "Capacity {0}/{1}";

	public static readonly string orderCageSuccess = "Set as the 1st room successfully";
	public static readonly string orderCageDialogTitle = "Set as the 1st room";
	public static readonly string orderCageDialogDesc = "Do you want to set the selected room as your 1st room?";

	public static readonly string AVAILABLE_IN = "Available in: {0}";
	/// <summary>
	/// The \" escapes put literal double quotes into the message, and the space after the opening
	/// quote is kept. For example, "Red" gives the phrase " Red Elixir" in quotes.
	/// </summary>
	public static readonly string CONGRATS_ELXIR = "Congratulations! You get \" {0} Elixir\"! The Elixir has been added to your inventory!";
	public static readonly string SUCCESSFULY_UNLOCKED_PET = "Congratulations! New Dog unlocked";
	public static readonly string EGG_HATCHED_NOTIFICATION_TITLE = "A baby {0} just hatched!";
	public static readonly string FREE_CHEST_NOTIFICCATION = "Your free pack is ready and is waiting for you. Hurry up and open it to get awesome rewards.";
	public static readonly string NURTURE_COMLETED_NOTIFICCATION = "Your {0} puppy is ready to explore the world, take a look at it now.";
	/// <summary>
	/// These notification texts include typographic quote marks and apostrophes outside the ASCII
	/// range. The source file's encoding must preserve them, or the displayed text will change.
	/// </summary>
	public static readonly string BREEDING_COMLETED_NOTIFICCATION = "{0} and {1} -‘s beautiful story has ended, let’s see their puppy.";
	public static readonly string STORY_QUEST_COMPLETED_NOTIFICCATION = "Dogs have finished the quest {0}, hurry up to find out, what happens next.";
	public static readonly string DAILY_QUEST_REMAINING_TIME_COMPLETED_NOTIFICCATION = "New Daily quest set is available, don’t miss out the opportunity to get some resources and to occupy your dogs with some dog stuff.";
	public static readonly string BREEDING_AVAILABLE_NOTIFICCATION = "The breeding nest is ready to tell a new love story, hurry up to start it.";
	public static readonly string FOOD_MAKING_COMPLETED_NOTIFICCATION = "Oliver finished making food for your dogs. Come and order more, so that your dogs can grow stronger and to make them happy.";
	public static readonly string OVEN_UPGRADE_COMPLETED_NOTIFICCATION = "Oven is upgraded. Oliver can’t wait to make some food in it.";
	public static readonly string VISIT_THE_GAME_NOTIFICCATION = "Your dogs are missing you, come and see them soon.";
	public static readonly string DAILY_CHEST_NOTIFICCATION = "Your free daily pack is ready and is waiting for you. Hurry up and open it to get awesome rewards.";
	public static readonly string LOGIN_PROGRESS = "Login to save your game progress";
	public static readonly string GAME_SAVED = "Game successfully saved";
	public static readonly string NO_VIDEO_AVAILABLE = "There are no available videos. Try again later.";
	public static readonly string OUT_OF_LIMIT = "All slots must be occupied";
	public static readonly string FULL = "You can't select more dogs";
	public static readonly string CONFRIM_BUY_ERROR = "Colision detected, move item!!!!";
	public static readonly string MOVED_REWARD_CREATURE_INVENTORY = "Congratulations! The Dog is in your inventory!";
	public static readonly string FREE_NEST_PANEL_EMPTY = "Nursery is free, breed to grow a new puppy";
	/// <summary>
	/// NEST_IS_FULL holds the same text as nestIsFull, but the two are independent fields.
	/// </summary>
	public static readonly string NEST_IS_FULL = "Breeding nest is occupied";
	public static readonly string NEST_IS_EMPTY = "Breeding nest is free";
	public static readonly string BREEDING = "Breeding";
	public static readonly string IS_BREEDING = "Is Breeding";
	public static readonly string NURTURING = "Nurturing";
	public static readonly string BREEDING_DOTTED = "Breeding...";
	public static readonly string WRONGE_GENE = "Wrong gene";
	public static readonly string BUSKET_IS_FULL = "Nursery is occupied. Card added to inventory...";
	public static readonly string SHOP_IS_NOT_LOADED = "Shop is not loaded.";
	public static readonly string NURSERY_IS_OCCUPIED = "Nursery is occupied.";
	public static readonly string SELCT_DOG = "Please select a dog";
	public static readonly string SELECT_AVATAR = "Please select an avatar";
	public static readonly string CANT_SELCT_LAST_DOG = "Can't select last dog";
	public static readonly string OUT_OF_TOKENS = "Not enough tokens";
	public static readonly string OUT_OF_CARDS = "Not enough cards";
	public static readonly string DOG_IS_SAD = "Dog is Sad";
	public static readonly string DOG_IS_HUNGRY = "Dog is Hungry";
	public static readonly string HAVE_NOT_NEST = "Buy breeding nest first";
	public static readonly string SUCCESSFULLY_ADDED_TO_BASKET = "Successfully added to basket in first room";

	/// <summary>
	/// The five rarity names are plain labels. Nothing in this class links them to an order or a
	/// numeric value.
	/// </summary>
	public static readonly string RARITY_COMMON = "Common";
	public static readonly string RARITY_UNCOMMON = "Uncommon";
	public static readonly string RARITY_RARE = "Rare";
	public static readonly string RARITY_EPIC = "Epic";
	public static readonly string RARITY_LEGENDARY = "Legendary";
	public static readonly string REWARDS_TEXT = "Rewards";
	public static readonly string REWARD = "Reward";
	public static readonly string DAILY_REWARD = "Daily Reward";
	/// <summary>
	/// The trailing space lets a number follow directly. For example, DAY + 3 gives "Day 3".
	/// </summary>
	public static readonly string DAY = "Day ";
	public static readonly string COLLECT = "Collect";
	public static readonly string TODAY = "Today";
	public static readonly string TOMORROW = "Tomorrow";
	public static readonly string DAILY_REWARD_DESC = "Come back every day to collect better rewards.";
	public static readonly string NEXT_REWARD_IN = "Next Reward in ";
	public static readonly string GOAL_COMPLETED = "Goal Completed!";
	public static readonly string GOAL_COMPLETED_NEW_LINE = "Goal\nCompleted";
	public static readonly string CHEST_OPENED = "Pack Opened";
	public static readonly string QUEST_SELECT_PETS = "Select Dogs";
	public static readonly string AVATAR_SELECT = "Select Avatar";
	public static readonly string SELECT = "Select";

	public static readonly string QUESTS = "Quests";
	public static readonly string SKIP_INTRO = "Skip Intro";
	public static readonly string SKIP = "Skip";
	public static readonly string SKIP_TUTORIAL = "Skip Tutorial";
	public static readonly string TUTORIAL_ITEM_1 = "Welcome to Dog World.Let's get you started with your pet room!";
	public static readonly string TUTORIAL_ITEM_2 = "Buy a baby pet in the shop, \nyou can always give it away for a higher price when it grows up later.";
	public static readonly string TUTORIAL_ITEM_3 = "Buy items and themes \u0003from the shop and cutomize your very own room.";
	public static readonly string TUTORIAL_ITEM_4 = "Dog World is all about caring. Tickle your pets to keep them happy and make sure they have enough food when you leave.";
	public static readonly string TUTORIAL_ITEM_5 = "Elixir will help you get different colorful pets. Just tap on a certain color exlixir before breeding and it will add its color onto your baby pet.";
	/// <summary>
	/// The escaped quotes show "Breed" in quotation marks. The \n\t\t escapes break the line and
	/// then add two tab characters at the start of the second line.
	/// </summary>
	public static readonly string TUTORIAL_ITEM_6 = "Click on \"Breed\" button below to breed your\n\t\tadult pets. ";
	public static readonly string BUY_COINS = "Buy Coins";

	public static readonly string COIN = "Coin";
	public static readonly string COINS = "Coins";
	public static readonly string GROW = "Raise";
	public static readonly string CARD_REQUIRED = "Card required";
	public static readonly string GROWN_TO_MAXIMUM = "Grown to maximum";
	public static readonly string MAX_LEVEL = "Max Level";
	public static readonly string TAP_TO_OPEN = "Tap To Open";
	public static readonly string TAP_TO_CLAIM = "Tap To Claim";
	public static readonly string TAP_TO_STOP = "Tap To Stop";
	public static readonly string TAP_TO_SPIN = "Tap To Spin";

	public static readonly string BUY_DIAMONDS = "Diamonds";
	public static readonly string CHANGE_USER_NAME = "Change User Name";
	public static readonly string CHANGE_ROOM_NAME = "Change Room Name";
	public static readonly string CHANGE_PET_NAME = "Change Pet Name";
	public static readonly string SHOP_TITLE = "Shop";
	public static readonly string HELP = "Help";
	public static readonly string HELP_TITLE1 = "Dog World Help";
	public static readonly string HELP_DESC1 = "Hi! We hope you enjoy playing Dog World, here you can find some help, get answers on most frequent questions, understand the game basics and a lot more! We'll try to keep this page up to date.";
	public static readonly string HELP_TITLE2 = "What is Dog World?";
	public static readonly string HELP_DESC2 = "Dog World is a game where you can have a lot of cute and nice pets, feed them, play with them, breed them and do a lot more like decorating each of your rooms, buy toys for your pets and many other things to keep your pets happy and the room cool! The more you play the more experience you get, which results in getting you a higher Level and unlocking new cool features! In Dog World you can also visit your Dog World neighbors, feed their pets and clean their rooms, and of course collect your daily rewards.";
	public static readonly string HELP_TITLE3 = "How to earn coins?";
	/// <summary>
	/// The numbered items rely on embedded \n breaks. Items 3 and 5 are also preceded by \t\t, so
	/// they start with tab characters that the other items lack.
	/// </summary>
	public static readonly string HELP_DESC3 = "There are plenty of ways to earn coins in Dog World, here are some of them: \n\n1) Collect coins that your dogs generate in your room. The higher Level your dogs are the more coins they are able to generate.\n2) You can get a coin reward buy completing goals.\n\t\t3) Your rooms may get messy anytime. You can receive a coin reward by cleaning them.\n4) You will receive a coin pack for every completed story quest. The amount of coins in the pack will be bigger at higher levels.\n\t\t5) You can also receive some coins by selling your decorations.";
	public static readonly string HELP_TITLE4 = "How do I get more neighbors?";
	/// <summary>
	/// The limit of 50 is fixed in this help text. WARNING_REACHED_MAX_FRIENDS receives its limit
	/// through {0}, so changing the limit elsewhere does not update this sentence.
	/// </summary>
	public static readonly string HELP_DESC4 = "Here is what you need to do to get more neighbors: \n\t\t\n\t\t1) Click on Neighbors icon (in bottom left part of menu, with a human Silhouette on it)\n\t\t2) Choose the Community tab\n\t\t3) Browse through thousands of people, to choose a neighbor! You can have up to 50 neighbors.";
	public static readonly string HELP_TITLE5 = "How do I spend my coins";
	public static readonly string HELP_DESC5 = "1) Buy some cool decorations and accessories for your pets and rooms, you get brand new cool items on Leveling up.\n2) Your pets need food and you spend your coins on keeping your feeders full.";
	public static readonly string SETTINGS = "Settings";
	public static readonly string GOALS = "Goals";
	public static readonly string TODO = "To Do";
	public static readonly string BREEDING_LAB = "Breeding Lab";
	public static readonly string BREED_TIME = "Breed Time: ";
	public static readonly string FRIENDS = "Neighbors";
	public static readonly string COMMUNITY = "Community";
	public static readonly string PET_LIST = "Pet List";
	public static readonly string PET_NEWS = "Petnews";
	public static readonly string ROOMS = "Rooms";
	public static readonly string ROOM = "Room";
	public static readonly string BREEDING_TIP = "Breeding Tip";
	public static readonly string COLLECTED = "Collected";

	public static readonly string UPGRADE = "Upgrade";
	public static readonly string ROOM_INFO = "Room Info";
	public static readonly string UPGRADING_DOTTED = "Upgrading...";
	public static readonly string UPGRADING = "Upgrading";
	public static readonly string NOT_SURE_TEXT = "Not sure what to breed?";
	public static readonly string COLLECTION_INFO_TEXT = "Collect cards to unlock more dogs for breed";
	public static readonly string COLLECTION_BTN_TEXT = "Dog Collection";
	public static readonly string UNLOCK_MORE_DOGS = "Unlock More Dogs";
	public static readonly string FRIENDINFO_TEXT = "Dummy info text";
	public static readonly string GIFT_LEFT_TEXT = "Gifts left";
	/// <summary>
	/// The apostrophe-like marks in "don`t" here and in the next strings are backticks. Searches
	/// for the usual apostrophe will not match them.
	/// </summary>
	public static readonly string EMPTY_QUEST_DOG_TEXT = "You don`t have any dog \nat the moment";
	public static readonly string EMPTY_GOALS_TEXT = "Level up to unlock more goals";
	public static readonly string EMPTY_QUESTS_TEXT = "Level up to unlock more quests";
	public static readonly string EMPTY_MALE_PETS_TEXT = "You don`t have any \n male dog";
	public static readonly string EMPTY_FEMALE_PETS_TEXT = "You don`t have any \n female dog";
	public static readonly string NEW_DOG = "New Dog";
	public static readonly string OPEN_CHEST = "Open pack";
	public static readonly string PICK_A_DOG = "Pick a dog";
	public static readonly string IN_PROGRESS = "In progress";
	public static readonly string COMPLETED = "Completed";
	public static readonly string CLAIM = "Claim";
	public static readonly string SPIN_THE_WHEEL = "See the puppy";
	public static readonly string YOU_WILL_SPIN = "You will spin";
	public static readonly string CLAIMED = "Claimed";
	public static readonly string START = "Start";
	public static readonly string STAR = "Star";
	public static readonly string SUCCESS_CHANCE = "Success chance";
	/// <summary>
	/// Despite the "PERCENT" in its name, this text has no placeholder and no number. It is
	/// displayed as written.
	/// </summary>
	public static readonly string SUCCESS_RATE_PERCENT = "Your dogs need more points.";
	public static readonly string GENE_MISMATCH_FOR_QUEST = "You’ve chosen wrong dog gene.";
	public static readonly string LEVEL_MISMATCH_FOR_QUEST = "Raise the dog to start the quest.";
	/// <summary>
	/// This single character is meant to be appended after a number. For example, 75 + PERCENT
	/// gives "75%".
	/// </summary>
	public static readonly string PERCENT = "%";
	public static readonly string DURATION = "Duration";
	public static readonly string SPPEDUP = "Speedup";
	public static readonly string FOR = "for";
	public static readonly string RENAME = "Rename";
	public static readonly string OR = "or";
	public static readonly string BUY_EXP = "Buy XP";
	public static readonly string SELL_PRICE = "Sell price";
	public static readonly string BACK = "Back";
	public static readonly string SELL = "Sell";
	public static readonly string BACK_AFTER = "Back in";
	public static readonly string GO_TO_SHOP = "Go to shop";
	public static readonly string GO = "Go";
	public static readonly string OPEN = "Open";
	public static readonly string ON = "On";
	public static readonly string OFF = "Off";
	public static readonly string HIGH = "High";
	public static readonly string LOW = "Low";
	public static readonly string TUTORIAL = "Tutorial";
	public static readonly string SHOW = "Show";
	public static readonly string BREED = "Breed";
	public static readonly string LOVE_STORY = "Love Story";
	public static readonly string STORY = "Quests";
	public static readonly string DAILY_QUESTS = "Daily Quests";
	public static readonly string LOGS = "Logs";
	public static readonly string NOT_GROWING = "Not growing";
	public static readonly string GROWING = "Growing";
	public static readonly string MALE = "Male";
	public static readonly string FEMALE = "Female";
	public static readonly string ALL = "ALL";
	/// <summary>
	/// The \n in each sign-in caption puts the service name on its own line below "Sign in with".
	/// </summary>
	public static readonly string FACEBOOK_SIGN_IN = "Sign in with\nFACEBOOK";
	public static readonly string SIGN_OUT = "Sign out";
	public static readonly string GOOGLE_SIGN_IN = "Sign in with\nGOOGLE+";

	public static readonly string GOOGLE_SIGN_OUT = "Sign out with\nGOOGLE+";
	public static readonly string REMOVE_FRIENDS = "Remove neighbors";
	public static readonly string ADD_FRIENDS = "There are no neighbors in your list.\nAdd them now!";
	public static readonly string ADD_FRIENDS_BTN_LABEL = "Add neighbors";
	public static readonly string VISIT = "Visit";
	public static readonly string REMOVE = "Remove";
	public static readonly string VISITED = "Visited!";
	public static readonly string ADD = "Add";
	public static readonly string YOU = "You";
	public static readonly string BREED_HOUSE = "Breed House";
	public static readonly string NURSERY = "Nursery";
	public static readonly string SUCCESSED = "Succeded!";
	public static readonly string SUCCESS = "Success";
	public static readonly string MOVE_TO_NURSERY = "Spin the wheel";
	public static readonly string BREED_ROOM_IS_EMPTY = "Breed room is empty";
	public static readonly string NEST_EMPTY = "Nest is empty";
	public static readonly string EMPTY_NURSERY = "Nursery is empty";
	public static readonly string READY = "Ready!";
	public static readonly string NEXT_QUEST = "Next Quest";
	public static readonly string PLACE = "Place";
	public static readonly string HAPPY = "Happy";
	public static readonly string HUNGER = "Hunger";
	public static readonly string FOCUS = "Focus";
	public static readonly string GIVE = "Give";
	public static readonly string MOVE = "Move";
	public static readonly string STORE_DECOR_BTN = "Store";
	public static readonly string INFO = "Info";
	public static readonly string READY_TO_BREED = "Ready to breed";
	public static readonly string LEFT = "Left";
	public static readonly string RIGHT = "Right";
	public static readonly string LOCKED = "Locked";
	public static readonly string HOME = "Home";
	public static readonly string EXIT = "Exit";
	public static readonly string DOGS_COLLECTED = "Dogs Collected";
	public static readonly string LOADING = "Loading";
	public static readonly string REQUEST = "Request";
	public static readonly string DONT_HAVE_REQUESTS_FOR_NOW = "You don't have any request for now";
	/// <summary>
	/// The bracket tags wrap " more for " and are part of the value, so they show literally on
	/// labels that do not parse them. The spaces at both ends are there to separate the text placed
	/// before and after it.
	/// </summary>
	public static readonly string MORE_FOR = "[c][77593A] more for [-][/c]";
	/// <summary>
	/// The leading space separates the number. For example, 40 + PTS gives "40 pts".
	/// </summary>
	public static readonly string PTS = " pts";
	public static readonly string GUARANTEES = "Guarantees";
	/// <summary>
	/// GUARANTEED ends with two spaces and A begins with one. Both exist to separate concatenated
	/// words, so trimming either value joins those words together.
	/// </summary>
	public static readonly string GUARANTEED = "Guaranteed  ";
	public static readonly string A = " a";
	public static readonly string ACCEPT = "Accept";

	public static readonly string POSSIBLE_CONTENTS = "Possible Contents";
	public static readonly string ADDITIONAL_CONTENT = "Additional Content";
	public static readonly string ADDITIONAL_REWARDS = "Additional Rewards";
	public static readonly string CHANCE_OF_GETTING = "Chance of getting";
	public static readonly string SUPPORT_KEY = "Support Key:";
	public static readonly string VERSION = "Version:";

	public static readonly string QUEST_COMPLETED = "Quest Completed";
	public static readonly string WAITING_FOR_RESPONSE = "Waiting...";
	public static readonly string HAS_SENT_YOU_FRIEND_REQUEST = "Neighbor request";
	public static readonly string YOU_HAVE_SENT_FRIEND_REQUEST = "Neighbor request sent";
	public static readonly string INVITE = "Invite";
	public static readonly string INVITE_FRIENDS = "Invite neighbors";
	public static readonly string GIFT = "Gift";
	public static readonly string CONNECT = "Connect";
	public static readonly string GET_FREE = "Get Free";
	public static readonly string FREE_SPEED_UP = "Free Speedup";
	public static readonly string ROTATE = "Rotate";
	public static readonly string SENT_YOU_A_GIFT = "Sent you a gift";
	public static readonly string FIND_IN_COMMUNITY = "Find in community";
	/// <summary>
	/// The trailing colon and space let a time follow directly. For example, NEXT_IN + "1h" gives
	/// "Next in: 1h".
	/// </summary>
	public static readonly string NEXT_IN = "Next in: ";
	public static readonly string CHOOSE_A_PROFILE_PICTURE = "Choose a profile picture";

	public static readonly string SELECT_A_PICTURE = "Select a picture from the list";
	public static readonly string SUCCESSFULLY_SENT_FRIEND_REQUEST = "Successfully sent";
	public static readonly string SUCCESSFULLY_ACCEPTED_FRIEND_REQUEST = "Successfully accepted";
	public static readonly string SUCCESSSFULLY_ADDED_FRINED_REQUESTED = "This user already sent you request, succesfully added to neighbors";
	public static readonly string SUCCESSSFULLY_REMOVED_FRINED_REQUEST = "Successfully removed";
	/// <summary>
	/// The count fills {0}. For example, 50 gives "This player already has 50 neighbors".
	/// WARNING_REACHED_MAX_FRIENDS takes the same kind of value.
	/// </summary>
	public static readonly string WARNING_FRIENDS_LIMIT = "This player already has {0} neighbors";
	public static readonly string WARNING_ACCEPTING_REMOVED_REQUEST = "Request removed, can't accept";
	public static readonly string WARNING_REACHED_MAX_FRIENDS = "You can't have more than {0} neighbors";
	public static readonly string WARNING_ALREADY_FRIENDS = "Already neighbors!";

	/// <summary>
	/// "LV." has no trailing space, so any level number joined directly onto it appears with no
	/// gap. For example, LV + 5 gives "LV.5".
	/// </summary>
	public static readonly string LV = "LV.";
	public static readonly string LATER = "Later";
	public static readonly string ADULT_DOG_REQUIRED = "Adult Dog required";

	public static readonly string QUEST_BUBBLE_TOP_TEXT = "I have heard you have lots of cute pups.";
	public static readonly string QUEST_BUBBLE_BOTTOM_TEXT = "Can I see them?";

	public static readonly string QUEST_RETURN_IN = "Will Return in:";
	public static readonly string RETURN_IN = "Returns in: ";
	public static readonly string LEVEL = "Level";
	public static readonly string CHAPTER = "Chapter";
	public static readonly string CHAPTER_SLIDE_1_TEXT = "Oh hello there! I am Chloe! Thank you for visiting our kindergarten!";
	public static readonly string CHAPTER_SLIDE_2_TEXT = "Children will be happy to see new puppies! They love puppies very much!";
	public static readonly string CHAPTER_SLIDE_3_TEXT = "I hope you have brought many puppies today!";

	public static readonly string CHAPTER_SLIDE_4_TEXT = "Kids are going to be so happy! They cannot wait to play with them!";
	public static readonly string LOVE_STORY_TITLE = "The more dogs we have, more fun we will have. Breed your dogs to get new ones.";
	public static readonly string DAILY_QUEST_TITLE = "Raising dogs is very tiring for both you and the dogs. Take a time out, the rest is important too.";
	public static readonly string FINISHED_ALL_DAILY_QUESTS = "You`ve finished all quests for today!";
	public static readonly string FINISHED_ALL_QUESTS = "You`ve finished all quests!";
	public static readonly string NEW_QUESTS_ARE_COMING_SOON = "New quests are coming soon!";
	/// <summary>
	/// The trailing space lets the remaining time be appended. For example, adding "3h" gives "New
	/// quests available in: 3h".
	/// </summary>
	public static readonly string NEW_QUEST_AVAILABLE_IN = "New quests available in: ";

	public static readonly string FREE_START = "Free Start";
	public static readonly string OVEN_LAST_CONTRACT = "Max order reached";

	/// <summary>
	/// These last entries are plain labels without placeholders, so each is shown exactly as
	/// written.
	/// </summary>
	public static readonly string ROOM_UPGRADE_TOAST = "Now you can keep one more dog in this room";
	public static readonly string VALUE_PACK = "Value Pack";
	public static readonly string ONE_TIME_OFFER = "ONE TIME OFFER";
}
