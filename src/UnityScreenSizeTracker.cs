/*
 * Init stores the current screen size and subscribes Check to the UnityEvent Update; Dispose
 * removes that subscription. Check compares both dimensions with the stored pair, stores any new
 * size, and then passes it to SizeChanged.
 */
using System;
using SolleTo.Infrastructure;
using UnityEngine;

/// <summary>
/// Watches the screen size each frame and raises SizeChanged when it differs from the last.
/// </summary>
public class UnityScreenSizeTracker : Singleton
{
    public event Action<int, int> SizeChanged;

    private UnityEvent unityEvent_;
    private int width_;
    private int height_;

    public override void Init()
    {
        // Because the starting size is stored here, it never raises SizeChanged; only later
        // changes do.
        width_ = Screen.width;
        height_ = Screen.height;
        SingletonManager.Get(out unityEvent_);
        unityEvent_.Subscribe(UnityEventType.Update, Check);
    }

    public override void Dispose()
    {
        if (unityEvent_ != null)
        {
            unityEvent_.Unsubscribe(UnityEventType.Update, Check);
        }
    }

    private void Check()
    {
        if (Screen.width == width_ && Screen.height == height_)
        {
            return;
        }
        width_ = Screen.width;
        height_ = Screen.height;
        if (SizeChanged != null)
        {
            SizeChanged(width_, height_);
        }
    }
}
