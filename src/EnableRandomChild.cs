using UnityEngine;

public class EnableRandomChild : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        // A parent with no children throws.
        transform.GetChild(Random.Range(0, transform.childCount)).gameObject.SetActive(true);
	}
}
