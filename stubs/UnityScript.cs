// Stand-in for UnityScript.Lang.Array: a growable list, serializable since the game saves it.
namespace UnityScript.Lang
{
    [System.Serializable]
    public class Array : System.Collections.ArrayList
    {
        public int length
        {
            get { return Count; }
        }

        public void Push(object value)
        {
            Add(value);
        }

        public System.Array ToBuiltin(System.Type type)
        {
            return ToArray(type);
        }
    }
}
