// Stand-in for Boo.Lang's ICallable: what the game hands around as a callback.
namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}
