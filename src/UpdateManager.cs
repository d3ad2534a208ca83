using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timers and delayed calls, run each frame by a hidden driver object. A timer handler runs every
/// interval seconds, repeat times (0 or less: until removed); a delayed call runs once.
/// </summary>
public class UpdateManager
{
    private class Timer
    {
        public VoidEventHandler handler;
        public NotificationObserver observer;
        public object data;
        public float interval;
        public float elapsed;
        public int repeat;
        public bool delay;
    }

    private class Driver : MonoBehaviour
    {
        private void Update()
        {
            GetInstance().Tick(Time.deltaTime);
        }
    }

    private static UpdateManager mInstance;

    private readonly List<Timer> mTimers = new List<Timer>();
    private GameObject mDriver;

    public static UpdateManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new UpdateManager();
        }
        if (mInstance.mDriver == null)
        {
            mInstance.mDriver = new GameObject("UpdateManager");
            mInstance.mDriver.AddComponent<Driver>();
            Object.DontDestroyOnLoad(mInstance.mDriver);
        }
        return mInstance;
    }

    public void AddTimerHandler(VoidEventHandler handler, float interval = 1f, int repeat = 0)
    {
        RemoveTimerHandler(handler);
        mTimers.Add(new Timer { handler = handler, interval = interval, repeat = repeat });
    }

    public void RemoveTimerHandler(VoidEventHandler handler)
    {
        mTimers.RemoveAll(t => !t.delay && t.handler == handler);
    }

    public void DelayCall(VoidEventHandler handler, float delay)
    {
        RemoveDelayCall(handler);
        mTimers.Add(new Timer { handler = handler, interval = delay, repeat = 1, delay = true });
    }

    public void DelayCall(NotificationObserver handler, float delay, object data)
    {
        RemoveDelayCall(handler);
        mTimers.Add(new Timer { observer = handler, data = data, interval = delay, repeat = 1, delay = true });
    }

    public void RemoveDelayCall(VoidEventHandler handler)
    {
        mTimers.RemoveAll(t => t.delay && t.handler == handler);
    }

    public void RemoveDelayCall(NotificationObserver handler)
    {
        mTimers.RemoveAll(t => t.delay && t.observer == handler);
    }

    private void Tick(float deltaTime)
    {
        foreach (Timer t in mTimers.ToArray())
        {
            if (!mTimers.Contains(t))
            {
                continue;
            }
            t.elapsed += deltaTime;
            if (t.elapsed < t.interval)
            {
                continue;
            }
            t.elapsed -= t.interval;
            if (t.repeat > 0 && --t.repeat == 0)
            {
                mTimers.Remove(t);
            }
            if (t.observer != null)
            {
                t.observer(t.data);
            }
            else
            {
                t.handler();
            }
        }
    }
}
