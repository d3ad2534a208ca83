using UnityEngine;

// The start: the MonoBehaviour of the first scene. It makes the UI root that screens hang on and shows Login.
public class GameManager : MonoBehaviour
{
    private static GameManager mInstance;
    private GameObject mRoot;

    public static GameManager GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void Start()
    {
        mRoot = new GameObject("UIRoot");
        mRoot.transform.parent = transform;
        mRoot.AddComponent<UIRoot>();
        mRoot.AddComponent<UIPanel>();
        ModuleManager.Parent = mRoot.transform;
        ModuleManager.Show("Login");
    }

    public void RetrunLogin()
    {
        SocketManager.GetInstance().Close();
        PopupManager.Clear();
        ModuleManager.Clear();
        ModuleManager.Show("Login");
    }
}
