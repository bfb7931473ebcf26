/*
 * Entering the trigger asks the GameController to load nextLevel, turning forward when nextPage is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class ChangeLevelTrigger : MonoBehaviour 
{
    public string nextLevel;
    public bool nextPage = true;

    void OnTriggerEnter()
    {
        GameObject.FindWithTag("GameController").GetComponent<GameController>().StartLoadLevel(nextLevel, nextPage);
    }
}
