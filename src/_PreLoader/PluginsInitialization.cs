using UnityEngine;

namespace _PreLoader
{
    /// <summary>
    /// Sits in the main menu scene and marks the ad plug-ins initialized; the flags are shared by
    /// every scene.
    /// </summary>
    public class PluginsInitialization : MonoBehaviour
    {
        public static bool isPluginInitialized;
        public static bool isRemoveAds;
        public static bool isRewarded;

        void Awake()
        {
            isPluginInitialized = true;
        }
    }
}
