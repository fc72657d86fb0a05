using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Fenvevo.Core.Manager;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workbench.Resources;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// Help › update check: the links read from the update site's listing and the answer the check
	/// gives for the version found there (the installed one is 5.0.0.0).
	/// </summary>
	public class UpdateCheckTests
	{
		#region Helpers

		/// <summary>
		/// Serves <paramref name="html"/> at every path of a site on 127.0.0.1 while
		/// <paramref name="action"/> runs; gives the site's address (no longer served afterwards).
		/// </summary>
		static string Serving(string html, Action<string> action)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string site = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(site + "/");
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerResponse response = listener.GetContext().Response;
						byte[] body = Encoding.UTF8.GetBytes(html);
						response.OutputStream.Write(body, 0, body.Length);
						response.Close();
					}
				}
				catch (Exception)
				{
					// The listener was closed.
				}
			}) { IsBackground = true }.Start();
			try
			{
				action(site);
			}
			finally
			{
				listener.Close();
			}
			return site;
		}

		#endregion

		[Fact]
		public void ListingGivesItsUpperCaseLinksInOrder()
		{
			string[] links = null;
			string site = Serving("<a href=\"A_B_1.0.0.0_x.xml\">a</a>\n<A HREF=\"Something_Name_9.0.0.0_x.xml\">s</A><A HREF=\"notes.txt\">n</A>\n<A HREF=\"a b.xml\">",
				url => links = WorkbenchForm.GetFileList(url + "/GARVEZOCloud/"));

			Assert.Equal(new[] { "Something_Name_9.0.0.0_x.xml", "notes.txt" }, links);
			Assert.Empty(WorkbenchForm.GetFileList(site + "/GARVEZOCloud/"));
		}

		/// <summary>
		/// The version is the third '_' field of the first upper-case .xml link; it is newer when no
		/// part is lower than the installed one's and the two differ. A remote version shorter than
		/// the installed one counts as not newer; a name with fewer fields gives the bad URL message.
		/// </summary>
		[Theory]
		[InlineData("<a href=\"A_B_1.0.0.0_x.xml\"> <A HREF=\"notes.txt\"> <A HREF=\"Something_Name_9.0.0.0_x.xml\"> <A HREF=\"Something_Name_1.0.0.0_x.xml\">", "msg_update_confirm")]
		[InlineData("<A HREF=\"Something_Name_5.0.0.0_x.xml\">", "msg_update_not_needed")]
		[InlineData("<A HREF=\"Something_Name_4.9.9.9_x.xml\">", "msg_update_not_needed")]
		[InlineData("<A HREF=\"Something_Name_5.0_x.xml\">", "msg_update_not_needed")]
		[InlineData("<A HREF=\"Name_9.0.0.0.xml\"> <A HREF=\"Something_Name_9.0.0.0_x.xml\">", "msg_bad_update_url")]
		[InlineData("<a href=\"Something_Name_9.0.0.0_x.xml\"> <A HREF=\"notes.txt\">", "msg_bad_update_url")]
		public void CheckAnswersByTheRemoteVersion(string listing, string message)
		{
			// The check uses no other state of the window than its list of installed files, so a
			// window that was never constructed (nor finalized) is enough.
			WorkbenchForm form = (WorkbenchForm)FormatterServices.GetUninitializedObject(typeof(WorkbenchForm));
			GC.SuppressFinalize(form);
			typeof(WorkbenchForm).GetField("AllFiles", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new List<string>());
			// The installed Fenvevo.Versioning.dll is looked for under the parent of the working folder.
			string working = Environment.CurrentDirectory;
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			List<string> shown = null;
			try
			{
				Serving(listing, site =>
				{
					Properties settings = new Properties();
					settings["UpdateSite"] = site;
					PropertyService.Set(UpdateSettingsOptionNode.PROPERTY_NAME, settings);
					shown = OptionsTests.Answering(form.StartGARVEZOUpdate);
				});
			}
			finally
			{
				Environment.CurrentDirectory = working;
			}

			Assert.Equal(new[] { StringResource.ResourceManager.GetString(message) }, shown);
		}
	}
}
