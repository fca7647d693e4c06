namespace BRASATEC.Application.Licensing
{
	/// <summary>
	/// Interface for objects that take part in the unlock handshake.
	/// </summary>
	public interface IRequireUnlock
	{
		void RequestUnlockA( ref int[] aiKey );

		bool ReturnUnlockA( bool bSuccess, int[] aiKey );

		void RequestUnlockB( ref int[] aiKey );

		void ReturnUnlockB( bool bSuccess );
	}
}
