using UnityEngine;

namespace manager
{
    /// <summary>
    /// The room's mode: interaction (the player taps dogs and items) or breed (a pair walks to the nest).
    /// Lives on the scene's root object.
    /// </summary>
    public class GameModeManager : MonoBehaviour
    {
        public static GameModeManager instance;

        public enum GameMode { INTERACTION, BREED }

        public GameMode mode = GameMode.INTERACTION;

        void Awake()
        {
            instance = this;
        }

        public void SetInteractionMode()
        {
            mode = GameMode.INTERACTION;
        }

        public void SetBreedMode()
        {
            mode = GameMode.BREED;
        }

        public bool IsInteractionMode()
        {
            return mode == GameMode.INTERACTION;
        }

        public bool IsBreedMode()
        {
            return mode == GameMode.BREED;
        }
    }
}
