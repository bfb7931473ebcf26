/*
 * Folds its scene flat into the book page and unfolds it again through four states: EXPANDED,
 * CONTRACTING, CONTRACTED and EXPANDING. Entering CONTRACTING records which children, rigidbodies
 * and behaviours were active, freezes them and moves every renderer onto the book material;
 * entering EXPANDED restores all of that. Update advances a timed clock that scales the scene's
 * height and cross-fades illustrations, lights and the book blend. When the clock finishes, it
 * moves to the resting state and fires the one-shot callback given to SetCallback. Fire1 toggles
 * between the resting states.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class ScaleScene : MonoBehaviour
{
    public float speed;
    public GameObject enableEarly;
    public GameObject illustration;
    public Material bookMaterial;
    public GameObject gameWorldLight;
    public GameObject deskLamp;

    private MonoBehaviour cameraController;
    private float startingTime;
    private Material[] oldMaterials;
    private bool tempDontAnimateCamera;
    private ICallable animCallback;
    /// <summary>
    /// Both tables are keyed by instance ID and filled by backupEnableState. Restoring reads them
    /// with a bool cast, so every restore relies on a CONTRACTING backup having run first.
    /// </summary>
    private Hashtable savedObjectEnables = new Hashtable();
    private Hashtable savedComponentEnables = new Hashtable();
    private Rigidbody[] rigidbodies;
    private Behaviour[] behaviors;
    private Renderer[] renderers;
    private int runningState;
    public const int EXPANDED = 0;
    public const int EXPANDING = 1;
    public const int CONTRACTED = 2;
    public const int CONTRACTING = 3;

    public virtual  void  backupEnableState()
    {
        // Iterating the transform visits direct children only; deeper objects follow their
        // parent's active state.
        foreach (Transform t in transform) savedObjectEnables[t.gameObject.GetInstanceID()] = t.gameObject.activeSelf;
        foreach (Rigidbody rigi in rigidbodies) savedComponentEnables[rigi.GetInstanceID()] = !rigi.isKinematic;
        foreach (Behaviour beha in behaviors) savedComponentEnables[beha.GetInstanceID()] = beha.enabled;
        // Renderers are collected again on every backup, and oldMaterials is sized to match so
        // indices line up in the swap and restore loops.
        renderers = GetComponentsInChildren<Renderer>();
        oldMaterials = new Material[renderers.Length];
    }

    void Start()
    {
        rigidbodies = GetComponentsInChildren<Rigidbody>();
        behaviors = GetComponentsInChildren<Behaviour>();

        cameraController = Camera.main.GetComponent<MonoBehaviour>();

        runningState = EXPANDED;

        // The contracting puts it in its contracted state without animation
        tempDontAnimateCamera = true;
        // Forces the contracted look at once: the backup and material swap run, values are set to
        // the fully flat clock 0, and children are deactivated, all without the camera zoom.
        StartAnimation(CONTRACTING);
        setAnimationValues(0);
        StartAnimation(CONTRACTED);
        tempDontAnimateCamera = false;
    }

    public virtual  void SetCallback(ICallable callback)
    {
        animCallback = callback;
    }

    public void StartAnimation(int state) {

        runningState = state;
        if (state == CONTRACTING) {
            backupEnableState();
            enableChildComponents(false);

            // Invokes StartAnimation on the first MonoBehaviour found on the main camera.
            if (!tempDontAnimateCamera) cameraController.Invoke("StartAnimation",0);
            for (int i= 0; i < renderers.Length; i++) {
                Renderer rend = renderers[i];
                // The original material and its main texture are kept so the book material shows
                // the same picture and EXPANDED can put the original back.
                oldMaterials[i] = rend.material;
                Texture tex = rend.material.mainTexture;
                rend.material = bookMaterial;
                rend.material.SetTexture("_MainTex", tex);
            }
        } else if (state == EXPANDING) {
            enableChildObjects(true);
            // During EXPANDING, objects are active but their components stay frozen until
            // EXPANDED; only the second MonoBehaviour on enableEarly is switched on now.
            enableEarly.GetComponents<MonoBehaviour>()[1].enabled = true;
        } else if (state == CONTRACTED) {
            enableChildObjects(false);
        } else if (state == EXPANDED) {
            enableChildComponents(true);
            for (int i= 0; i < renderers.Length; i++) {
                Renderer rend = renderers[i];
                rend.material = oldMaterials[i];
            }
        }
        // Every state change restarts the clock, including the resting states, where Update
        // ignores it.
        startingTime = Time.time;
    }

    void enableChildComponents(bool enable)
    {
        // Disabling makes every rigidbody kinematic; enabling makes one kinematic again only if it
        // was kinematic at backup time.
        foreach (Rigidbody rigi in rigidbodies) rigi.isKinematic = !(enable ? (bool)savedComponentEnables[rigi.GetInstanceID()] : enable);
        // The list comes from GetComponentsInChildren and so includes this script, which is
        // skipped so its Update keeps running.
        foreach (Behaviour beha in behaviors) if (beha != this) beha.enabled = (enable ? (bool)savedComponentEnables[beha.GetInstanceID()] : enable);
    }

    void enableChildObjects(bool enable)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(enable ? (bool)savedObjectEnables[child.gameObject.GetInstanceID()] : enable);
    }

    /// <summary>
    /// clock runs from 0 (flat) to 1 (full scene). At 0.25, the height scale is 0.25, the blend and
    /// illustration alpha are 0.75, the scene light is 0.125 and the desk lamp is 0.75.
    /// </summary>
    void setAnimationValues(float clock)
    {
        Vector3 scale = transform.localScale;
        scale.y = clock;
        transform.localScale = scale;
        foreach (Renderer rend in renderers) rend.material.SetFloat("_Blend", 1-clock);
        Color illustrationColor = illustration.renderer.material.color;
        illustrationColor.a = (1-clock);
        illustration.renderer.material.color = illustrationColor;
        foreach (GameObject illu in GameObject.FindGameObjectsWithTag("Illustration")) {
            Color illuColor = illu.renderer.material.color;
            illuColor.a = (1-clock);
            illu.renderer.material.color = illuColor;
        }
        gameWorldLight.light.intensity = clock * 0.5f;
        deskLamp.light.intensity = 1.0f - clock*1.0f;
    }

    void Update() {

        // Fire1 starts a change only from a resting state; presses during an animation are
        // ignored.
        if (Input.GetAxis("Fire1") != 0) {
            if (runningState == EXPANDED) {
                StartAnimation(CONTRACTING);
            } else if (runningState == CONTRACTED) {
                StartAnimation(EXPANDING);
            }
        }

        // speed is a rate: at speed 0.5 the clock takes two seconds to go from 0 to 1.
        float clock = (Time.time - startingTime) * speed;
        if (runningState == EXPANDING) {
            setAnimationValues(clock);
            if (clock >= 1.0f) {
                StartAnimation(EXPANDED);
                if (animCallback != null) {
                    // The callback is cleared after it runs, so it fires once; a callback that
                    // registers a new one on this object would lose it to the next line.
                    animCallback.Call(new object[0]);
                    animCallback = null;
                }
            }
        } else if (runningState == CONTRACTING) {
            setAnimationValues(1-clock);
            if (clock >= 1.0f) {
                StartAnimation(CONTRACTED);
                if (animCallback != null) {
                    animCallback.Call(new object[0]);
                    animCallback = null;
                }
            }
        }

    }

}
