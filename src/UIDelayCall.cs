using UnityEngine;

/// <summary>
/// Calls back once after a delay, unless its object (or this component) is destroyed first.
/// </summary>
public class UIDelayCall : MonoBehaviour
{
    private float mDelay;
    private VoidEventHandler mCallback;

    public static UIDelayCall Begin(GameObject go, float delay, VoidEventHandler callback)
    {
        UIDelayCall call = go.AddComponent<UIDelayCall>();
        call.mDelay = delay;
        call.mCallback = callback;
        return call;
    }

    private void Update()
    {
        if (mCallback == null)
        {
            return;
        }
        mDelay -= Time.deltaTime;
        if (mDelay <= 0f)
        {
            VoidEventHandler callback = mCallback;
            mCallback = null;
            Destroy(this);
            callback();
        }
    }
}
