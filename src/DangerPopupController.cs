/*
 * Shows a description above a list of text rows in a popup. Show activates the object, sets the
 * description, replaces every row under the grid with one new UILabel per string and lays the grid
 * out again; Close only deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup that lists rows of text in its clipped panel ("ScrollView/Grid") under a description
/// ("Desc"), on its background ("Background"); "Close" hides it.
/// </summary>
public class DangerPopupController : Controller
{
    protected UIPanel pnlDanger;
    protected UILabel mLblDesc;
    protected UISprite bg;

    protected override void Start()
    {
        pnlDanger = UnityHelper.Get<UIPanel>(transform, "ScrollView");
        mLblDesc = UnityHelper.GetLabel(transform, "Desc");
        bg = UnityHelper.GetSprite(transform, "Background");
        EventDelegate.Add(UnityHelper.GetButton(transform, "Close").onClick, delegate { gameObject.SetActive(false); });
    }

    public void Show(string desc, List<string> rows)
    {
        gameObject.SetActive(true);
        UnityHelper.GetLabel(transform, "Desc").text = desc;
        UIGrid grid = UnityHelper.Get<UIGrid>(transform, "ScrollView/Grid");
        // Walking from the last child to the first keeps the indexes still to visit valid while
        // rows are destroyed.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.Destroy(grid.transform.GetChild(i).gameObject);
        }
        // An empty rows list leaves the grid with no rows, only the description.
        for (int i = 0; i < rows.Count; i++)
        {
            GameObject row = NGUITools.AddChild(grid.gameObject);
            // Rows are named by their index in rows, from Row0 upwards.
            row.name = "Row" + i;
            row.AddComponent<UILabel>().text = rows[i];
        }
        // Lays out the rows just added.
        grid.Reposition();
    }
}
