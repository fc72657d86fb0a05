using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Fenvevo.Core.Security.Protection;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.Proxy
{
	/// <summary>
	/// Applies the proxy settings of the Proxy options page (PROXY_SETTINGS_PROPERTY) to the web
	/// requests the program makes.
	/// </summary>
	public static class ProxyManager
	{
		#region Fields

		/// <summary>
		/// The key the Proxy options page stores its settings under.
		/// </summary>
		const string PROPERTY_NAME = "PROXY_SETTINGS_PROPERTY";

		static readonly ILog logger = LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// The settings in force; null until they are first read.
		/// </summary>
		static Properties settings = null;

		#endregion

		#region Methods

		/// <summary>
		/// Reads the stored proxy settings again, so that requests made from now on use them.
		/// </summary>
		public static void UpdateProxySettings()
		{
			settings = PropertyService.Get<Properties>(PROPERTY_NAME, new Properties());
			logger.DebugFormat("ProxyManager.UpdateProxySettings(): UseProxyServer = '{0}'", settings["UseProxyServer"]);
		}

		/// <summary>
		/// Creates a request for the address that goes through the stored proxy, unless the
		/// proxy is off or the host is on the bypass list.
		/// </summary>
		/// <param name="uri">The address to request.</param>
		/// <returns>The new request.</returns>
		public static WebRequest CreateWebRequest(Uri uri)
		{
			WebRequest request = WebRequest.Create(uri);
			IWebProxy proxy = GetProxy(uri);
			if (proxy != null)
			{
				request.Proxy = proxy;
			}
			return request;
		}

		/// <summary>
		/// Builds the proxy for the address from the settings; null when no proxy is set.
		/// </summary>
		static WebProxy GetProxy(Uri uri)
		{
			if (settings == null)
			{
				UpdateProxySettings();
			}
			Properties props = settings;

			bool useProxyServer;
			bool.TryParse(props["UseProxyServer"], out useProxyServer);
			if (!useProxyServer)
			{
				return null;
			}

			// An HTTPS request goes through the HTTPS proxy when there is one; otherwise either
			// server serves. A SOCKS server alone is not used: web requests cannot go through it.
			string prefix = (uri.Scheme == Uri.UriSchemeHttps) ? "Https" : "Http";
			if (string.IsNullOrEmpty(props[prefix + "Address"]))
			{
				prefix = (prefix == "Https") ? "Http" : "Https";
			}
			if (string.IsNullOrEmpty(props[prefix + "Address"]))
			{
				return null;
			}
			int port;
			int.TryParse(props[prefix + "Port"], out port);

			WebProxy proxy = new WebProxy(props[prefix + "Address"], port);

			// "*.example.com;intranet" becomes the patterns ".*\.example\.com" and "intranet".
			if (!string.IsNullOrEmpty(props["BypassDomains"]))
			{
				proxy.BypassList = props["BypassDomains"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(domain => Regex.Escape(domain.Trim()).Replace(@"\*", ".*")).ToArray();
			}

			bool requiredAuthentication;
			bool.TryParse(props["RequiredAuthentication"], out requiredAuthentication);
			if (requiredAuthentication)
			{
				string password = string.Empty;
				try
				{
					// The reverse of the page's encoding: Base64, then unprotected, then UTF-16.
					if (!string.IsNullOrEmpty(props["Password"]))
					{
						byte[] protectedBytes = Convert.FromBase64String(props["Password"]);
						password = Encoding.Unicode.GetString(ProtectionService.Instance.DataProtector.Unprotect(protectedBytes));
					}
				}
				catch (Exception ex)
				{
					logger.Error("ProxyManager.GetProxy(): ", ex);
				}
				proxy.Credentials = new NetworkCredential(props["UserName"], password);
			}
			return proxy;
		}

		#endregion
	}
}
