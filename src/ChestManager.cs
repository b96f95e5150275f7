/*
 * Activates chestImage whenever the static ChestCollecting.ChestTakenEvent fires; it subscribes in
 * Start and unsubscribes in OnDestroy, so a destroyed instance stops receiving the event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestManager : MonoBehaviour {

    public Image chestImage;

    private void Start()
    {
        SubscribeToEvents();
    }

    private void OnDestroy()
    {
        ChestCollecting.ChestTakenEvent -= OnChestTakedEventHandler;
    }

    private void SubscribeToEvents()
    {
        ChestCollecting.ChestTakenEvent += OnChestTakedEventHandler;
    }

    void OnChestTakedEventHandler()
    {
        EnableChestImage();
    }

    void EnableChestImage()
    {
        chestImage.gameObject.SetActive(true);
    }
}
