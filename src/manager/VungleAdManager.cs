/*
 * Singleton wrapper around the Vungle plugin: InitVungle starts the SDK, marks the play options as
 * incentivized and adds two callbacks, one giving the configured feather reward through
 * ActionManager when an ad ends, one tracking whether an ad can be played. ShowAdVideo plays with
 * those options.
 */
using UnityEngine;
using System.Collections.Generic;

namespace manager
{
    public class VungleAdManager
    {
        private static VungleAdManager instanse;

        private readonly string ANDROID_APP_ID = "YOUR_VUNGLE_ANDROID_APP_ID";

        Dictionary<string, object> adParams = new Dictionary<string, object>();

        private VungleAdManager()
        {
        }

        public static VungleAdManager GetInstanse()
        {
            if (instanse == null)
            {
                instanse = new VungleAdManager();
            }

            return instanse;
        }

        /// <summary>
        /// Must run once: a second call throws on the duplicate incentivized key and would add the
        /// callbacks again.
        /// </summary>
        public void InitVungle()
        {
            Vungle.init(ANDROID_APP_ID, "Test_iOS", string.Empty);
            adParams.Add("incentivized", "YES");

            Vungle.onAdEndedEvent += () =>
            {
                ActionManager.getInstanse().DoAction(ActionManager.Actions.ACTION_ADD_FEATHER, DataManager.GetInstanse().userData.configData.adRewardFeathers, false);
            };

            Vungle.adPlayableEvent += (isAdAvailable) =>
            {
                this.isAdAvailable = isAdAvailable;
            };

        }

        public void ShowAdVideo()
        {
            Vungle.playAdWithOptions(adParams);
        }

        public bool isAdAvailable
        {
            get;
            set;
        }

        // A plain class gets no engine messages: GameScene hands the pause on to this.
        public void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Vungle.onPause();
            }
            else
            {
                Vungle.onResume();
            }
        }
    }
}
