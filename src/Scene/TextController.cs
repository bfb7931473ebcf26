/*
 * Reveals an ordered list of text fragments on a TextMesh, fading each newly requested group in
 * over time. bitsShown counts the fragments fully shown and bitsToShow is the target. ShowBits
 * raises the target and restarts the clock, and Update redraws until the two match. At that point
 * it either ends the game on the last fragment or fires a one-shot callback.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TextController : MonoBehaviour 
{
    public string[] textBits;
    public int bitsShown;
    public float speed;
    public bool exitOnFinish;

    private TextMesh textMesh;
    private float startingTime;
    private int bitsToShow;
    private ICallable callback;

    public TextController()
    {
        bitsShown = 1;
        speed = 1.0f;
    }

    void Start() {
        textMesh = GetComponent<TextMesh>();
        string text = "";
        // bitsShown must not exceed textBits.Length, or this loop indexes past the array.
        for(int i= 0; i< bitsShown; i++)
            text += textBits[i];
        bitsToShow = bitsShown;
        textMesh.text = text;
    }

    public virtual  void SetCallback(ICallable f)
    {
        callback = f;
    }

    public virtual  void ShowNextBit()
    {
        ShowBits(bitsShown+1);
    }

    public virtual  void ShowBits(int bit)
    {
        // Requests past the end, or not beyond what is already shown, are ignored and start no
        // fade.
        if (bit > textBits.Length) return;
        if (bit <= bitsShown) return;
        startingTime = Time.time;
        bitsToShow = bit;
    }

    void Update()
    {
        if (bitsToShow != bitsShown) {
            float clock = (Time.time - startingTime) * speed;
            string text = "";
            if (clock >= 1.0f) {
                bitsShown = bitsToShow;
                for(int i= 0; i< bitsShown; i++)
                    text += textBits[i];
            } else {
                for(int i= 0; i< bitsShown; i++)
                    text += textBits[i];
                // Alpha is the clock scaled to a byte in hex: clock 0.5 gives 127, so the new
                // fragments are tinted black with alpha 7f.
                string color = string.Format("<color=#000000{0:x2}>", Mathf.FloorToInt(clock*255));
                text += color;
                for(int i= bitsShown; i< bitsToShow; i++)
                    text += textBits[i];
                text += "</color>";
            }
            textMesh.text = text;
            if (clock >= 1.0f) {
                // The game ends only once the final fragment is committed, and the saved state is
                // cleared first.
                if ((exitOnFinish) && (bitsShown == textBits.Length)) {
                    GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
                    gameController.ClearState();

                    if (Application.isWebPlayer || 
                        (Application.platform == RuntimePlatform.IPhonePlayer) ||
                        (Application.isEditor)) {
                        
                        Application.LoadLevel("MainMenu");
                        
                    } else Application.Quit();
                } else if (callback != null) {
                    // This runs only on the frame the fade completes, since bitsShown then equals
                    // bitsToShow and Update skips this block afterward.
                    callback.Call(new object[0]);
                        callback = null;
                }
            }
        }
    }

}
