namespace Fenvevo.Core.Security.Protection
{
	/// <summary>
	/// Reversible protection of data kept in settings files, for example stored server passwords.
	/// </summary>
	public interface IDataProtector
	{
		/// <summary>
		/// Returns the protected form of the data.
		/// </summary>
		byte[] Protect(byte[] userData);

		/// <summary>
		/// Returns the data that Protect was given.
		/// </summary>
		byte[] Unprotect(byte[] protectedData);
	}
}
