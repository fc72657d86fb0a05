using System.Text.RegularExpressions;

namespace Fenvevo.Core.Common.Util
{
	/// <summary>
	/// Network related helpers.
	/// </summary>
	public static class NetUtil
	{
		/// <summary>
		/// A local part, one "@" and a domain of dot-separated labels, with no spaces. For example
		/// "alerts@mail.example.com" matches; "alerts.example.com" and "a@b@c.com" do not.
		/// </summary>
		static readonly Regex emailPattern = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~.-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+$");

		/// <summary>
		/// Tells whether the text is an e-mail address.
		/// </summary>
		/// <param name="address">The address to check.</param>
		/// <returns>true when the address has the form local@domain.</returns>
		public static bool ValidateEmail(string address)
		{
			return address != null && emailPattern.IsMatch(address);
		}
	}
}
