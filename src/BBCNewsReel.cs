/*
 * Scrolls a vertical list of text lines. Two entries appear at start; then a self-restarting
 * coroutine slides the layout up, removes the top line and appends the next entry, wrapping
 * through news.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BBCNewsReel : MonoBehaviour {
	public string[] news;
	public GameObject prefab;
	public float lifeTime = 5f;
	int index;


	GridLayoutGroup glg;
	RectTransform rectTransform;

	void Awake () {
		rectTransform = GetComponent<RectTransform>();
		glg = GetComponent<GridLayoutGroup>();
	}

	void Start () {
		GameObject go = Instantiate (prefab, transform);
		// Start reads news[0] and news[1] without wrapping, so news needs at least two entries.
		go.GetComponent<Text> ().text = news[index];
		index++;
		go = Instantiate (prefab, transform);
		go.GetComponent<Text> ().text = news [index];
		index++;
		StartCoroutine (Live ());
	}

	IEnumerator Live(){
		yield return new WaitForSeconds (lifeTime);
		while (glg.padding.top != -24) {
			yield return new WaitForFixedUpdate ();
			// Moves one unit per physics step, so 0 reaches -24 after 24 steps.
			glg.padding.top = (int)Mathf.MoveTowards (glg.padding.top, -24, 1);
			LayoutRebuilder.MarkLayoutForRebuild (rectTransform);
		}
		Destroy (transform.GetChild (0).gameObject);
		glg.padding.top = 0;
		LayoutRebuilder.MarkLayoutForRebuild (rectTransform);
		if (index == news.Length){
			index = 0;
		}
		GameObject go = Instantiate (prefab, transform);
		go.GetComponent<Text> ().text = news [index];
		index++;
		StartCoroutine (Live ());
	}


}
