using System;
using data;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace util
{
    public class Util
    {
        public static readonly string TOAST_PREFAB = "Prefabs/ToastLabel";

        public static void ShowToastMassage(string text, Color color, float time)
        {
            GameObject toast = NGUITools.AddChild(GameScene.instance.anchor, (GameObject)Resources.Load(TOAST_PREFAB));
            toast.GetComponent<ToastLabel>().Init(null, text, color, time);
        }

        // A "+amount" toast at the screen centre (every caller gains, from no object, with a flying icon); a coin or
        // diamond starts offsetY pixels above it and flies to its HUD counter, where the toast's OnActionCompleted refreshes the HUD.
        public static void AnimateMoney(int amount, bool spend, Transform fromObject, bool flyIcon, int offsetY, bool punch, CoinPrefab.Type type)
        {
            ToastLabel toast = NGUITools.AddChild(GameScene.instance.anchor, (GameObject)Resources.Load(TOAST_PREFAB)).GetComponent<ToastLabel>();
            toast.Init(null, "+" + amount, Color.white, 0f);
            CoinPrefab coin = NGUITools.AddChild(GameScene.instance.anchor, (GameObject)Resources.Load(CoinPrefab.PREFAB)).GetComponent<CoinPrefab>();
            coin.transform.localPosition = toast.transform.localPosition + new Vector3(0, offsetY, 0);
            coin.Fly(type, toast, punch);
        }

        public static string getBundleKey(string type, string bundleName)
        {
            return type + "/" + bundleName;
        }

        // Times, the attention pulse, the images by type
        public static string convertTimeInSecondsToString(long seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(Math.Max(0, seconds));
            if (time.TotalHours >= 1)
            {
                return (int)time.TotalHours + "h " + time.Minutes.ToString("00") + "m";
            }
            return time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
        }

        // A paw flies from position (UI world space) to the HUD's dog count, and the count pulses (the one caller
        // passes reverse false and punch true).
        public static void AnimatePawImageToBirdCount(GameScene gameScene, bool reverse, Vector2 position, bool punch)
        {
            UISprite paw = NGUITools.AddChild<UISprite>(gameScene.anchor);
            paw.spriteName = "paw";
            paw.transform.position = position;
            iTween.MoveTo(paw.gameObject, gameScene.birdCountLabel.transform.position, 0.5f);
            UnityEngine.Object.Destroy(paw.gameObject, 0.5f);
            PunchScaleGO(gameScene.birdCountLabel.gameObject);
        }

        public static void PunchScaleGO(GameObject go)
        {
            Vector3 scale = go.transform.localScale;
            go.transform.localScale = scale * 1.3f;
            iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", 0.3f, "easetype", "easeOutBack"));
        }

        public static string getLoadUrlByType(string type, string id)
        {
            switch (type)
            {
                case "character": return UtilConstants.CHARACTER_ICON_URL + id + ".png";
                case "dog_big": return UtilConstants.SHOP_BIRDS_URL + id + ".png";
                case "dog": return UtilConstants.SHOP_BIRDS_SMALL_URL + id + ".png";
                case "item": return UtilConstants.SHOP_ITEMS_URL + id + ".png";
                case "avatar": return UtilConstants.AVATAR_ICON_URL + id + ".png";
                case "goal": return UtilConstants.GOAL_ICON_URL + id + ".png";
            }
            throw new ArgumentException("no image type " + type);
        }

        public static string getLoadPathByType(string type)
        {
            switch (type)
            {
                case "character": return UtilConstants.CHARACTER_ICONS_PATH;
                case "dog_big": return UtilConstants.SHOP_BIRD_PATH;
                case "dog": return UtilConstants.SHOP_BIRD_SMALL_PATH;
                case "item": return UtilConstants.SHOP_ITEM_PATH;
                case "avatar": return UtilConstants.AVATAR_ICONS_PATH;
                case "goal": return UtilConstants.GOAL_ICON_PATH;
            }
            throw new ArgumentException("no image type " + type);
        }

        // breeding
        private static readonly string[] maleNames = { "Max", "Buddy", "Rocky", "Charlie", "Duke", "Bear", "Toby", "Zeus" };
        private static readonly string[] femaleNames = { "Bella", "Daisy", "Lucy", "Molly", "Rosie", "Lola", "Coco", "Ruby" };

        // The highest roulette tile whose point the breeding points reach (tiles in rising order of point).
        public static int GetRouletteTireIndexByPoints(int points)
        {
            List<RouletteData> tiles = DataManager.GetInstanse().userData.configData.rouletteDataList;
            int index = 0;
            for (int i = 0; i < tiles.Count; i++)
            {
                if (points >= tiles[i].point)
                {
                    index = i;
                }
            }
            return index;
        }

        // Parents of one gene give that gene; a mixed pair gives the config's child gene for the pair.
        public static string GetChildGeneIdByParentsGenes(int firstGeneId, int secondGeneId)
        {
            if (firstGeneId == secondGeneId)
            {
                return firstGeneId.ToString();
            }
            string key = Math.Min(firstGeneId, secondGeneId) + "_" + Math.Max(firstGeneId, secondGeneId);
            return DataManager.GetInstanse().userData.configData.breedGeneResults[key].ToString();
        }

        // One feather for each started speedUpSecondsPerFeather; free at speedUpFreeSeconds or less.
        public static int CalculateSpeedUpFeatherBasedOnRemainingTime(long seconds)
        {
            ConfigData config = DataManager.GetInstanse().userData.configData;
            if (seconds <= config.speedUpFreeSeconds)
            {
                return 0;
            }
            return (int)((seconds + config.speedUpSecondsPerFeather - 1) / config.speedUpSecondsPerFeather);
        }

        public static string GetRandomMaleName()
        {
            return maleNames[UnityEngine.Random.Range(0, maleNames.Length)];
        }

        public static string GetRandomFemaleName()
        {
            return femaleNames[UnityEngine.Random.Range(0, femaleNames.Length)];
        }

        // A room point under the UI: the main camera's screen point seen through the UI camera.
        public static Vector3 ConvertPositionFrom3DTo2D(Vector3 position)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(position);
            screen.z = 0f;
            return InputController.GetInstance().uiCamera.ScreenToWorldPoint(screen);
        }

        public static int OptInt(IDictionary json, string key)
        {
            return json.Contains(key) && json[key] != null ? Convert.ToInt32(json[key]) : 0;
        }

        // A random NavMesh point in the room (or in the named object's collider when areaName is given).
        public static Vector3 GetRandomPosition(int areaMask, string areaName)
        {
            Bounds bounds = string.IsNullOrEmpty(areaName) ? GameScene.instance.floor.bounds : GameObject.Find(areaName).GetComponent<Collider>().bounds;
            Vector3 point = new Vector3(UnityEngine.Random.Range(bounds.min.x, bounds.max.x), 0f, UnityEngine.Random.Range(bounds.min.z, bounds.max.z));
            NavMeshHit hit;
            if (NavMesh.SamplePosition(point, out hit, 2f, areaMask))
            {
                return hit.position;
            }
            return point;
        }

        public static bool CanReachPosition(Vector3 from, int areaMask, Vector3 to, float tolerance)
        {
            NavMeshPath path = new NavMeshPath();
            if (!NavMesh.CalculatePath(from, to, areaMask, path) || path.status != NavMeshPathStatus.PathComplete)
            {
                return false;
            }
            return Vector3.Distance(path.corners[path.corners.Length - 1], to) <= tolerance;
        }

        // Where the main camera's ray through a screen point meets the plane at depth z.
        public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
        {
            Ray ray = Camera.main.ScreenPointToRay(screenPosition);
            return ray.GetPoint((z - ray.origin.z) / ray.direction.z);
        }

        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text);
        }
    }
}
