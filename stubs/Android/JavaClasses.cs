// Stands in for the Android classes the game reaches through JNI: Unity's activity
// (com.unity3d.player.UnityPlayer.currentActivity), its application context and resources, the
// view tree (FrameLayout, RelativeLayout and their LayoutParams) and android.widget.Toast.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AndroidStandIns
{
    class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    class Context
    {
    }

    class Activity : Context
    {
        const int ContentId = 0x01020002; // android.R.id.content
        readonly Context _application = new Context();
        readonly FrameLayout _content;

        public Activity()
        {
            _content = new FrameLayout(this);
        }

        /// <summary>
        /// Runs the runnable at once on the calling thread, where Android posts it to the UI thread
        /// unless the caller is already on it.
        /// </summary>
        public void runOnUiThread(AndroidJavaRunnable runnable) => runnable();
        public Context getApplicationContext() => _application;
        public Resources getResources() => new Resources();
        public View findViewById(int id) => id == ContentId ? _content : null;

        public class Resources
        {
            public int getIdentifier(string name, string defType, string defPackage) =>
                name == "content" && defType == "id" && defPackage == "android" ? ContentId : 0;
        }
    }

    class View
    {
        internal readonly List<View> children = new List<View>();
        internal View parent;
        int _visibility; // 0 VISIBLE, 4 INVISIBLE, 8 GONE

        public void setVisibility(int visibility)
        {
            bool before = BannerShown();
            _visibility = visibility;
            if (BannerShown() != before)
                Debug.Log(before ? "[Ads] hide Banner" : "[Ads] show Banner");
        }

        internal bool IsShown() => _visibility == 0 && (parent == null || parent.IsShown());
        bool BannerShown() => this is SQBanner banner && banner.IsShown() || children.Any(c => c.BannerShown());
    }

    class ViewGroup : View
    {
        public void addView(View child, LayoutParams layoutParams)
        {
            // Takes a child that already has a parent and ignores the layout params, where Android
            // throws IllegalStateException for such a child.
            children.Add(child);
            child.parent = this;
        }
    }

    class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
        {
        }
    }

    class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
        {
        }
    }

    class LayoutParams
    {
    }

    class FrameLayoutParams : LayoutParams
    {
        public FrameLayoutParams(int width, int height)
        {
        }
    }

    class RelativeLayoutParams : LayoutParams
    {
        public RelativeLayoutParams(int width, int height)
        {
        }

        public void addRule(int verb)
        {
        }
    }

    class Toast
    {
        public const int LENGTH_SHORT = 0;
        readonly string _text;

        Toast(string text)
        {
            _text = text;
        }

        public static Toast makeText(Context context, string text, int duration) => new Toast(text);
        public void show() => Debug.Log("[Toast] " + _text);
    }
}
