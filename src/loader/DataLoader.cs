/*
 * Downloads a dog's asset bundle once per bundle key, and every caller who asks while it is in
 * flight waits on that same download. bundleDownloads maps each key to the combined callbacks of
 * its running download. When the request ends, DownloadBundle takes them out, stores the bundle's
 * prefab named bundleName in AssetBundleManager under the key, and runs them. textures is the
 * image cache that AssetManager fills and reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using data;
using util;

namespace loader
{
    public class DataLoader
    {
        private static DataLoader instance;

        public IDictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        private IDictionary<string, Action> bundleDownloads = new Dictionary<string, Action>();

        private DataLoader() { }

        public static DataLoader getInstance()
        {
            if (instance == null)
            {
                instance = new DataLoader();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public void DownloadBirdAssetBundle(BirdData birdData, Action onComplete)
        {
            string key = Util.getBundleKey("dog", birdData.bundleName);
            // A second request for a key that is still downloading only adds its callback, so
            // three calls give one download and three callbacks.
            if (bundleDownloads.ContainsKey(key))
            {
                bundleDownloads[key] += onComplete;
                return;
            }
            bundleDownloads[key] = onComplete;
            GameScene.instance.StartCoroutine(DownloadBundle(UtilConstants.ASSET_BUNDLES_URL + birdData.bundleName, birdData.bundleName, key));
        }

        private IEnumerator DownloadBundle(string url, string bundleName, string key)
        {
            WWW www = new WWW(url);
            yield return www;
            Action onComplete = bundleDownloads[key];
            // The key is freed before the error check. After a failure a later call starts a fresh
            // download, and the callbacks that were waiting are dropped without running.
            bundleDownloads.Remove(key);
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Bundle download failed: " + url + " " + www.error);
                yield break;
            }
            AssetBundle bundle = www.assetBundle;
            AssetBundleManager.GetInstance().loadedObjectRefs[key] = bundle.LoadAsset<GameObject>(bundleName);
            bundle.Unload(false);
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
