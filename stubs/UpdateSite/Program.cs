// Stand-in for the update server, which is another program: serves on 127.0.0.1 the listing of a
// folder at /GARVEZOCloud/, the page that Help > update check reads the remote version from.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Fenvevo.Stubs.UpdateSite
{
	/// <summary>
	/// Serves <c>http://127.0.0.1:&lt;port&gt;/GARVEZOCloud/</c>: an HTML page with one upper-case
	/// <c>&lt;A HREF="name"&gt;name&lt;/A&gt;</c> link per file of the folder, sorted by name.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Usage: <c>UpdateSite.exe &lt;folder&gt; &lt;port&gt;</c>. Runs until the process is ended.
		/// </summary>
		public static int Main(string[] args)
		{
			int port;
			if (args.Length != 2 || !Directory.Exists(args[0]) || !int.TryParse(args[1], out port))
			{
				Console.Error.WriteLine("usage: UpdateSite.exe <folder> <port>");
				return 2;
			}
			HttpListener listener = new HttpListener();
			// The whole site, so that an Update site with a trailing slash ("//GARVEZOCloud/") is
			// answered too, as a web server does.
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Serving {0} at http://127.0.0.1:{1}/GARVEZOCloud/", Path.GetFullPath(args[0]), port);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(delegate { Serve(context, args[0]); });
			}
		}

		/// <summary>
		/// Answers a request for /GARVEZOCloud/ with the listing of the folder as it is now, any
		/// other with 404.
		/// </summary>
		private static void Serve(HttpListenerContext context, string folder)
		{
			if (context.Request.Url.AbsolutePath.Trim('/') != "GARVEZOCloud")
			{
				context.Response.StatusCode = 404;
				context.Response.Close();
				return;
			}
			StringBuilder html = new StringBuilder("<HTML><BODY><PRE>\n");
			foreach (string name in Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal))
			{
				html.AppendFormat("<A HREF=\"{0}\">{1}</A>\n", Uri.EscapeDataString(name), WebUtility.HtmlEncode(name));
			}
			html.Append("</PRE></BODY></HTML>\n");
			byte[] body = Encoding.UTF8.GetBytes(html.ToString());
			context.Response.ContentType = "text/html; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
