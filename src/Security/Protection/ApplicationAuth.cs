using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using log4net;

namespace Fenvevo.Core.Security.Protection
{
	/// <summary>
	/// The start password gate. An administrator may set a local password in the options; every
	/// start then asks for it. The password is kept only as a salted one-way hash in an auth file
	/// beside the audit data. Disabling the password sets the file aside under a locked name, so
	/// that enabling it again restores the old password.
	/// </summary>
	public sealed class ApplicationAuth
	{
		#region Types
		/// <summary>
		/// Result of <see cref="AuthCurrentUser"/>.
		/// </summary>
		public enum AuthResult
		{
			/// <summary>No local password is enabled, or the right one was given.</summary>
			Success,
			/// <summary>A wrong password was given.</summary>
			Failed,
			/// <summary>The prompt was cancelled.</summary>
			Cancelled,
			/// <summary>The local password is enabled but no password can be read.</summary>
			PasswordNotSet
		}
		#endregion

		#region Fields
		private static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

		private const string AUTH_FILE_NAME = "fenvevo.auth";
		private const string LOCKED_AUTH_FILE_NAME = "fenvevo.auth.locked";

		/// <summary>
		/// Length of the stored hash text.
		/// </summary>
		private const int HASH_LENGTH = 64;
		private const int SALT_BYTES = 16;

		private static readonly ApplicationAuth instance = new ApplicationAuth(Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GARVEZO", "Auth"));

		private readonly string authDirectory;
		private readonly string authFile;
		private readonly string lockedAuthFile;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a gate over the auth files of the given folder; the start uses
		/// <see cref="Instance"/>, the folder of the installation.
		/// </summary>
		public ApplicationAuth(string authDirectory)
		{
			this.authDirectory = authDirectory;
			this.authFile = Path.Combine(authDirectory, AUTH_FILE_NAME);
			this.lockedAuthFile = Path.Combine(authDirectory, LOCKED_AUTH_FILE_NAME);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the gate of the installation.
		/// </summary>
		public static ApplicationAuth Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Gets whether the current user is an administrator; false when it cannot be told.
		/// </summary>
		public static bool IsAdminUser
		{
			get
			{
				try
				{
					return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
				}
				catch (Exception ex)
				{
					logger.Debug("ApplicationAuth.IsAdminUser", ex);
					return false;
				}
			}
		}

		/// <summary>
		/// Gets whether the local password is enabled: the auth file is in place.
		/// </summary>
		public bool EnableLocalPassword
		{
			get { return File.Exists(authFile); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Asks the user for the local password when it is enabled. Without an enabled local
		/// password the start goes on.
		/// </summary>
		/// <param name="owner">The window that owns the prompt, or null.</param>
		public AuthResult AuthCurrentUser(IWin32Window owner)
		{
			if (!EnableLocalPassword)
			{
				return AuthResult.Success;
			}

			string[] stored = ReadAuthFile();
			if (stored == null)
			{
				// Enabled but unreadable: the start is denied, never let through.
				return AuthResult.PasswordNotSet;
			}

			using (PasswordDlg dlg = new PasswordDlg())
			{
				if (dlg.ShowDialog(owner) != DialogResult.OK)
				{
					return AuthResult.Cancelled;
				}
				return Matches(stored, dlg.Password) ? AuthResult.Success : AuthResult.Failed;
			}
		}

		/// <summary>
		/// Gets whether starts are guarded by a local password.
		/// </summary>
		public bool IsLocalPasswordUsed()
		{
			return EnableLocalPassword && ReadAuthFile() != null;
		}

		/// <summary>
		/// Gets whether a disabled password is kept under the locked name.
		/// </summary>
		public bool IsLocalPasswordLocked()
		{
			return File.Exists(lockedAuthFile);
		}

		/// <summary>
		/// Returns true only when the local password is set and the given one is right.
		/// </summary>
		public bool AuthLocalPassword(string password)
		{
			string[] stored = ReadAuthFile();
			return stored != null && Matches(stored, password);
		}

		/// <summary>
		/// Enables the local password with the given password, or disables it (the old password
		/// is set aside under the locked name).
		/// </summary>
		/// <returns>False when the auth file cannot be written.</returns>
		public bool SetLocalPassword(bool enable, string password)
		{
			try
			{
				if (!enable)
				{
					return !File.Exists(authFile) || RenameAuthFile(true);
				}

				byte[] salt = new byte[SALT_BYTES];
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				{
					rng.GetBytes(salt);
				}
				string saltText = Convert.ToBase64String(salt);
				string hash = ProtectionService.Instance.PasswordProtector.Protect(password, saltText, HASH_LENGTH);

				Directory.CreateDirectory(authDirectory);
				File.WriteAllLines(authFile, new string[] { saltText, hash });
				return true;
			}
			catch (Exception ex)
			{
				logger.Error("ApplicationAuth.SetLocalPassword()", ex);
				return false;
			}
		}

		/// <summary>
		/// Moves the auth file to the locked name (true) or back from it (false).
		/// </summary>
		/// <returns>False when there is no file to move or the move fails.</returns>
		public bool RenameAuthFile(bool lockFile)
		{
			string from = lockFile ? authFile : lockedAuthFile;
			string to = lockFile ? lockedAuthFile : authFile;
			try
			{
				if (!File.Exists(from))
				{
					return false;
				}
				if (File.Exists(to))
				{
					File.Delete(to);
				}
				File.Move(from, to);
				return true;
			}
			catch (Exception ex)
			{
				logger.Error("ApplicationAuth.RenameAuthFile()", ex);
				return false;
			}
		}

		/// <summary>
		/// Removes the password kept under the locked name.
		/// </summary>
		public void deleteLockedAuthFile()
		{
			try
			{
				if (File.Exists(lockedAuthFile))
				{
					File.Delete(lockedAuthFile);
				}
			}
			catch (Exception ex)
			{
				logger.Error("ApplicationAuth.deleteLockedAuthFile()", ex);
			}
		}

		/// <summary>
		/// Returns the salt and the hash of the auth file, or null when it is missing or damaged.
		/// </summary>
		private string[] ReadAuthFile()
		{
			try
			{
				if (!File.Exists(authFile))
				{
					return null;
				}
				string[] lines = File.ReadAllLines(authFile);
				if (lines.Length < 2 || lines[0].Length == 0 || lines[1].Length != HASH_LENGTH)
				{
					logger.Error("ApplicationAuth.ReadAuthFile(): damaged auth file " + authFile);
					return null;
				}
				return lines;
			}
			catch (Exception ex)
			{
				logger.Error("ApplicationAuth.ReadAuthFile()", ex);
				return null;
			}
		}

		/// <summary>
		/// Compares the hash of the password with the stored one in constant time.
		/// </summary>
		private static bool Matches(string[] stored, string password)
		{
			string hash = ProtectionService.Instance.PasswordProtector.Protect(password ?? string.Empty, stored[0], HASH_LENGTH);
			int diff = 0;
			for (int i = 0; i < HASH_LENGTH; i++)
			{
				diff |= hash[i] ^ stored[1][i];
			}
			return diff == 0;
		}
		#endregion
	}
}
