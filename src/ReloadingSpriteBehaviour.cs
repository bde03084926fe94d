using UnityEngine;

/// <summary>
/// Spins the loading icon around its Z axis.
/// </summary>
public class ReloadingSpriteBehaviour : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // One degree per frame, so the speed follows the frame rate.
        this.transform.Rotate(Vector3.forward * 1f);
	}
}
