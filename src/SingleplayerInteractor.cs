/*
 * Each frame, unless a buy menu is open, casts a ray from the main camera up to
 * interactionDistance and shows a prompt for what it hits: buy stations open their menus on E, and
 * pickups are destroyed and counted toward the singleplayer collectible goal. blockMe is
 * recomputed at the end of every Update from the two buy menus' static instances, so opening one
 * stops the raycast from the next frame on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleplayer version has its the interactor 
/// </summary>
public class SingleplayerInteractor : MonoBehaviour
{

    /// <summary>
    /// Ray length in world units; a hit beyond it, or no hit at all, hides the prompt.
    /// </summary>
    public float interactionDistance = 20;
    Text interactionText;

    public void Start()
    {
        // Cached once, so SinglePlayerGameManager.Instance must exist when Start runs.
        interactionText = SinglePlayerGameManager.Instance.interactionText;
    }

    private bool blockMe;
    public void Update()
    {
        if (!blockMe)
        {
            RaycastHit hit;
            Transform cam = Camera.main.transform;
            if (Physics.Raycast(cam.position, cam.forward, out hit, interactionDistance))
            {
                // A station whose own buy menu is already open fails this test and the later tag
                // tests, so it ends in the final else and the prompt is hidden.
                if (hit.transform.CompareTag("BuyHealthAndAmmoObject") && !hit.transform.GetComponent<MultiplayerBuyAmmoAndHp>().buyMenu.activeInHierarchy)
                {
                    interactionText.text = "Press E to buy HP and ammo";
                    interactionText.gameObject.SetActive(true);

                    if (CFInput.GetKeyDown(KeyCode.E))
                    {
                        // Frees the cursor so the buy menu can be used with the mouse.
                        GameResources.instance.CursorLocked = false;
                        hit.transform.GetComponent<MultiplayerBuyAmmoAndHp>().ShowMenu();
                    }
                }
                else if (hit.transform.CompareTag("BuyGunObject") && !hit.transform.GetComponent<MultiplayerBuyGunMenu>().buyMenu.activeInHierarchy)
                {
                    interactionText.text = "Press E to buy a weapon";
                    interactionText.gameObject.SetActive(true);

                    if (CFInput.GetKeyDown(KeyCode.E))
                    {
                        // The gun menu pauses through RoomMultiplayerMenu instead of changing the
                        // cursor lock.
                        RoomMultiplayerMenu.instance.isPaused = true;
                        hit.transform.GetComponent<MultiplayerBuyGunMenu>().ShowMenu();
                    }


                }
                else if (hit.transform.CompareTag("PickUpObject"))
                {
                    interactionText.text = "Press E to pick up";
                    interactionText.gameObject.SetActive(true);

                    if (CFInput.GetKeyDown(KeyCode.E))
                    {
                        GameObject pickedObject = hit.transform.gameObject;
                        // Destroy takes effect at the end of the frame, so pickedObject still compares
                        // equal for Remove below.
                        Destroy(pickedObject);
                        // The collectible leaves the manager's active list and raises the
                        // collected count, which the remaining count below is derived from.
                        SinglePlayerGameManager.Instance.activeCollectibleObjects.Remove(pickedObject);
                        SinglePlayerGameManager.Instance.collectibleObjectsCollected++;
                        // Remaining after this pickup: with 5 to spawn and 4 collected, rem is 1
                        // and "Only 1 to go!" shows; the fifth pickup gives 0 and no popup.
                        var rem = SinglePlayerGameManager.Instance.numberOfCollectibleObjectsToSpawn - SinglePlayerGameManager.Instance.collectibleObjectsCollected;
                        if ((SinglePlayerGameManager.Instance.numberOfCollectibleObjectsToSpawn - SinglePlayerGameManager.Instance.collectibleObjectsCollected) != 0)
                            Feedback.ShowPopup("Only " + rem + " to go!", 2.0f);
                    }

                }
                else
                {
                    interactionText.gameObject.SetActive(false);
                }
            }
            else
            {
                interactionText.gameObject.SetActive(false);
            }
        }


            // && binds tighter than ||, so this is true when either buy menu's static instance
            // exists with its buyMenu object active in the hierarchy.
            if (MultiplayerBuyAmmoAndHp.Instance && MultiplayerBuyAmmoAndHp.Instance.buyMenu && MultiplayerBuyAmmoAndHp.Instance.buyMenu.activeInHierarchy || 
        MultiplayerBuyGunMenu.Instance && MultiplayerBuyGunMenu.Instance.buyMenu && MultiplayerBuyGunMenu.Instance.buyMenu.activeInHierarchy)
        {
            blockMe = true;
        }
        else
        {
            blockMe = false;
        }
    }
}
