// Stand-in for the Facebook SDK for Unity (Facebook.Unity): there is no Facebook sign-in here, so the player is never
// signed in and a Graph API call answers the SDK's error for a call without an access token.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST, DELETE }

    public delegate void FacebookDelegate<T>(T result);

    public interface IGraphResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get { return false; } }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            callback(new GraphResult());
        }

        class GraphResult : IGraphResult
        {
            public string Error { get { return "An active access token must be used to query information about the current user."; } }
            public IDictionary<string, object> ResultDictionary { get { return null; } }
        }
    }
}
