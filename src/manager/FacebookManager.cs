/*
 * Asks the Graph API for the signed-in player's friends. Each entry goes to the friends tab as a
 * FriendData that holds the id and, as FirstName, the full name.
 */
using System.Collections;
using Facebook.Unity;
using data;

namespace manager
{
    // The signed-in player's Facebook friends ("me/friends": data [{id, name}]) join the neighbours list; signed out, none come.
    public class FacebookManager
    {
        private static FacebookManager instance;

        public static FacebookManager GetInstance()
        {
            if (instance == null)
            {
                instance = new FacebookManager();
            }
            return instance;
        }

        public void GetFBFriends()
        {
            if (FB.IsLoggedIn)
            {
                FB.API("me/friends", HttpMethod.GET, OnFBFriends);
            }
        }

        private void OnFBFriends(IGraphResult result)
        {
            // An error result adds no one, and nothing retries the request.
            if (result.Error != null)
            {
                return;
            }
            foreach (object entry in (IList)result.ResultDictionary["data"])
            {
                FriendData friend = new FriendData();
                friend.Id = ((IDictionary)entry)["id"].ToString();
                friend.FirstName = ((IDictionary)entry)["name"].ToString();
                GameScene.instance.friendsDialogScript.friendsTabScript.AddFriend(friend);
            }
        }
    }
}
