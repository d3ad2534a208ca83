/*
 * Spawns the prefab under an ExampleDragDropSurface where the drag is released, at the last
 * pointer world position, and destroys the dragged item; other releases use the base handling.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	protected Vector3 posorign;

	public GameObject prefab;

	protected override void OnDragDropRelease (GameObject surface)
	{
		if (surface != null)
		{
			ExampleDragDropSurface placeholder = surface.GetComponent<ExampleDragDropSurface>();

			if (placeholder != null)
			{
				GameObject go = NGUITools.AddChild(placeholder.gameObject, prefab);
				go.transform.localScale = placeholder.transform.localScale;
				Transform trans = go.transform;
				trans.position = UICamera.lastWorldPosition;

				// Looks along the hit surface normal, then tilts 90 degrees about X.
				if (placeholder.rotatePlacedObject)
					trans.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);

				// The return skips base release handling for this destroyed item.
				NGUITools.Destroy(gameObject);
				return;
			}
		}
		base.OnDragDropRelease(surface);
	}
}
