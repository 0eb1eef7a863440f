using System;
using UnityEngine;

namespace TFrame {
    /// <summary>
    /// Android toast support through the Unity player's current activity, reached over the JNI
    /// bridge.
    /// </summary>
    class AndroidPlatform : IPlatform {

        private AndroidJavaObject mCurrentActivity;
        private AndroidJavaClass mUnityPlayer;
        private AndroidJavaObject mAppContext;
        private String mToastMsg;

        public AndroidPlatform() {
            mUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mCurrentActivity = mUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mAppContext = mCurrentActivity.Call < AndroidJavaObject>("getApplicationContext");
        }

        public void Toast(String msg) {
            mToastMsg = msg;
            // Android toasts must be created on the UI thread, so the message is stored in a field
            // and shown from the runnable; a second call before the runnable runs replaces the
            // message.
            mCurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(DoToast));
        }

        private void DoToast() {
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", mToastMsg);
            // Uses the application context, not the activity, for the toast.
            AndroidJavaObject msgObj = toast.CallStatic<AndroidJavaObject>("makeText", mAppContext, javaString, toast.GetStatic<int>("LENGTH_SHORT"));
            msgObj.Call("show");
        }
    }
}
