/*
 * Keeps a UI element over the screen position of anchorGo plus offset, and destroys the element
 * once the anchor is gone. Each frame, the element and its children are shown only while the
 * anchor's collider is in the main camera's view. With DontShowWhenBlocked, they also need a ray
 * from the anchor point toward the player to hit something under a Player-tagged root first. When
 * hidden, the element's alpha is zeroed and its children are deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingImage : MonoBehaviour {


    public GameObject anchorGo;

    public Vector3 offset;

    public bool DontShowWhenBlocked;

    // Use this for initialization
    void Start () {
        // Parents the element to whichever Canvas FindObjectOfType returns, so at least one Canvas
        // must exist.
        transform.SetParent(FindObjectOfType<Canvas>().transform);
    }
	
	// Update is called once per frame
	void Update () {
        if (DontShowWhenBlocked)
        {
            if (!anchorGo)
            {
                Destroy(gameObject);
                return;
            }
            if (CanBeSeenByCamera(anchorGo))
            {

                // The target point sits 0.2 below the top of the player's CharacterController.
                Vector3 playerPos = RoomMultiplayerMenu.instance.Player.transform.position + new Vector3(0, RoomMultiplayerMenu.instance.Player.GetComponent<CharacterController>().height - .2f, 0);
                RaycastHit hit;
                // The return value is ignored. When nothing is hit, the collider is null and the
                // element is hidden.
                Physics.Raycast(anchorGo.transform.position + offset, playerPos - (anchorGo.transform.position + offset), out hit, Mathf.Infinity);

                if (hit.collider && hit.collider.transform.root.CompareTag("Player"))
                {
                    gameObject.GetComponent<CanvasRenderer>().SetAlpha(255);
                    // The position is updated only while the element is visible, so a hidden
                    // element keeps its last screen spot.
                    transform.position = Camera.main.WorldToScreenPoint(anchorGo.transform.position + offset);
                    for (int i = 0; i < transform.childCount; i++)
                        transform.GetChild(i).gameObject.SetActive(true);
                }
                else
                {
                    gameObject.GetComponent<CanvasRenderer>().SetAlpha(0);
                    for (int i = 0; i < transform.childCount; i++)
                        transform.GetChild(i).gameObject.SetActive(false);
                } 
            }
            else
            {
                gameObject.GetComponent<CanvasRenderer>().SetAlpha(0);
                for (int i = 0; i < transform.childCount; i++)
                    transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            if (!anchorGo)
            {
                Destroy(gameObject);
                return;
            }
            if (CanBeSeenByCamera(anchorGo))
            {              
                gameObject.GetComponent<CanvasRenderer>().SetAlpha(255);
                transform.position = Camera.main.WorldToScreenPoint(anchorGo.transform.position + offset);
                for (int i = 0; i < transform.childCount; i++)
                    transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<CanvasRenderer>().SetAlpha(0);                    
                for (int i = 0; i < transform.childCount; i++)
                    transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public bool CanBeSeenByCamera(GameObject obj)
    {
        if (Camera.main == null)
            return false;
        Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);               
        // Tests the anchor's world-space bounds against the frustum planes, so a partly visible
        // anchor counts. The anchor must have a Collider.
        if (GeometryUtility.TestPlanesAABB(planes, obj.GetComponent<Collider>().bounds)) 
            return true;
        else
            return false;
    }
}
