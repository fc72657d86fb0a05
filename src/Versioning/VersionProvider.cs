using System.Reflection;

[assembly: AssemblyTitle("Fenvevo.Versioning")]
[assembly: AssemblyVersion("5.0.0.0")]
[assembly: AssemblyFileVersion("5.0.0.0")]
[assembly: AssemblyInformationalVersion("5.0.0")]

namespace Fenvevo.Versioning
{
	/// <summary>
	/// Gives the product version. The update check reads this assembly's file version, the splash
	/// shows the informational version.
	/// </summary>
	public static class VersionProvider
	{
		/// <summary>
		/// Gets the informational version of the product, for example "5.0.0".
		/// </summary>
		public static string AssemblyInformationalVersion
		{
			get
			{
				AssemblyInformationalVersionAttribute attribute = (AssemblyInformationalVersionAttribute)typeof(VersionProvider).Assembly
					.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false)[0];
				return attribute.InformationalVersion;
			}
		}
	}
}
