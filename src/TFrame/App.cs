using UnityEngine;

namespace TFrame {
    /// <summary>
    /// App-wide set-up, done once however often the entry scene loads.
    /// </summary>
    public class App {

        private static App sInstance;

        private bool mInited;

        private App() {
        }

        public static App Instance {
            get {
                if (sInstance == null) {
                    sInstance = new App();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Picks the language of the texts from the system language.
        /// </summary>
        public void InitIfNeeded() {
            if (mInited) {
                return;
            }
            mInited = true;
            L10nManager.Instance.SetLanguage(Application.systemLanguage);
        }
    }
}
