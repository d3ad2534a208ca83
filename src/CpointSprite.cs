using UnityEngine;

/// <summary>
/// A node (cpoint) of a story dungeon's map.
/// </summary>
public class CpointSprite : MonoBehaviour
{
}
