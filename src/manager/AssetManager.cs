/*
 * Saves a file from a URL into a local folder, named after the URL's last path segment. For png,
 * jpg and jpeg files it also loads the file into a Texture2D, cached in DataLoader.textures by
 * that file path. LoadImage returns at once when the texture is already cached; otherwise it makes
 * the folder and goes through Download, which escapes spaces and runs DownloadFile as a coroutine
 * on GameScene. A file already on disk is read rather than downloaded again. A failed download is
 * logged, and downloadCompleted never runs.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using loader;

namespace manager
{
    public class AssetManager
    {
        public delegate void DownloadCompleted(string path);

        private static AssetManager instance;

        private AssetManager() { }

        public static AssetManager GetInstance()
        {
            if (instance == null)
            {
                instance = new AssetManager();
            }
            return instance;
        }

        public static void ClearInstance()
        {
            instance = null;
        }

        public void LoadImage(string url, string path, DownloadCompleted downloadCompleted = null)
        {
            string filePath = path + "/" + url.Substring(url.LastIndexOf('/') + 1);
            if (DataLoader.getInstance().textures.ContainsKey(filePath))
            {
                if (downloadCompleted != null)
                {
                    downloadCompleted(filePath);
                }
                return;
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            Download(url, path, false, downloadCompleted);
        }

        public void Download(string url, string path, bool forceDownload, DownloadCompleted downloadCompleted = null)
        {
            GameScene.instance.StartCoroutine(DownloadFile(url.Replace(" ", "%20"), path, downloadCompleted));
        }

        private IEnumerator DownloadFile(string url, string path, DownloadCompleted downloadCompleted)
        {
            string filePath = path + "/" + url.Substring(url.LastIndexOf('/') + 1);
            if (!File.Exists(filePath))
            {
                WWW www = new WWW(url);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogWarning("Download failed: " + url + " " + www.error);
                    yield break;
                }
                File.WriteAllBytes(filePath, www.bytes);
            }
            if (filePath.EndsWith("png") || filePath.EndsWith("jpg") || filePath.EndsWith("jpeg"))
            {
                // The 2x2 size is only a starting size; LoadImage resizes the texture to fit the
                // image.
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(filePath));
                DataLoader.getInstance().textures[filePath] = texture;
            }
            if (downloadCompleted != null)
            {
                downloadCompleted(filePath);
            }
        }
    }
}
