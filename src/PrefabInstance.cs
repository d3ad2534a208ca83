/*
 * Unity component that stores a prefab reference and also runs in edit mode, not only in play
 * mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class PrefabInstance:MonoBehaviour
{
    public GameObject prefab;
}
