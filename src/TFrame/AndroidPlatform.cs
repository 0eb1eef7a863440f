/*
 * Android implementation of the platform toast. The constructor looks up Unity's current activity
 * and its application context once. Toast hands each message to the activity's UI thread, where
 * DoToast builds and shows a short Android Toast.
 */
using System;
using UnityEngine;

namespace TFrame {
    class AndroidPlatform : IPlatform {

        private AndroidJavaObject mCurrentActivity;
        private AndroidJavaClass mUnityPlayer;
        private AndroidJavaObject mAppContext;

        public AndroidPlatform() {
            mUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            mCurrentActivity = mUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            mAppContext = mCurrentActivity.Call < AndroidJavaObject>("getApplicationContext");
        }

        public void Toast(String msg) {
            // Android toasts must be created on the UI thread, so each runnable carries its own
            // message.
            mCurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => DoToast(msg)));
        }

        private void DoToast(String msg) {
            AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast");
            AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", msg);
            // The message goes in as a java.lang.String object for makeText, and the duration is
            // read from the platform's LENGTH_SHORT constant.
            AndroidJavaObject msgObj = toast.CallStatic<AndroidJavaObject>("makeText", mAppContext, javaString, toast.GetStatic<int>("LENGTH_SHORT"));
            msgObj.Call("show");
        }
    }
}
