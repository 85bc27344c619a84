/*
 * Sends signed HTTP requests to the game server and the ad server, and downloads files into local
 * folders while caching image textures. A request call fills a RequestObject with a command,
 * method and signed URL, then hands it to RequestRunnable, whose background thread starts each
 * HttpWebRequest. The async callbacks then write the POST body, read the reply, parse it with
 * MiniJSON and raise the request's handlers. Downloads are queued by Download(url, path, callback)
 * and carried out one at a time by the Download() coroutine, which fills the shared textures map
 * before calling back. The class is a lazy singleton, and ClearInstance stops its worker thread.
 */
using System;
using System.Text;
using System.Net;
using UnityEngine;
using System.IO;
using System.Threading;
using MiniJSON;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using util;
using manager;

public class APIManager
{
    public static readonly string GET_ADS = "get_all_ads";
    public static readonly string GET_ADS_TEST = "get_all_ads_test";

    public static readonly string SET_AD_REWARD_RECEIVED = "set_ad_reward_recieved";

    public static readonly string secret = "YOUR_API_SECRET";

    public delegate void RequestOnSuccess(object jsonObject);

    public delegate void RequestOnError(string errorMessage);

    public delegate void GetStringResponse(string response);

    private RequestRunnable requestRunnable;

    /// <summary>
    /// Private, so instances come only from GetInstance. Each construction starts its own worker
    /// thread, marked IsBackground so it does not keep the process alive on exit.
    /// </summary>
    private APIManager()
    {
        textures = new Dictionary<string, Texture2D>();
        requestRunnable = new RequestRunnable();
        Thread thread = new Thread(requestRunnable.run);
        thread.IsBackground = true;
        thread.Start();
    }

    private static APIManager instance;

    public static APIManager GetInstance()
    {
        if (instance == null)
        {
            instance = new APIManager();
        }
        return instance;
    }

    /// <summary>
    /// Signals the worker loop to exit and drops the instance, so the next GetInstance builds a
    /// fresh manager with a new thread and empty texture and download lists.
    /// </summary>
    public static void ClearInstance()
    {
        if (instance != null)
        {
            instance.requestRunnable.stop();
        }
        instance = null;
    }

    /// <summary>
    /// Filled by the Download() coroutine, keyed by data.path + "/" + fileName, which is the same
    /// string passed to DownloadCompleted; callbacks read their texture back through that key.
    /// </summary>
    public IDictionary<string,Texture2D> textures;

    public event RequestOnSuccess OnRequestOnSuccess;
    public event RequestOnError OnRequestOnError;
    public event GetStringResponse OnGetStringResponse;

    public WWW www { get; set; }

    /// <summary>
    /// Fetches the ad list as a GET. The parsed reply goes to AdManager.onSuccess on the
    /// thread-pool thread that completes the response, not on Unity's main thread.
    /// </summary>
    public void getAllAds()
    {

        string market = UtilConstants.CONFIG_VERSION;


        string appName = AdConstants.appName;
        RequestObject requestObject = new RequestObject();
        requestObject.command = GET_ADS;
        requestObject.requestMethod = "GET";
        requestObject.onSuccess += delegate(object jsonObject)
            {
                AdManager.GetInstance().onSuccess(jsonObject);
            };
        SendRequestAsyncForAds(requestObject, "&market=" + market + "&app=" + appName);
    }

    public delegate void DownloadCompleted(string path);

    private struct DownloadData
    {
        public string url;
        public string path;
        public DownloadCompleted downloadCompleted;
    }

    private IList<DownloadData> downloadDataList=new List<DownloadData>();

    /// <summary>
    /// Creates the folder first because File.OpenWrite in the coroutine needs the directory to
    /// exist.
    /// </summary>
    public void DownLoadAdIcon(string iconUrl, DownloadCompleted onComplete)
    {
        if (!Directory.Exists(UtilConstants.SHOP_BACKGROUND_PATH))
        {
            Directory.CreateDirectory(UtilConstants.SHOP_BACKGROUND_PATH);
        }
        Download(iconUrl, UtilConstants.SHOP_BACKGROUND_PATH, onComplete);
    }

    public void Download(string url, string path,DownloadCompleted downloadCompleted=null)
    {
        url = url.Replace(" ", "%20");
        DownloadData downloadData;
        downloadData.url = url;
        downloadData.path = path;
        downloadData.downloadCompleted = downloadCompleted;
        downloadDataList.Add(downloadData);
    }

    public IEnumerator Download()
    {
        while (true)
        {
            if (downloadDataList.Count == 0)
            {
                yield return null;
                continue;
            }
           
            DownloadData data = downloadDataList[0];
            downloadDataList.Remove(data);
            // Everything after the last '/' becomes the name, including any query string; a URL
            // ending in '/' gives an empty name.
            string fileName = data.url.Substring(data.url.LastIndexOf('/') + 1);
            // A rejected item is dropped without calling its callback.
            if (!IsPlainFileName(fileName))
            {
                Debug.LogWarning("Skipping download with unusable file name: " + data.url);
                continue;
            }
            if (!File.Exists(data.path + "/" + fileName))
            {
                www = new WWW(data.url);
                yield return www;
                byte[] bytes=www.bytes;
                if (www.error == null)
                {
                    FileStream fileStream = File.OpenWrite(data.path + "/" + fileName);
                    fileStream.Write(bytes, 0, bytes.Length);
                    fileStream.Close();
                }
                // The suffix check is case-sensitive, so "A.PNG" gets no texture; non-image files
                // are saved but never added to textures.
                if (fileName.EndsWith("jpg") || fileName.EndsWith("jpeg") || fileName.EndsWith("png"))
                {
                    textures[data.path + "/" + fileName] = www.textureNonReadable;
                }
            }
            else
            {
                if (!textures.ContainsKey(data.path + "/" + fileName))
                {
                    if (fileName.EndsWith("jpg") || fileName.EndsWith("jpeg") || fileName.EndsWith("png"))
                    {
                        www = new WWW("file://" + data.path + "/" + fileName);
                        yield return www;
                        textures.Add(data.path + "/" + fileName, www.textureNonReadable);
                    }

                }
            }
            // Reached after every branch, so the callback runs whether the file was fetched,
            // loaded from disk or already cached.
            if (data.downloadCompleted != null)
            {
                data.downloadCompleted(data.path + "/" + fileName); 
            }
            if (www != null)
            {
                www.Dispose();
                www = null;
            }
        }
    }

    /// <summary>
    /// Accepts only a bare file name: it must be non-empty, not "." or "..", free of invalid
    /// characters and backslashes, and unchanged by Path.GetFileName, so it has no directory part
    /// and every write stays inside data.path.
    /// </summary>
    private static bool IsPlainFileName(string fileName)
    {
        return fileName.Length > 0
            && fileName != "."
            && fileName != ".."
            && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
            && fileName.IndexOf('\\') < 0
            && Path.GetFileName(fileName) == fileName;
    }

    /// <summary>
    /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two per byte; this
    /// becomes the sig parameter.
    /// </summary>
    public static string Md5(string input)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] bs = System.Text.Encoding.UTF8.GetBytes(input);
        bs = md5.ComputeHash(bs);
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        foreach (byte b in bs)
        {
            s.Append(b.ToString("x2").ToLower());
        }
        return s.ToString();
    }

    /// <summary>
    /// Sends the reward report as a POST through the supplied RequestObject, whose handlers get the
    /// reply. For adId 5, type "feather" and value 10, the body begins
    /// "&amp;ad_id=5&amp;reward_type=feather&amp;reward_value=10" and goes on with anim_quality,
    /// position and size from Global.
    /// </summary>
    public void setAdRewardRecieved(int adId, string rewardType, int rewardValue, string position,RequestObject observer)
    {
        string animQuality = Global.animQualityString;
        string size = Global.sizeString;
        observer.command = SET_AD_REWARD_RECEIVED;
        observer.requestMethod = "POST";
        StringBuilder sb = new StringBuilder();

        sb.Append("&")
            .Append("ad_id")
            .Append("=")
            .Append(adId)
            .Append("&")
            .Append("reward_type")
            .Append("=")
            .Append(rewardType)
            .Append("&")
            .Append("reward_value")
            .Append("=")
            .Append(rewardValue)
            .Append("&")
            .Append("anim_quality")
            .Append("=")
            .Append(animQuality)
            .Append("&")
            .Append("position")
            .Append("=")
            .Append(position)
            .Append("&")
            .Append("size")
            .Append("=")
            .Append(size);

        SendRequestAsync(observer, sb.ToString());
    }

    /// <summary>
    /// Carries one request through the pipeline: the send methods fill requestString, secret and
    /// requestParams, the worker sets request, and the callbacks raise its events.
    /// </summary>
    public class RequestObject
    {
        public string requestString;
        public string requestMethod ="GET";
        public string command;
        public string secret;
        public string requestParams;

        public bool silent;

        public HttpWebRequest request;

        public RequestObject() { }

        public event RequestOnSuccess onSuccess;
        public event RequestOnError onError;
        public event GetStringResponse onGetStringResponse;

        public void OnRequestOnSuccess(object jsonObject)
        {
            if (onSuccess != null)
            {
                onSuccess(jsonObject);
            }
        }

        public void OnRequestOnError(string errorMessage)
        {
            if (onError != null)
            {
                onError(errorMessage);
            }
        }

        public bool CheckOnError()
        {
            if (onError == null)
            {
                return false;
            }
            return true;
        }

        public void OnGetStringResponse(string response)
        {
            if (onGetStringResponse != null)
            {
                onGetStringResponse(response);
            }
        }

        /// <summary>
        /// Clears only the success handlers; the error and string handlers stay attached.
        /// </summary>
        public void Reset()
        {
            onSuccess = null;
        }
    }

    /// <summary>
    /// The queue object also serves as the lock and the monitor that addRequest and stop pulse.
    /// </summary>
    private class RequestRunnable
    {
        private ConcurrentQueue<RequestObject> requestQueue = new ConcurrentQueue<RequestObject>();

        private Boolean threadStarted = true;

        public RequestRunnable() { }

        /// <summary>
        /// Starts each queued request without waiting for it, since BeginGetRequestStream and
        /// BeginGetResponse return at once, then waits on the monitor. The emptiness check and Wait
        /// run under the same lock as Enqueue and PulseAll, so a request added between the drain
        /// and the wait still wakes the loop.
        /// </summary>
        public void run()
        {
            while (threadStarted)
            {
                while (requestQueue.Count > 0)
                {
                    // A failure while creating or starting one request is only logged; that
                    // request's error handlers are not called.
                    try
                    {
                        RequestObject requestObject = requestQueue.Dequeue();
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestObject.requestString);

                        request.Method = requestObject.requestMethod;

                        requestObject.request = request;

                        if (requestObject.requestParams != null)
                        {
                            request.BeginGetRequestStream(new AsyncCallback(GetRequestStreamCallback), requestObject);
                        }
                        else
                        {
                            request.BeginGetResponse(new AsyncCallback(GetResponseCallback), requestObject);
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
                }

                lock (requestQueue)
                {
                    if (requestQueue.Count == 0 && threadStarted)
                    {
                        Monitor.Wait(requestQueue);
                    }
                }
            }
        }

        /// <summary>
        /// A drain already in progress still finishes before the loop sees the cleared flag and
        /// exits.
        /// </summary>
        public void stop()
        {
            lock (requestQueue)
            {
                threadStarted = false;
                Monitor.PulseAll(requestQueue);
            }
        }

        public void addRequest(RequestObject requestObject)
        {
            lock (requestQueue)
            {
                requestQueue.Enqueue(requestObject);
                Monitor.PulseAll(requestQueue);
            }
        }
    }

    private IList<RequestObject> requestObjectPool = new List<RequestObject>();

    /// <summary>
    /// Builds SERVER_URL + "t=" + command, then &amp;user_id when a user id is known, then the
    /// params for GET (for POST they become the body), then &amp;sig, &amp;r, &amp;v and
    /// &amp;configVersion, and queues the request. The sig is Md5(token + secret + userId), where
    /// token is a random integer from 1 to 999999 because the int Range excludes its maximum. A
    /// null userId adds nothing to the hashed string.
    /// </summary>
    private void SendRequestAsync(RequestObject requestObject, string requestParams = null)
    {

        string userId = manager.HttpClientManager.getInstance().userId;

        StringBuilder sb = new StringBuilder(UtilConstants.SERVER_URL);

        sb.Append("t=").Append(requestObject.command);

        if (userId != null && !userId.Equals(string.Empty))
        {
            sb.Append("&user_id=").Append(userId);
        }

        if (requestParams != null)
        {

            if (requestObject.requestMethod.Equals("POST"))
            {
                requestObject.requestParams = requestParams;
            }
            else
            {
                sb.Append(requestParams);
            }
        }

        string token = Convert.ToString(UnityEngine.Random.Range(1, 1000000));

        requestObject.secret = Md5(token + APIManager.secret + userId);

        requestObject.requestString = sb.Append("&sig=").Append(requestObject.secret)
            .Append("&r=").Append(token)
            .Append("&v=").Append(UtilConstants.APP_VERSION)
            .Append("&configVersion=").Append(UtilConstants.CONFIG_VERSION).ToString();

        requestRunnable.addRequest( requestObject);

    }

    /// <summary>
    /// Builds the URL from constants: command, market, app name and video_ads=1. requestParams
    /// stays unset, so the worker sends it as a GET with no body.
    /// </summary>
    private void SendRequestAsyncForAds(RequestObject requestObject, string requestParams = null)
    {

        string token = Convert.ToString(UnityEngine.Random.Range(1, 1000000));

        requestObject.secret = Md5(token+APIManager.secret);

        requestObject.requestString = AdConstants.AD_ROTATOR_SERVER_URL + "t=" + requestObject.command
            + "&market=" + UtilConstants.CONFIG_VERSION
            + "&app=" + AdConstants.appName 
            +"&video_ads=1" ;


      
        requestRunnable.addRequest( requestObject);

    }

    /// <summary>
    /// Runs on a thread-pool thread once the request stream is ready. It sets the form content
    /// type, writes requestParams as UTF-8, closes the stream and then asks for the response.
    /// Failures are logged and passed to the error handlers.
    /// </summary>
    private static void GetRequestStreamCallback(IAsyncResult asynchronousResult)
    {

        try
        {
            RequestObject requestObject = (RequestObject)asynchronousResult.AsyncState;

            HttpWebRequest request = requestObject.request;

            byte[] byteArrayParams = Encoding.UTF8.GetBytes(requestObject.requestParams);
            request.ContentType = "application/x-www-form-urlencoded";

            Stream dataStream = request.EndGetRequestStream((asynchronousResult));
            dataStream.Write(byteArrayParams, 0, byteArrayParams.Length);
            dataStream.Close();

            request.BeginGetResponse(new AsyncCallback(GetResponseCallback), requestObject);

        }
        catch (Exception exception)
        {
            Debug.Log(exception.Message + exception.StackTrace);
            ((RequestObject)asynchronousResult.AsyncState).OnRequestOnError(exception.Message);
        }
    }

    /// <summary>
    /// Status 200, 301 and 302 count as success: the body is read whole, given raw to the string
    /// handlers, then parsed and passed to the success handlers. HttpWebRequest throws WebException
    /// for error statuses, so those end in the catch; any other status gets a fixed message.
    /// </summary>
    private static void GetResponseCallback(IAsyncResult asynchronousResult)
    {

        RequestObject requestObject = (RequestObject)asynchronousResult.AsyncState;

        try
        {
            HttpWebRequest request = requestObject.request;
            using HttpWebResponse response = (HttpWebResponse)request.EndGetResponse((asynchronousResult));

            if ((int)response.StatusCode == 200 || (int)response.StatusCode == 301 || (int)response.StatusCode == 302)
            {

                Stream streamResponse = response.GetResponseStream();
                StreamReader streamRead = new StreamReader(streamResponse);
                string responseString = streamRead.ReadToEnd();

                requestObject.OnGetStringResponse(responseString);

                object json = Json.Deserialize(responseString);

                if (json is System.Collections.IDictionary)
                {
                    IDictionary dictionary = (IDictionary)json;
                    requestObject.OnRequestOnSuccess(dictionary);
                }
                else
                {
                    // A null parse result passes through as null, while a string or number throws
                    // InvalidCastException and reaches the error handlers.
                    IList list = (IList)json;
                    requestObject.OnRequestOnSuccess(list);
                }

            }
            else
            {
                requestObject.OnRequestOnError("Bad response from server..");
            }

        }
        catch (Exception exception)
        {
            Debug.Log(exception.Message + exception.StackTrace);           
            requestObject.OnRequestOnError(exception.Message);
        }
    }    
}
