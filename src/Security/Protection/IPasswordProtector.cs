namespace Fenvevo.Core.Security.Protection
{
	/// <summary>
	/// One-way protection of a password: the result can be compared but not turned back.
	/// </summary>
	public interface IPasswordProtector
	{
		/// <summary>
		/// Returns a text of the given length derived from the password and the salt; the same
		/// password and salt always give the same text.
		/// </summary>
		string Protect(string password, string salt, int length);
	}
}
