/*
 * Lets a level be started directly. If no GameController exists, it remembers the current scene,
 * survives the switch to BaseScene, and then hands that name to GameController.loadLevel, whose
 * Update loads it. After the handoff it destroys itself.
 */
using UnityEngine;

// This script is used to load a level later, after the GameController
// which belongs to the main/base scene.

[System.Serializable]
public class LoadGameController : MonoBehaviour {

    public string myLevel;

    void Start() {
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        if (gameController == null) {
            myLevel = Application.loadedLevelName;
            DontDestroyOnLoad(this.gameObject);
            Application.LoadLevel("BaseScene");
            Debug.Log("Loading BaseScene from " + myLevel);
        }
    }

    void OnLevelWasLoaded(int level) {
        if (Application.loadedLevelName.Equals("BaseScene")) {
            Debug.Log("Level " + level + " loaded, transitioning to "+myLevel);
            GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            gameController.loadLevel = myLevel;
            myLevel = null;
            Destroy(this.gameObject);
        }
    }
}
