/*
 * Keeps the neighbour requests in two lists that Init rebuilds; the second list holds only
 * requests whose FromTo is REQUEST_STATE_FROM. Accepting a request changes the lists only after
 * the server succeeds, and on the main thread; if the server fails, the request stays. Rejecting
 * removes the request locally at once and sends the removal with no callbacks, so the lists never
 * wait for that answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using data;

namespace manager
{
    // The player's neighbour requests (from the get_user answer's "requests"): all of them, and those sent to the player.
    public class FriendsManager
    {
        private static FriendsManager instance;

        public IList<FriendRequestData> allRequestsList = new List<FriendRequestData>();
        public IList<FriendRequestData> receivedRequestsList = new List<FriendRequestData>();

        public static FriendsManager GetInstance()
        {
            if (instance == null)
            {
                instance = new FriendsManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public void Init(IList requests)
        {
            // Clearing first makes a repeated Init replace the lists instead of appending to them.
            allRequestsList.Clear();
            receivedRequestsList.Clear();
            foreach (object json in requests)
            {
                FriendRequestData request = new FriendRequestData((IDictionary)json);
                allRequestsList.Add(request);
                if (request.FromTo == FriendRequestData.REQUEST_STATE_FROM)
                {
                    receivedRequestsList.Add(request);
                }
            }
        }

        // The server makes the sender a neighbour; then the request goes, the friends tab gets the neighbour and onDone runs.
        public void AcceptFriendrequest(FriendRequestData request, Action onDone)
        {
            HttpClientManager.RequestObject requestObject = new HttpClientManager.RequestObject();
            requestObject.onSuccess += delegate (object json)
            {
                // onSuccess runs on HttpClientManager's worker thread, so the lists and the
                // friends tab are changed on the main thread instead.
                GameScene.instance.RunOnMainThread(delegate
                {
                    Remove(request);
                    GameScene.instance.friendsDialogScript.friendsTabScript.AddFriend(new FriendData((IDictionary)((IDictionary)json)["neighbor"]));
                    // onDone is called without a null check, so a caller must pass one; it never
                    // runs when the request fails.
                    onDone();
                });
            };
            HttpClientManager.getInstance().AddNeighbor(request.Id, requestObject, HttpClientManager.ACCEPT_FRIEND_REQUEST);
        }

        public void RemoveFriendrequest(FriendRequestData request, string state)
        {
            Remove(request);
            HttpClientManager.getInstance().RemoveFriendRequest(request.Id, state, new HttpClientManager.RequestObject());
        }

        private void Remove(FriendRequestData request)
        {
            // List.Remove ignores a missing item, so a request that is not in receivedRequestsList
            // causes no problem.
            allRequestsList.Remove(request);
            receivedRequestsList.Remove(request);
        }
    }
}
