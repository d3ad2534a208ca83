/*
 * Filter chooser. Each button under Grid gets a flag sprite, CommitData lights the flag at the
 * index held in mData, and a click reports the choice and hides the popup.
 */
using UnityEngine;

public class UIStoneFilterPopup : UIScriptBehaviour
{
    private UIButton[] mButtons;
    private GameObject[] mFlags;

    protected override void Start()
    {
        GameObject grid = UnityHelper.GetObject(this.transform, "Grid");
        this.mButtons = grid.GetComponentsInChildren<UIButton>();

        this.mFlags = new GameObject[mButtons.Length];
        for (int i = 0; i < this.mButtons.Length; i++)
        {
            this.mFlags[i] = UnityHelper.GetObject(this.mButtons[i], "Sprite");
            this.mFlags[i].SetActive(false);

            EventDelegate.Add(this.mButtons[i].onClick, OnClickButton);
        }
        base.Start();
    }

    protected override void CommitData()
    {
        // mData must be a boxed int that indexes the buttons in child order; an index out of range
        // lights no flag.
        int index = (int)this.mData;
        for (int i = 0; i < this.mFlags.Length; i++)
        {
            this.mFlags[i].SetActive(i == index);
        }
    }

    private void OnClickButton()
    {
        UIButton button = UIButton.current;
        // The number comes from the button name, e.g. 'Button3' gives 3, and is sent with the
        // label text as the event type; any other name makes int.Parse throw.
        int type = int.Parse(button.name.Replace("Button", string.Empty));
        UILabel label = button.GetComponentInChildren<UILabel>();
        if (this.onTrigger != null)
        {
            this.onTrigger(label.text, type);
        }
        base.gameObject.SetActive(false);
    }
}
