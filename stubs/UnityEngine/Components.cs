// Stand-in for the Unity engine's built-in components: nothing is drawn, played or simulated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Light : Component
    {
        public float intensity;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        // The camera tagged "MainCamera".
        public static Camera main
        {
            // Any tagged camera is returned here, enabled or not; Unity's Camera.main returns the
            // first enabled camera tagged "MainCamera".
            get { return Engine.Components<Camera>().Find(c => c.gameObject.tag == "MainCamera"); }
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
        Hashtable properties = new Hashtable(); // shader properties by name

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            properties = (Hashtable)source.properties.Clone();
        }

        public Texture mainTexture
        {
            get { return (Texture)properties["_MainTex"]; }
            set { properties["_MainTex"] = value; }
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            properties[propertyName] = texture;
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownCopy;

        // Reading it gives the renderer its own copy of the material set on it.
        public Material material
        {
            get
            {
                if (!ownCopy)
                {
                    shared = new Material(shared);
                    ownCopy = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                ownCopy = false;
            }
        }
    }

    // Stands in for the book's animator controller too: its states come from the scene's table.
    public class Animator : Component
    {
        public Dictionary<string, string> transitions = new Dictionary<string, string>(); // trigger -> next state
        public string state = "Idle";
        List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        // At the end of the frame.
        internal void TakeTriggers()
        {
            // A trigger with no entry in the table is dropped at the end of the frame here, while
            // in Unity a trigger stays set until a transition uses it.
            foreach (string trigger in triggers) if (transitions.ContainsKey(trigger)) state = transitions[trigger];
            triggers.Clear();
        }
    }

    public struct AnimatorStateInfo
    {
        string state;

        public AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return name == state;
        }
    }
}
