/*
 * Quits the application when something enters the trigger; on web player and iPhone builds it
 * deactivates itself at start instead.
 */
using UnityEngine;

[System.Serializable]
public class ExitGameTrigger : MonoBehaviour 
{
	void Start () 
    {
        if ((Application.isWebPlayer) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            Debug.Log("Quit disabled");
            gameObject.SetActive(false);
        }
	}

    void OnTriggerEnter()
    {
        Debug.Log("Quitting");
        Application.Quit();
    }
}
