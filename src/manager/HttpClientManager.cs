/*
 * Sends the game's API calls. Each public method names a command, builds its parameters and queues
 * a RequestObject. One background thread, made in the constructor, sends queued requests one by
 * one with HttpWebRequest, parses answers with MiniJSON, and fires onSuccess or onError on that
 * thread rather than Unity's main thread. Every API URL carries t=command, user_id when known, a
 * random token r, a signature sig, and the app and config versions. POST parameters go in a form
 * body and GET parameters in the URL, and ClearInstance stops the thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using MiniJSON;
using UnityEngine;
using data;
using util;

namespace manager
{
    public class HttpClientManager
    {
        public static readonly string GET_USER = "get_user";
        public static readonly string GET_CAGE_INFO = "get_cage_info";
        public static readonly string SYNC_CAGE = "sync_cage";

        /// <summary>
        /// Mixed into each request's signature together with the token and the user id; the secret
        /// itself is never sent.
        /// </summary>
        private static readonly string secret = "YOUR_API_SECRET";

        public delegate void RequestOnSuccess(object jsonObject);

        public delegate void RequestOnError(string errorMessage);

        private static HttpClientManager instance;

        /// <summary>
        /// Set once the player is known. Until then the URL has no user_id, and the user id part of
        /// the signature is empty, since a null string concatenates as empty.
        /// </summary>
        public string userId;
        /// <summary>
        /// Read only by getCageInfo, like syncUserCageId below; both must be set before that call,
        /// or the URL carries empty values.
        /// </summary>
        public string cageOwnerId;
        private string syncUserCageId;

        private RequestRunnable requestRunnable;

        private HttpClientManager()
        {
            // With one background thread, requests go out one at a time in queue order, and the
            // thread does not keep the process alive on exit.
            requestRunnable = new RequestRunnable();
            Thread thread = new Thread(requestRunnable.run);
            thread.IsBackground = true;
            thread.Start();
        }

        public static HttpClientManager getInstance()
        {
            if (instance == null)
            {
                instance = new HttpClientManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            if (instance != null)
            {
                // The worker finishes any request it is sending and then exits, and requests still
                // queued are dropped. A later getInstance starts a new thread.
                instance.requestRunnable.Stop();
            }
            instance = null;
        }

        /// <summary>
        /// Holds one call's state: the full URL, the method, the command used in error logs, and
        /// the form body. Its events fire on the worker thread.
        /// </summary>
        public class RequestObject
        {
            public string requestString;
            public string requestMethod = "GET";
            public string command;
            public string requestParams;

            public RequestObject() { }

            public event RequestOnSuccess onSuccess;
            public event RequestOnError onError;

            public void OnRequestOnSuccess(object jsonObject)
            {
                if (onSuccess != null)
                {
                    onSuccess(jsonObject);
                }
            }

            public void OnRequestOnError(string errorMessage)
            {
                // Every error is logged with its command, even when nothing subscribes to onError.
                Debug.LogError(command + ": " + errorMessage);
                if (onError != null)
                {
                    onError(errorMessage);
                }
            }
        }

        public void GetUser(RequestObject requestObject)
        {
            requestObject.command = GET_USER;
            SendRequestAsync(requestObject);
        }

        /// <summary>
        /// Kept for the next getCageInfo calls.
        /// </summary>
        public void SetSyncUserCageId(string userCageId)
        {
            syncUserCageId = userCageId;
        }

        public void getCageInfo(RequestObject requestObject)
        {
            requestObject.command = GET_CAGE_INFO;
            // This is a GET, so these parameters join the URL, for example
            // "&user_cage_id=12&owner_id=34".
            SendRequestAsync(requestObject, "&user_cage_id=" + syncUserCageId + "&owner_id=" + cageOwnerId);
        }

        public void SyncCage(UserData userData, CageData cage, RequestObject requestObject)
        {
            // The whole cage goes in one POST. It holds the dogs with their id and x/z position,
            // and the items with position, rotation, wall and on/off state. It also holds the
            // player's currencies, experience, level and cards.
            List<object> birds = new List<object>();
            foreach (BirdData bird in cage.birds)
            {
                Dictionary<string, object> birdJson = new Dictionary<string, object>();
                birdJson["userBirdId"] = bird.userBirdId;
                birdJson["x"] = bird.x;
                birdJson["z"] = bird.z;
                birds.Add(birdJson);
            }
            List<object> items = new List<object>();
            foreach (ItemData item in cage.items)
            {
                Dictionary<string, object> itemJson = new Dictionary<string, object>();
                itemJson["userItemId"] = item.userItemId;
                itemJson["x"] = item.x;
                itemJson["y"] = item.y;
                itemJson["z"] = item.z;
                itemJson["rotateY"] = item.rotateY;
                itemJson["wallIndex"] = item.wallIndex;
                itemJson["onOff"] = item.onOff;
                items.Add(itemJson);
            }
            StringBuilder sb = new StringBuilder();
            // Each parameter starts with "&", including the first, which SendRequestAsync strips
            // for the form body. The JSON lists are URL-encoded because they are form values.
            sb.Append("&user_cage_id=").Append(cage.userCageId)
                .Append("&cage_level=").Append(cage.level)
                .Append("&coin=").Append(userData.coin)
                .Append("&feather=").Append(userData.feather)
                .Append("&food=").Append(userData.food)
                .Append("&bone=").Append(userData.bone)
                .Append("&experience=").Append(userData.experience)
                .Append("&level=").Append(userData.level)
                .Append("&birds=").Append(Util.UrlEncode(Json.Serialize(birds)))
                .Append("&items=").Append(Util.UrlEncode(Json.Serialize(items)))
                .Append("&cards=").Append(Util.UrlEncode(Json.Serialize(CardsJson(userData))));
            SendPost(requestObject, SYNC_CAGE, sb.ToString());
        }

        public static readonly string GET_QUESTS = "get_quests";
        public static readonly string START_QUEST = "start_quest";
        public static readonly string CLAIM_QUEST = "claim_quest";

        public void GetQuests(RequestObject requestObject)
        {
            requestObject.command = GET_QUESTS;
            SendRequestAsync(requestObject);
        }

        public void StartQuest(string type, int questId, int successProcent, string dogsJson, RequestObject requestObject)
        {
            // Only dogsJson is URL-encoded; type and the numbers go in as they are.
            SendPost(requestObject, START_QUEST, "&type=" + type + "&quest_id=" + questId + "&success_procent=" + successProcent + "&dogs=" + Util.UrlEncode(dogsJson));
        }

        public void ClaimQuest(string type, int questId, RequestObject requestObject)
        {
            SendPost(requestObject, CLAIM_QUEST, "&type=" + type + "&quest_id=" + questId);
        }

        public static readonly string GET_TUTORIAL = "get_tutorial";
        public static readonly string ORDER_FOOD = "order_food";
        public static readonly string CLAIM_FOOD = "claim_food";
        public static readonly string UPGRADE_OVEN = "upgrade_oven";

        public void GetTutorial(RequestObject requestObject)
        {
            requestObject.command = GET_TUTORIAL;
            SendRequestAsync(requestObject);
        }

        // command: ORDER_FOOD, CLAIM_FOOD or UPGRADE_OVEN; the timers are the client's counts when the player acted.
        public void FoodContractAction(string command, UserFoodContractData contract, RequestObject requestObject)
        {
            // All three commands share one parameter set: the contract id and its two remaining
            // times.
            SendPost(requestObject, command, "&contract_id=" + contract.contractId
                + "&food_produce_remaining_time=" + contract.foodProduceRemainingTime
                + "&upgrade_remaining_time=" + contract.upgradeRemainingTime);
        }

        public static readonly string GET_NEWS = "get_news";

        public void GetNews(RequestObject requestObject)
        {
            requestObject.command = GET_NEWS;
            SendRequestAsync(requestObject);
        }

        /// <summary>
        /// Each card is sent as only its id and count, for example [{"id":4,"count":2}].
        /// </summary>
        private static List<object> CardsJson(UserData userData)
        {
            List<object> cards = new List<object>();
            foreach (CardData card in userData.cards)
            {
                Dictionary<string, object> cardJson = new Dictionary<string, object>();
                cardJson["id"] = card.id;
                cardJson["count"] = card.count;
                cards.Add(cardJson);
            }
            return cards;
        }

        public static readonly string BREED_BIRDS = "breed_birds";
        public static readonly string CLAIM_BREED = "claim_breed";
        public static readonly string CLAIM_BUSKET = "claim_busket";

        public void BreedBirds(string userBirdId1, string userBirdId2, string name, string gender, int youngNumber, RequestObject requestObject)
        {
            // name is URL-encoded; the ids, gender and young count are sent as given.
            SendPost(requestObject, BREED_BIRDS, "&user_bird_id_1=" + userBirdId1 + "&user_bird_id_2=" + userBirdId2 + "&name=" + Util.UrlEncode(name)
                + "&gender=" + gender + "&young_number=" + youngNumber);
        }

        public void ClaimBreed(string userBirdId1, string userBirdId2, int crossType, bool gotShephard, string userItemId, RequestObject requestObject)
        {
            // This flag goes as the text true or false, while BuyItem sends its flag as 1 or 0.
            SendPost(requestObject, CLAIM_BREED, "&user_bird_id_1=" + userBirdId1 + "&user_bird_id_2=" + userBirdId2 + "&cross_type=" + crossType
                + "&got_shephard=" + (gotShephard ? "true" : "false") + "&user_item_id=" + userItemId);
        }

        public void ClaimBusket(string userBirdId, RequestObject requestObject)
        {
            SendPost(requestObject, CLAIM_BUSKET, "&user_bird_id=" + userBirdId);
        }

        public static readonly string BUY_BIRD = "buy_bird";
        public static readonly string BUY_ITEM = "buy_item";
        public static readonly string GET_CHESTS = "get_chests";

        // age BirdData.egg puts the new dog in the nest's basket of userCageId, any other age in the inventory.
        public void BuyBirdAsync(string userId, string birdId, string name, int sex, int age, int behaviour, string size, string animQuality, int foundByUser, int count, string userCageId, RequestObject requestObject)
        {
            // Only name is URL-encoded here.
            SendPost(requestObject, BUY_BIRD, "&bird_id=" + birdId + "&name=" + Util.UrlEncode(name) + "&sex=" + sex + "&age=" + age
                + "&behaviour=" + behaviour + "&size=" + size + "&anim_quality=" + animQuality + "&found_by_user=" + foundByUser
                + "&count=" + count + "&user_cage_id=" + userCageId);
        }

        public void BuyItem(string itemId, string placement, bool toInventory, string size, int count, RequestObject requestObject)
        {
            SendPost(requestObject, BUY_ITEM, "&item_id=" + itemId + "&placement=" + Util.UrlEncode(placement) + "&to_inventory=" + (toInventory ? 1 : 0)
                + "&size=" + size + "&count=" + count);
        }

        public void GetChests(RequestObject requestObject)
        {
            requestObject.command = GET_CHESTS;
            SendRequestAsync(requestObject);
        }

        public static readonly string ADD_NEIGHBOR = "add_neighbor";
        public static readonly string ACCEPT_FRIEND_REQUEST = "accept_friend_request";
        public static readonly string REMOVE_FRIEND_REQUEST = "remove_friend_request";
        public static readonly string GET_CHAT = "get_chat";

        // ADD_NEIGHBOR or ACCEPT_FRIEND_REQUEST: the answer's "neighbor" is the new FriendData.
        public void AddNeighbor(string friendId, RequestObject requestObject, string command = null)
        {
            // Without a command the call is ADD_NEIGHBOR; FriendsManager passes
            // ACCEPT_FRIEND_REQUEST instead.
            SendPost(requestObject, command ?? ADD_NEIGHBOR, "&friend_id=" + friendId);
        }

        public void RemoveFriendRequest(string friendId, string state, RequestObject requestObject)
        {
            SendPost(requestObject, REMOVE_FRIEND_REQUEST, "&friend_id=" + friendId + "&state=" + state);
        }

        public void GetChat(RequestObject requestObject)
        {
            requestObject.command = GET_CHAT;
            SendRequestAsync(requestObject);
        }

        public static readonly string BUY_CAGE = "buy_cage";
        public static readonly string SET_DEFAULT_CAGE = "set_default_cage";
        public static readonly string MOVE_TO_CAGE = "move_to_cage";

        public void BuyCage(int cageId, RequestObject requestObject)
        {
            SendPost(requestObject, BUY_CAGE, "&cage_id=" + cageId);
        }

        public void SetDefaultCage(string userCageId, RequestObject requestObject)
        {
            SendPost(requestObject, SET_DEFAULT_CAGE, "&user_cage_id=" + userCageId);
        }

        // what: "&user_bird_id=ID" or "&user_item_id=ID"
        public void MoveToCage(string userCageId, string what, RequestObject requestObject)
        {
            // what is appended as it is, so it must begin with "&" to form a separate parameter.
            SendPost(requestObject, MOVE_TO_CAGE, "&user_cage_id=" + userCageId + what);
        }

        public static readonly string SET_OFFER_END_DATE = "set_offer_end_date";

        public void SetOfferEndDate(string userOfferId, RequestObject requestObject)
        {
            SendPost(requestObject, SET_OFFER_END_DATE, "&user_offer_id=" + userOfferId);
        }

        /// <summary>
        /// Goes straight to the worker queue with its own URL and body. It carries no command in
        /// the URL, no signature, no token and no config version.
        /// </summary>
        public void SendLog(Exception e)
        {
            RequestObject requestObject = new RequestObject();
            requestObject.command = "send_log";
            requestObject.requestMethod = "POST";
            requestObject.requestString = UtilConstants.EXCEPTION_HANDLING_URL;
            // An exception that was never thrown has a null StackTrace, which is sent as an empty
            // string.
            requestObject.requestParams = "user_id=" + userId + "&message=" + Util.UrlEncode(e.Message)
                + "&stack=" + Util.UrlEncode(e.StackTrace ?? string.Empty) + "&v=" + UtilConstants.APP_VERSION;
            requestRunnable.addRequest(requestObject);
        }

        /// <summary>
        /// The method is set before SendRequestAsync, because that method uses it to decide whether
        /// parameters go in the body or the URL.
        /// </summary>
        private void SendPost(RequestObject requestObject, string command, string requestParams)
        {
            requestObject.command = command;
            requestObject.requestMethod = "POST";
            SendRequestAsync(requestObject, requestParams);
        }

        private void SendRequestAsync(RequestObject requestObject, string requestParams = null)
        {
            // t= is appended straight onto API_URL, so the base URL has to supply the start of the
            // query.
            StringBuilder sb = new StringBuilder(UtilConstants.API_URL);
            sb.Append("t=").Append(requestObject.command);
            if (!string.IsNullOrEmpty(userId))
            {
                sb.Append("&user_id=").Append(userId);
            }
            if (requestParams != null)
            {
                // Substring(1) removes the leading "&" of POST parameters, so "&user_bird_id=7"
                // becomes "user_bird_id=7". An empty string would throw here.
                if (requestObject.requestMethod.Equals("POST"))
                {
                    requestObject.requestParams = requestParams.Substring(1);
                }
                else
                {
                    sb.Append(requestParams);
                }
            }
            // Range with ints excludes the top value, so the token is 1 to 999999. A new token per
            // request gives each request a different signature.
            string token = Convert.ToString(UnityEngine.Random.Range(1, 1000000));
            // sig is the lowercase hex MD5 of token, secret and userId joined in that order; for
            // token "42" it hashes "42" + secret + userId. r carries the token itself alongside
            // it.
            requestObject.requestString = sb.Append("&sig=").Append(Md5(token + secret + userId))
                .Append("&r=").Append(token)
                .Append("&v=").Append(UtilConstants.APP_VERSION)
                .Append("&configVersion=").Append(UtilConstants.CONFIG_VERSION).ToString();
            requestRunnable.addRequest(requestObject);
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, so MD5's 16 bytes give 32 characters.
        /// </summary>
        public static string Md5(string input)
        {
            byte[] bs = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder s = new StringBuilder();
            foreach (byte b in bs)
            {
                s.Append(b.ToString("x2"));
            }
            return s.ToString();
        }

        private class RequestRunnable
        {
            /// <summary>
            /// Filled by addRequest on the callers' threads and emptied by run on the worker
            /// thread. Each access holds its lock, which is also the monitor for Wait and Pulse.
            /// </summary>
            private Queue<RequestObject> requestQueue = new Queue<RequestObject>();
            /// <summary>
            /// Cleared only by Stop; the worker exits once it sees false.
            /// </summary>
            private bool threadStarted = true;

            public void run()
            {
                while (threadStarted)
                {
                    RequestObject requestObject;
                    lock (requestQueue)
                    {
                        // This loops because a wake-up may come from Stop, or may find the queue
                        // still empty.
                        while (threadStarted && requestQueue.Count == 0)
                        {
                            Monitor.Wait(requestQueue);
                        }
                        // Stop takes priority over queued work: the worker returns without sending
                        // what is left.
                        if (!threadStarted)
                        {
                            return;
                        }
                        requestObject = requestQueue.Dequeue();
                    }
                    // Sending happens outside the lock, so callers can keep queuing while this
                    // request blocks.
                    Send(requestObject);
                }
            }

            private void Send(RequestObject requestObject)
            {
                object result;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestObject.requestString);
                    request.Method = requestObject.requestMethod;
                    // A body is written only when parameters are present, and SendRequestAsync
                    // sets them only for POST.
                    if (requestObject.requestParams != null)
                    {
                        byte[] byteArrayParams = Encoding.UTF8.GetBytes(requestObject.requestParams);
                        request.ContentType = "application/x-www-form-urlencoded";
                        using (Stream dataStream = request.GetRequestStream())
                        {
                            dataStream.Write(byteArrayParams, 0, byteArrayParams.Length);
                        }
                    }
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (StreamReader streamRead = new StreamReader(response.GetResponseStream()))
                    {
                        // MiniJSON returns dictionaries, lists or primitives, so result may be any
                        // of these.
                        result = Json.Deserialize(streamRead.ReadToEnd());
                    }
                }
                catch (Exception exception)
                {
                    // HttpWebRequest throws both for failed connections and for error HTTP
                    // statuses, so both reach onError with the exception's message.
                    requestObject.OnRequestOnError(exception.Message);
                    return;
                }
                IDictionary dictionary = result as IDictionary;
                // A JSON object with an "error" key counts as a failure even with a successful
                // HTTP status, and its value becomes the message.
                if (dictionary != null && dictionary.Contains("error"))
                {
                    requestObject.OnRequestOnError(dictionary["error"].ToString());
                    return;
                }
                try
                {
                    // An exception from a handler is logged but not passed to onError, and the
                    // worker thread keeps running.
                    requestObject.OnRequestOnSuccess(result);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }

            public void addRequest(RequestObject requestObject)
            {
                lock (requestQueue)
                {
                    requestQueue.Enqueue(requestObject);
                    // Wakes the worker if it is waiting in run.
                    Monitor.PulseAll(requestQueue);
                }
            }

            public void Stop()
            {
                lock (requestQueue)
                {
                    // The flag is changed under the lock and followed by PulseAll, so a waiting
                    // worker wakes and sees it.
                    threadStarted = false;
                    Monitor.PulseAll(requestQueue);
                }
            }
        }
    }
}
