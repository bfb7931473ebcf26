/*
 * Gates progress on an inventory item. Entering with the item consumes it, saves a flag, swaps
 * which objects are active and zooms out to reveal text bit showTextBit. Without the item, a
 * notice shows until the player leaves the trigger.
 */
using UnityEngine;

[System.Serializable]
public class ProgressTrigger : MonoBehaviour 
{
    public GameObject[] enableObjects;
    public GameObject[] disableObjects;
    public string requiredInventoryItem;
    public int showTextBit;

    private bool showMessage;
    private bool hasActivated;
    private GameController gameController;


    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // The flag key is built from the item name, so triggers needing the same item share one
        // flag and restore together.
        hasActivated = (bool)gameController.LoadState(requiredInventoryItem+"Triggered", false);
        if (hasActivated)
            SetActiveObjects();
    }

    public void SetActiveObjects()
    {
        foreach (GameObject obj in enableObjects)
            obj.SetActive(true);
        foreach (GameObject obj in disableObjects)
            obj.SetActive(false);
    }

    void OnTriggerEnter()
    {

        if (gameController.PopItem(requiredInventoryItem))
        {
            gameController.SaveState(requiredInventoryItem + "Triggered", true);
            hasActivated = true;
            SetActiveObjects();
            gameController.ZoomOutToShowBits(showTextBit);
        }
        else
        {
            showMessage = true;
        }
    }

    void OnTriggerExit()
    {
        showMessage = false;
    }

    void OnGUI()
    {
        if (showMessage && !hasActivated)
            GUI.Box(new Rect(Screen.width / 2, Screen.height / 2, 100, 50), "Need a "+requiredInventoryItem);
    }

}
