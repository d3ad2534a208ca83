/*
 * GetInstance lazily builds the single manager and a GameObject that survives scene loads, whose
 * Driver feeds each frame's deltaTime to Tick. Repeating timers and one-shot delayed calls share
 * one list, told apart by the delay flag, so each remove method touches only its own kind. Adding
 * first removes the same handler's entry of that kind, so a handler has at most one of each.
 */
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
        // Unity's == treats a destroyed GameObject as null, so after the driver is destroyed the
        // next GetInstance builds a new one while the timer list survives.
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
        // Adding a handler again restarts it: elapsed goes back to 0, and the new interval and
        // repeat replace the old ones.
        RemoveTimerHandler(handler);
        Timer timer = new Timer();
        timer.handler = handler;
        timer.interval = interval;
        timer.repeat = repeat;
        mTimers.Add(timer);
    }

    public void RemoveTimerHandler(VoidEventHandler handler)
    {
        for (int i = mTimers.Count - 1; i >= 0; i--)
        {
            if (!mTimers[i].delay && mTimers[i].handler == handler)
            {
                mTimers.RemoveAt(i);
            }
        }
    }

    public void DelayCall(VoidEventHandler handler, float delay)
    {
        RemoveDelayCall(handler);
        Timer timer = new Timer();
        timer.handler = handler;
        timer.interval = delay;
        timer.repeat = 1;
        timer.delay = true;
        mTimers.Add(timer);
    }

    public void DelayCall(NotificationObserver handler, float delay, object data)
    {
        RemoveDelayCall(handler);
        Timer timer = new Timer();
        timer.observer = handler;
        timer.data = data;
        timer.interval = delay;
        timer.repeat = 1;
        timer.delay = true;
        mTimers.Add(timer);
    }

    public void RemoveDelayCall(VoidEventHandler handler)
    {
        for (int i = mTimers.Count - 1; i >= 0; i--)
        {
            if (mTimers[i].delay && mTimers[i].handler == handler)
            {
                mTimers.RemoveAt(i);
            }
        }
    }

    public void RemoveDelayCall(NotificationObserver handler)
    {
        for (int i = mTimers.Count - 1; i >= 0; i--)
        {
            if (mTimers[i].delay && mTimers[i].observer == handler)
            {
                mTimers.RemoveAt(i);
            }
        }
    }

    private void Tick(float deltaTime)
    {
        // Tick runs over a snapshot, so handlers may add or remove timers during the loop. The
        // Contains check skips a timer that a handler removed earlier in this tick, and a timer
        // added now starts counting next frame.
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
            // The overshoot is kept, and a timer fires at most once per frame: with interval 1,
            // elapsed 0 and a 2.5 s frame, it fires once and leaves 1.5, which fires again next
            // frame.
            t.elapsed -= t.interval;
            // The timer leaves the list before its handler runs, so an exception there cannot keep
            // a spent timer. Repeat 3 fires three times; repeat 0 never ends.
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
