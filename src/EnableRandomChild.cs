using UnityEngine;

public class EnableRandomChild : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        // The exclusive upper bound means the last child is never chosen, and a parent with no
        // children throws.
        transform.GetChild(Random.Range(0, transform.childCount - 1)).gameObject.SetActive(true);
	}
}
