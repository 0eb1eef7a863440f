using UnityEngine;

namespace TFrame {
    /// <summary>
    /// Gives the platform of the device, created once: Android, else iOS.
    /// </summary>
    public static class PlatformFactory {

        private static IPlatform sPlatform;

        public static IPlatform GetPlatform() {
            if (sPlatform == null) {
                if (Application.platform == RuntimePlatform.Android) {
                    sPlatform = new AndroidPlatform();
                } else {
                    sPlatform = new IOsPlatform();
                }
            }
            return sPlatform;
        }
    }
}
