namespace Kudzu_Globals
{
	/// <summary>
	/// Arguments of a protocol event.
	/// </summary>
	public class ProtocolArgs
	{
	}

	public delegate void ProtocolConnect(ProtocolArgs a);
	public delegate void ProtocolRecieve(ProtocolArgs a);
	public delegate void ProtocolDisconnect(ProtocolArgs a);
}
