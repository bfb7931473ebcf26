/*
 * Adapts a parameterless delegate to Boo's ICallable: Call ignores its arguments, runs the
 * delegate and returns null.
 */
using Boo.Lang;

// Wraps a parameterless delegate so it can be handed around as a callback.
public class ActionCallable : ICallable
{
    private readonly System.Action action;

    public ActionCallable(System.Action action)
    {
        this.action = action;
    }

    public object Call(object[] args)
    {
        action();
        return null;
    }
}
