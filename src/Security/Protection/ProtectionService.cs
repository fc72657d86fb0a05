using System;
using System.Security.Cryptography;
using System.Text;

namespace Fenvevo.Core.Security.Protection
{
	/// <summary>
	/// Gives the protectors that the option pages and the start password gate use.
	/// </summary>
	public sealed class ProtectionService
	{
		#region Fields
		private static readonly ProtectionService instance = new ProtectionService();

		/// <summary>
		/// Ties protected data to this program, so other programs of the same user cannot
		/// unprotect it by chance.
		/// </summary>
		private static readonly byte[] entropy = Encoding.UTF8.GetBytes("Fenvevo.Core.Security.Protection");

		private readonly IDataProtector dataProtector = new UserDataProtector();
		private readonly IPasswordProtector passwordProtector = new Pbkdf2PasswordProtector();
		#endregion

		#region Constructor
		private ProtectionService()
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the one instance.
		/// </summary>
		public static ProtectionService Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Gets the reversible protector, bound to the current user.
		/// </summary>
		public IDataProtector DataProtector
		{
			get { return dataProtector; }
		}

		/// <summary>
		/// Gets the one-way password protector.
		/// </summary>
		public IPasswordProtector PasswordProtector
		{
			get { return passwordProtector; }
		}
		#endregion

		#region Protectors
		/// <summary>
		/// Protects data for the current user through ProtectedData (DpapiDataProtector is missing
		/// under Mono); the key stays the same from run to run.
		/// </summary>
		private sealed class UserDataProtector : IDataProtector
		{
			public byte[] Protect(byte[] userData)
			{
				return ProtectedData.Protect(userData, entropy, DataProtectionScope.CurrentUser);
			}

			public byte[] Unprotect(byte[] protectedData)
			{
				return ProtectedData.Unprotect(protectedData, entropy, DataProtectionScope.CurrentUser);
			}
		}

		/// <summary>
		/// Derives the text with PBKDF2; the salt text is hashed first so that any salt, even an
		/// empty one, is long enough.
		/// </summary>
		private sealed class Pbkdf2PasswordProtector : IPasswordProtector
		{
			private const int ITERATIONS = 10000;

			public string Protect(string password, string salt, int length)
			{
				byte[] saltBytes;
				using (SHA256 sha = SHA256.Create())
				{
					saltBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(salt ?? string.Empty));
				}
				using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password ?? string.Empty), saltBytes, ITERATIONS))
				{
					// Two hex digits per byte; an odd length takes one byte more and is cut.
					byte[] key = derive.GetBytes((length + 1) / 2);
					StringBuilder sb = new StringBuilder(key.Length * 2);
					foreach (byte b in key)
					{
						sb.Append(b.ToString("x2"));
					}
					return sb.ToString(0, length);
				}
			}
		}
		#endregion
	}
}
