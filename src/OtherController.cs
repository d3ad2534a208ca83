/*
 * Shows a navigation panel where each button opens the module named like the button, except
 * "Login", which returns to login instead; a close button hides the panel.
 */
using UnityEngine;

public class OtherController : Controller
{
    protected override void Start()
    { 
        GameObject nav = UnityHelper.GetObject(transform, "Center/Navigation");
        // Every button under the navigation node gets this one handler, which reads the clicked
        // button's name.
        UIButton[] btns = nav.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < btns.Length; i++)
        {
            EventDelegate.Add(btns[i].onClick,OnClickNavigation);
        }

        UIButton closeBtn = UnityHelper.GetButton(transform, "Center/Close");
        EventDelegate.Add(closeBtn.onClick, OnClose); 
    }

    void OnClickNavigation()
    {
        string nav = UIButton.current.name;
        if (nav == "Login")
        {
            GameManager.GetInstance().RetrunLogin();
            return;
        }
        ModuleManager.Show(nav);
    }


    void OnClose()
    {
        ModuleManager.Hide(gameObject, true);
    }



}
