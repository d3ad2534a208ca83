/*
 * Holds an icon sprite and a StoneValue as public fields, with no behaviour.
 */
using DALDELOR.File.XmlTable;
using UnityEngine;

public class UIStonePart : MonoBehaviour
{
    public UISprite icon;
    public StoneValue value;
}
