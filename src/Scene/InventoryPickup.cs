/*
 * Adds itemName to the GameController inventory the first time something enters the trigger. The
 * pickup is recorded under itemName plus HasPickedUp, so reloads never grant it twice.
 */
using UnityEngine;

[System.Serializable]
public class InventoryPickup : MonoBehaviour 
{
    public string itemName;

    private GameController gameController;
    private bool hasPickedUp;

    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        hasPickedUp = (bool)gameController.LoadState(itemName+"HasPickedUp", false);
    }

    void OnTriggerEnter()
    {
        if (!hasPickedUp)
        {
            hasPickedUp = true;
            gameController.SaveState(itemName + "HasPickedUp", hasPickedUp);
            gameController.PushItem(itemName);
        }
    }
}
