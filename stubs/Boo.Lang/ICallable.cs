// Stand-in of Boo's runtime library: the callable interface that the status-effect scripts take for
// their list callbacks.
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}
