/*
 * Holds one reward choice: its preview index, reward text and checkbox state.
 */
using UnityEngine;

public class BagSelectRewardItemValue
{
    public int inkey;
    public string reward;
    public bool isSelected;
}
