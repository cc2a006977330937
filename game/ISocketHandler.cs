/// <summary>
/// A C# handler of one command, kept by NetMgr.RegisterListener.
/// </summary>
public interface ISocketHandler
{
}
