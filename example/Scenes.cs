// The game's scenes, built in code from its scripts as Unity would load them; the art is blank.
using UnityEngine;

public static class Scenes
{
    public static void BaseScene()
    {
        // Book, lamp and camera target are tagged "Stick Around";
        // BaseSceneKeepsItsObjectsAndLoadsLevel1 expects them, with the camera and GameController,
        // still present after Level1 loads.
        GameObject book = new GameObject("Book");
        book.tag = "Stick Around";
        Animator animator = book.AddComponent<Animator>();
        // Both page triggers lead to "Page turned" and Reset leads to "Idle"; a trigger missing
        // from this table leaves the state unchanged when TakeTriggers runs at the end of the
        // frame.
        animator.transitions["Turn next page"] = "Page turned";
        animator.transitions["Turn previous page"] = "Page turned";
        animator.transitions["Reset"] = "Idle";
        GameObject lamp = new GameObject("Desk Lamp");
        lamp.tag = "Stick Around";
        lamp.AddComponent<Light>().intensity = 1;
        GameObject target = new GameObject("Camera Target");
        target.tag = "Stick Around";
        target.transform.position = new Vector3(0, 4, -6);
        // Nearly unit length: 0.3² + 0.954² ≈ 1.0001. The zoom test expects the camera to end at
        // this pose, y 4 and rotation x 0.3.
        target.transform.rotation = new Quaternion(0.3f, 0, 0, 0.954f);
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraZoom zoom = camera.AddComponent<CameraZoom>();
        zoom.targetTransform = target.transform;
        zoom.speed = 1;
        GameObject controller = new GameObject("GameController");
        controller.tag = "GameController";
        GameController gameController = controller.AddComponent<GameController>();
        gameController.bookAnimator = animator;
        gameController.bookAudio = book.AddComponent<AudioSource>();
        gameController.deskLamp = lamp;
    }

    public static void Level1()
    {
        // Level1's page edge leads on to Level2 and turns the page forward, and finishing its
        // story does not exit.
        Level("Key", "Door", "Level2", true, false,
              "A door stood shut. ", "The key turned, and the door swung open.");
    }

    public static void Level2()
    {
        // Level2's page edge leads back to Level1, and finishing its story ends the game, as
        // LastBitOfTheStoryEndsTheGame expects.
        GameObject world = Level("Scroll", "Altar", "Level1", false, true,
                                 "Beyond it stood an altar. ", "The scroll was laid on it. The end.");
        Thing("Exit", world).AddComponent<ExitGameTrigger>();
    }

    static GameObject Level(string item, string trigger, string nextLevel, bool nextPage, bool exitOnFinish, params string[] story)
    {
        // Every level gets a Loader; when a level is the first scene, the tests expect the game to
        // load BaseScene and then come back to that level.
        new GameObject("Loader").AddComponent<LoadGameController>();
        GameObject world = new GameObject("Game World");
        world.tag = "Game World";
        ScaleScene scale = world.AddComponent<ScaleScene>();
        scale.speed = 1;
        scale.enableEarly = Thing("Player", world);
        scale.enableEarly.AddComponent<MonoBehaviour>();
        scale.enableEarly.AddComponent<MonoBehaviour>();
        GameObject boulder = Thing("Boulder", world);
        boulder.tag = "Unload Early";
        boulder.AddComponent<Rigidbody>();
        Thing(item, world).AddComponent<InventoryPickup>().itemName = item;
        ProgressTrigger progress = Thing(trigger, world).AddComponent<ProgressTrigger>();
        progress.requiredInventoryItem = item;
        progress.showTextBit = story.Length;
        progress.enableObjects = new GameObject[] { Thing(trigger + " Open", world) };
        // The open form starts inactive and the shut one active; the tests expect the two to swap
        // once the trigger is met.
        progress.enableObjects[0].SetActive(false);
        progress.disableObjects = new GameObject[] { Thing(trigger + " Shut", world) };
        ChangeLevelTrigger pageEdge = Thing("Page Edge", world).AddComponent<ChangeLevelTrigger>();
        pageEdge.nextLevel = nextLevel;
        pageEdge.nextPage = nextPage;

        // These two have no parent, so they stay outside Game World; the margin drawing is linked
        // to nothing here but its "Illustration" tag, yet the fire test expects it to fade with
        // the illustration.
        scale.illustration = Thing("Illustration", null);
        Thing("Margin Drawing", null).tag = "Illustration";
        scale.gameWorldLight = new GameObject("World Light");
        scale.gameWorldLight.AddComponent<Light>();
        scale.bookMaterial = new Material();
        scale.bookMaterial.color = new Color(0.9f, 0.85f, 0.7f, 1);
        GameObject storyPage = new GameObject("Story");
        storyPage.AddComponent<TextMesh>();
        TextController text = storyPage.AddComponent<TextController>();
        text.textBits = story;
        text.exitOnFinish = exitOnFinish;
        return world;
    }

    // An object with a renderer that wears its own blank texture.
    static GameObject Thing(string name, GameObject parent)
    {
        GameObject thing = new GameObject(name);
        if (parent != null) thing.transform.parent = parent.transform;
        Material material = new Material();
        material.mainTexture = new Texture();
        material.mainTexture.name = name;
        // Setting material leaves it shared; the first read of renderer.material replaces it with
        // a copy, so changes made through that read reach only this renderer.
        thing.AddComponent<Renderer>().material = material;
        return thing;
    }
}
