/*
 * Moves this object by the mouse's world-space motion while it is dragged: Update records how far
 * the mouse moved in world units each frame, and OnMouseDrag applies that same offset as a
 * translation.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class DraggableTransform : MonoBehaviour {
		Vector2 mousePreviousWorld = new Vector2();
		Vector2 mouseDeltaWorld = new Vector2();

		Camera mainCamera;

		void Start () {
			mainCamera = Camera.main;
		}

		void Update () {
			Vector2 mouseWorld = Input.mousePosition;
			// The z argument is distance from the camera, so negating the camera's z lands on the
			// z = 0 plane when the camera looks along +z.
			mouseWorld = mainCamera.ScreenToWorldPoint(new Vector3(mouseWorld.x, mouseWorld.y, -mainCamera.transform.position.z));
			mouseDeltaWorld = mouseWorld - mousePreviousWorld;
			mousePreviousWorld = mouseWorld;
		}

		void OnMouseDrag () {
			transform.Translate(mouseDeltaWorld);
		}
	}
}
