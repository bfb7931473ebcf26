/*
 * Persists across scene loads to hold the player's inventory and a key-value store of progress
 * flags, both written to one binary file on quit and read back in Awake. It also drives scene
 * changes. StartLoadLevel contracts the tagged Game World and turns the book page, and Update
 * loads the stored level once the animator reaches the page-turned state. OnLevelWasLoaded then
 * finds the new Game World and TextController again. Triggers and pickups in each level use its
 * inventory checks and saved-state lookups.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


[System.Serializable]
public class GameController : MonoBehaviour
{

    public Animator bookAnimator;
    public AudioSource bookAudio;
    public GameObject deskLamp;

    public UnityScript.Lang.Array inventory;
    public string loadLevel;

    private GameObject gameWorld;
    private GameObject[] stickArounds;
    private string loadAtEndOfAnimation;

    private Hashtable savedState = new Hashtable();

    private TextController textController;

    public GameController()
    {
        inventory = new UnityScript.Lang.Array();
        loadLevel = "Level1";
    }

    public virtual  bool HasItem(string search)
    {
        // Every inventory entry must be a string for this conversion, and matching is by exact
        // string equality.
        foreach (string item in (string[])inventory.ToBuiltin(typeof(string))) if(search.Equals(item)) return true;
        return false;
    }

    public virtual  bool PopItem(string search)
    {
        // Only the first matching entry is removed, so duplicates of an item stay in the
        // inventory.
        for(int i= 0; i<inventory.length; i++) if(search.Equals(inventory[i])) {
            inventory.RemoveAt(i);
            return true;
        }
        return false;
    }

    public virtual  void PushItem(string newItem)
    {
        inventory.Push(newItem);
    }

    public virtual  void ZoomOutToShowBits(int showTextBit)
    {
        // Chains three steps: contract the world, then reveal text bit showTextBit, then expand
        // the world once the text controller reports the fade is done. Each callback is registered
        // before the step that fires it.
        gameWorld.SendMessage("SetCallback", new ActionCallable(() => {
            textController.SetCallback(new ActionCallable(() => {
                gameWorld.SendMessage("StartAnimation", ScaleScene.EXPANDING);
            }));
            textController.ShowBits(showTextBit);
        }));
        gameWorld.SendMessage("StartAnimation", ScaleScene.CONTRACTING);
    }


    public virtual  void StartLoadLevel(string nextLevel, bool next)
    {
        // The page turn starts only after contraction completes; Update then loads
        // loadAtEndOfAnimation when the animator reaches Page turned.
        gameWorld.SendMessage("SetCallback", new ActionCallable(() => {
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Unload Early"))
                Destroy(obj);
            loadAtEndOfAnimation = nextLevel;
            if (next)
                bookAnimator.SetTrigger("Turn next page");
            else
                bookAnimator.SetTrigger("Turn previous page");
            bookAudio.Play();
        }));
        gameWorld.SendMessage("StartAnimation", ScaleScene.CONTRACTING);
    }


    public virtual  void LevelLoaded()
    {
        gameWorld = GameObject.FindGameObjectWithTag("Game World");
        gameWorld.GetComponent<ScaleScene>().deskLamp = deskLamp;

        loadAtEndOfAnimation = null;
        textController =  FindObjectOfType(typeof(TextController)) as TextController;

    }


    void OnLevelWasLoaded(int level)
    {
        LevelLoaded();
    }

    void Awake()
    {
        Load();
    }

    void Start()
    {
        DontDestroyOnLoad(transform.gameObject); // This object persists.
        DontDestroyOnLoad(Camera.main); // Also our game camera.
        // The tag search runs only while the array is unset, and each object found is kept alive
        // across loads, like this one.
        if (stickArounds == null) stickArounds = GameObject.FindGameObjectsWithTag("Stick Around");
        foreach (GameObject obj in stickArounds) DontDestroyOnLoad(obj);
    }



    void Update()
    {
        // The value comes from the constructor default or from LoadGameController, and it is
        // cleared after one load so BaseScene triggers it only once.
        if (Application.loadedLevelName.Equals("BaseScene") && (loadLevel != null)) {
            Application.LoadLevel(loadLevel);
            Debug.Log("GameController loading level " + loadLevel);
            loadLevel = null;
        }

        // This is polled every frame; the level to load was stored by the StartLoadLevel callback
        // before the page-turn trigger was set.
        if (bookAnimator.GetCurrentAnimatorStateInfo(0).IsName("Page turned")) {
            bookAnimator.SetTrigger("Reset");
            Application.LoadLevel(loadAtEndOfAnimation);
            loadAtEndOfAnimation = null;
        }

    }

    void OnGUI()
    {
        // The box grows 30 pixels per item below a 30-pixel header: three items give a 120-pixel
        // box, with labels at y 20, 50 and 80.
        GUI.Box(new Rect(10,10,100,30*inventory.length+30),"Inventory");
        for(int i= 0; i<inventory.length; i++)
            GUI.Label(new Rect(20,20+30*i,80,20),""+inventory[i]);
    }


    public virtual  void SaveState(string key, object value)
    {
        savedState[key] = value;
    }

    public virtual  object LoadState(string key, object defaultValue)
    {
        if (!savedState.ContainsKey(key)) return defaultValue;
        return savedState[key];
    }

    void OnApplicationQuit()
    {
        Save();
    }

    public virtual  void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat");
        // Inventory rides inside savedState under _Inventory, so one serialized Hashtable carries
        // both, and a progress key with that name would be overwritten.
        savedState["_Inventory"] = inventory;

        bf.Serialize(file, savedState);
        file.Close();
    }

    public virtual  void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerInfo.dat")) {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open);
            savedState = (Hashtable)bf.Deserialize(file);
            file.Close();
            // Files written by Save always contain _Inventory, so the inventory comes back along
            // with the other flags.
            inventory = (UnityScript.Lang.Array)savedState["_Inventory"];
        }
    }

    /// <summary>
    /// Only memory is reset; the file keeps its contents until the next Save, which runs on quit.
    /// </summary>
    public virtual  void ClearState()
    {

        inventory = new UnityScript.Lang.Array();
        savedState = new Hashtable();
    }

}
