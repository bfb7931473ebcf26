/*
 * Plays the example host in-process: each test starts a scene with Program.Start, feeds
 * comma-separated commands through Program.Command, and checks the printed output, GUI.shown and
 * objects found by name. The constructor sends the console into a StringWriter so assertions can
 * read everything printed, and points persistentDataPath at a fresh temporary folder that Dispose
 * deletes. Engine and Program state are static, so every Play resets the world through
 * Program.Start. In tests that play more than once, the save folder lives on across those plays,
 * which is how saving and restoring are checked.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Plays the game through the example's scenes and commands, as a player would.
public class GameTests : IDisposable
{
    /// <summary>
    /// With 0.125-second frames this is 8 frames, a one-frame fire, then 16 frames.
    /// </summary>
    const string Open = "wait 1, fire, wait 2"; // the level loaded, its world raised
    StringWriter output = new StringWriter();
    /// <summary>
    /// A fresh folder per test, since xUnit builds a new instance of the class for each test.
    /// </summary>
    string folder = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        Console.SetOut(output);
        Application.persistentDataPath = folder;
        Application.isWebPlayer = false;
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    static void Play(string scene, string commands)
    {
        Program.Start(scene);
        Commands(commands);
    }

    static void Commands(string commands)
    {
        // Splits on the whole two-character string ", ", so names with spaces such as "Page Edge"
        // stay whole.
        foreach (string command in commands.Split(", ")) Program.Command(command);
    }

    static GameController Game
    {
        // Throws NullReferenceException when no object carries the GameController tag.
        get { return GameObject.FindWithTag("GameController").GetComponent<GameController>(); }
    }

    static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void BaseSceneKeepsItsObjectsAndLoadsLevel1()
    {
        // "wait soon" is no number, so it prints the help line and runs no frame; the eight frames
        // of "wait 1" do the loading.
        Play("BaseScene", "wait soon, wait 1");
        Assert.Contains("GameController loading level Level1", output.ToString());
        Assert.Equal("Level1", Application.loadedLevelName);
        foreach (string kept in new[] { "GameController", "Main Camera", "Camera Target", "Book", "Desk Lamp" })
            Assert.NotNull(GameObject.Find(kept));
        Assert.Equal(0, Game.inventory.length);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void LevelSceneGoesThroughBaseSceneAndBack()
    {
        Play("Level2", "wait 1");
        Assert.Contains("Loading BaseScene from Level2", output.ToString());
        // The base scene's level line comes before GameController asks for Level2, and Level2's
        // line comes after it.
        Assert.Contains("Level: BaseScene\nGameController loading level Level2\nLevel: Level2", output.ToString());
    }

    [Fact]
    public void FireRaisesTheFoldedWorld()
    {
        Play("BaseScene", "wait 1");
        Assert.False(GameObject.Find("Key").activeSelf);
        Commands("fire, wait 0.5");
        Assert.Equal(0.5f, GameObject.Find("Game World").transform.localScale.y);
        Assert.Equal(0.5f, Find<Renderer>("Illustration").material.color.a);
        Assert.Equal(0.5f, Find<Renderer>("Margin Drawing").material.color.a);
        Assert.Equal(0.25f, Find<Light>("World Light").intensity);
        Assert.Equal(0.5f, Find<Light>("Desk Lamp").intensity);
        Renderer key = Find<Renderer>("Key");
        Assert.False(Find<InventoryPickup>("Key").enabled);
        Assert.Equal(0.7f, key.material.color.b);
        Assert.Equal("Key", key.material.mainTexture.name);
        // Four more frames, half a second: the fire lands while the world is still rising and must
        // not start a new move, so the world reaches full scale.
        Commands("fire, wait 0.375"); // a fire while the world moves is not heeded
        Assert.Equal(1, GameObject.Find("Game World").transform.localScale.y);
        Assert.True(Find<InventoryPickup>("Key").enabled);
        Assert.Equal(1, key.material.color.b);
    }

    [Fact]
    public void FoldAfterTheFirstZoomsTheCamera()
    {
        Play("BaseScene", Open);
        Transform camera = Camera.main.transform;
        Assert.Equal(0, camera.position.y);
        Commands("fire, wait 0.5");
        Assert.InRange(camera.position.y, 0.1f, 3.9f);
        Commands("wait 1");
        // Compared to three decimal places, which leaves room for float drift in the zoom.
        Assert.Equal(4, camera.position.y, 3);
        Assert.Equal(0.3f, camera.rotation.x, 3);
    }

    [Fact]
    public void ItemIsPickedUpOnce()
    {
        Play("BaseScene", Open + ", enter Key, leave Key, enter Key");
        Assert.Equal(1, Game.inventory.length);
        Assert.True((bool)Game.LoadState("KeyHasPickedUp", false));
        Assert.Contains("Screen: Inventory | Key\n", output.ToString());
    }

    [Fact]
    public void InventoryShowsItsItems()
    {
        Play("BaseScene", "wait 1");
        Game.PushItem("Cup");
        Game.PushItem("Map");
        // One frame, so OnGUI runs again and GUI.shown picks up the items pushed outside any
        // frame.
        Commands("wait 0.125");
        Assert.Equal(new[] { "Inventory", "Cup", "Map" }, GUI.shown);
        Assert.True(Game.PopItem("Cup"));
        // A second pop of the same item finds nothing and gives false.
        Assert.False(Game.PopItem("Cup"));
        Assert.False(Game.HasItem("Cup"));
        Assert.True(Game.HasItem("Map"));
    }

    [Fact]
    public void ItemOpensTheWayAndTellsTheStory()
    {
        Play("BaseScene", Open + ", enter Key, enter Door");
        Assert.False(Game.HasItem("Key"));
        Assert.True((bool)Game.LoadState("KeyTriggered", false));
        // 32 frames, after which the test expects the new story bit fully shown and the world at
        // full scale.
        Commands("wait 4");
        Assert.Equal("A door stood shut. The key turned, and the door swung open.", Find<TextMesh>("Story").text);
        Assert.Equal(1, GameObject.Find("Game World").transform.localScale.y);
        Assert.True(GameObject.Find("Door Open").activeSelf);
        Assert.False(GameObject.Find("Door Shut").activeSelf);
    }

    [Fact]
    public void TriggerWithoutItemAsksForItUntilLeft()
    {
        Play("BaseScene", Open + ", enter Door");
        Assert.Equal(new[] { "Inventory", "Need a Key" }, GUI.shown);
        Assert.False(GameObject.Find("Door Open").activeSelf);
        Commands("leave Door");
        Assert.Equal(new[] { "Inventory" }, GUI.shown);
    }

    [Fact]
    public void StoryFadesInNewBitsThenCallsBack()
    {
        Play("BaseScene", "wait 1");
        TextController story = Find<TextController>("Story");
        int calls = 0;
        story.SetCallback(new ActionCallable(() => calls++));
        story.ShowBits(3); // out of range
        story.ShowBits(1); // shown already
        Commands("wait 1");
        Assert.Equal("A door stood shut. ", Find<TextMesh>("Story").text);
        story.ShowNextBit();
        Commands("wait 0.5");
        // Half a second into the fade, the new bit is wrapped in a color tag with alpha 7f, about
        // half of ff.
        Assert.Equal("A door stood shut. <color=#0000007f>The key turned, and the door swung open.</color>", Find<TextMesh>("Story").text);
        Assert.Equal(0, calls);
        Commands("wait 1");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void LastBitOfTheStoryEndsTheGame()
    {
        Play("Level2", Open + ", enter Scroll, enter Altar, wait 3");
        Assert.True(Engine.stopped);
        // A second Play in the same test with the same save folder; the test expects the ended
        // game to leave no inventory or pickup behind.
        Play("BaseScene", "wait 1");
        Assert.Equal(0, Game.inventory.length);
        Assert.False((bool)Game.LoadState("ScrollHasPickedUp", false));
    }

    [Fact]
    public void PageEdgeTurnsThePage()
    {
        // Entering runs one frame and the wait seven more; Level1 is still loaded then, and the
        // next frame brings in Level2.
        Play("BaseScene", Open + ", enter Page Edge, wait 0.875");
        Assert.Null(GameObject.Find("Boulder"));
        Assert.True(Find<AudioSource>("Book").isPlaying);
        Assert.True(Find<Animator>("Book").GetCurrentAnimatorStateInfo(0).IsName("Page turned"));
        Assert.Equal("Level1", Application.loadedLevelName);
        Commands("wait 0.125");
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.True(Find<Animator>("Book").GetCurrentAnimatorStateInfo(0).IsName("Idle"));
    }

    [Fact]
    public void ExitQuitsButNotOnTheWeb()
    {
        Play("Level2", Open + ", enter Exit");
        Assert.Contains("Quitting", output.ToString());
        Assert.True(Engine.stopped);
        // Stays true only for the rest of this test; the next test's constructor sets it back to
        // false.
        Application.isWebPlayer = true;
        Play("Level2", Open + ", enter Exit");
        Assert.Contains("Quit disabled", output.ToString());
        Assert.False(GameObject.Find("Exit").activeSelf);
        Assert.False(Engine.stopped);
    }

    [Fact]
    public void QuitSavesTheGameForTheNextStart()
    {
        Play("BaseScene", Open + ", enter Key, quit");
        // After a saved quit, entering Key again must still leave just one Key in the inventory.
        Play("BaseScene", Open + ", enter Key");
        Assert.Equal(new[] { "Inventory", "Key" }, GUI.shown);
        Commands("enter Door, wait 4, quit");
        // The key was used at the door before this quit, so the third start should find the
        // inventory empty and the door left open.
        Play("BaseScene", Open);
        Assert.Equal(0, Game.inventory.length);
        Assert.True(GameObject.Find("Door Open").activeSelf);
        Assert.False(GameObject.Find("Door Shut").activeSelf);
    }
}
