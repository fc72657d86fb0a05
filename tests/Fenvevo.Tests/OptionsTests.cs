/*
 * Tests of the option pages. They drive each page's private controls by reflection through Get and
 * Set, then check what the page stores in PropertyService and how a new page loads it back.
 * Answering runs an action while a 50 ms WinForms timer closes message boxes, recording their
 * text, and passes every other window to a callback once; CmdConsoleTests uses it as well.
 * WithoutStartPassword removes ApplicationAuth's two auth files around an action and restores them
 * afterwards. The input-check tests fill a valid page, break one field and expect Save to refuse
 * with one message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Fenvevo.Core.Manager;
using Fenvevo.Core.Proxy;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workbench.Gui;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// The option pages of the Options dialog: each page through its own Save and load, then the
	/// input checks that make a page refuse.
	/// </summary>
	public class OptionsTests
	{
		public OptionsTests()
		{
			// The Manager add-in registers its strings when it starts.
			new Fenvevo.Core.Manager.Activator().Start(null);
		}

		#region Helpers

		internal static T Get<T>(object page, string field)
		{
			// Looks up a private instance field declared on the runtime type itself. A field
			// declared on a base class, or a renamed control, makes GetField return null, and
			// GetValue then throws.
			return (T)page.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
		}

		static void Set(object page, string textBox, string text)
		{
			Get<TextBox>(page, textBox).Text = text;
		}

		/// <summary>
		/// Runs the action while a timer closes (Cancel) every message box it opens and hands any
		/// other window that shows to <paramref name="answer"/> once; returns the messages shown.
		/// </summary>
		internal static List<string> Answering(Action action, Action<Form> answer = null)
		{
			List<string> shown = new List<string>();
			HashSet<Form> answered = new HashSet<Form>();
			// The WinForms timer ticks through the UI thread's message loop, so it only fires
			// while the action pumps messages, as a modal dialog or message box does.
			using (Timer timer = new Timer() { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					// answered.Add returns false for a form seen before, so each window is handled
					// only once while the timer keeps ticking. ToList copies the list first
					// because closing a form changes OpenForms.
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && answered.Add(f)).ToList())
					{
						// Message boxes are recognised by their internal type name MessageBoxForm,
						// and their text is read from the private field msgbox_text.
						if (form.GetType().Name == "MessageBoxForm")
						{
							shown.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
							form.Close();
						}
						else if (answer != null)
						{
							answer(form);
						}
					}
				};
				timer.Start();
				// The timer is disposed once the action returns, so windows still open after that
				// are not answered.
				action();
			}
			return shown;
		}

		/// <summary>
		/// Runs the action with no start password on the machine, and puts the machine's auth
		/// files back afterwards.
		/// </summary>
		static void WithoutStartPassword(Action action)
		{
			// The paths come from the singleton's private fields, so the test removes exactly the
			// files ApplicationAuth reads.
			string[] files = new[] { "authFile", "lockedAuthFile" }.Select(name => Get<string>(ApplicationAuth.Instance, name)).ToArray();
			// null marks a file that did not exist; the finally block leaves such a file deleted.
			byte[][] kept = files.Select(file => File.Exists(file) ? File.ReadAllBytes(file) : null).ToArray();
			try
			{
				Array.ForEach(files, File.Delete);
				action();
			}
			finally
			{
				// Files written by the action are deleted first, and then only the files that
				// existed before get their old bytes back.
				Array.ForEach(files, File.Delete);
				for (int i = 0; i < files.Length; i++)
				{
					if (kept[i] != null)
					{
						File.WriteAllBytes(files[i], kept[i]);
					}
				}
			}
		}

		static bool SaveShowing(IOptionNode page, string message)
		{
			bool saved = true;
			// Save runs inside Answering so that a refusing page's message box is recorded and
			// closed. Exactly one message, the given one, is expected.
			List<string> shown = Answering(() => saved = page.Save());
			Assert.Equal(new[] { ResourceService.GetString(message) }, shown);
			return saved;
		}

		#endregion

		#region One test per page

		[Fact]
		public void ProxyPageSavesLoadsAndApplies()
		{
			ProxySettingsOptionNode page = new ProxySettingsOptionNode();
			Get<RadioButton>(page, "rbtnProxyOn").Checked = true;
			Set(page, "txtbxHttpAddress", "proxy.example");
			Get<NumericUpDown>(page, "numHttpPort").Value = 8080;
			Get<CheckBox>(page, "chbxRequireAuthentication").Checked = true;
			Set(page, "txtbxUserName", "joe");
			Set(page, "txtbxPassword", "Pr0xy secret");
			Set(page, "txtbxBypassDomains", " intra.example ; ;*.local ");
			Assert.True(page.Save());

			// The password is stored protected, never as text.
			Properties stored = PropertyService.Get<Properties>(ProxySettingsOptionNode.PROPERTY_NAME, null);
			// The stored value must also differ from a plain Base64 of the UTF-16 text, so
			// encoding alone would not pass.
			Assert.NotEqual(Convert.ToBase64String(Encoding.Unicode.GetBytes("Pr0xy secret")), stored["Password"]);
			Assert.DoesNotContain("secret", stored["Password"]);
			// From " intra.example ; ;*.local " each entry is trimmed and the empty middle entry
			// dropped, leaving "intra.example;*.local".
			Assert.Equal("intra.example;*.local", stored["BypassDomains"]);

			// A new page reads the saved section, so this checks the round trip, including the
			// password read back as text.
			ProxySettingsOptionNode again = new ProxySettingsOptionNode();
			Assert.Equal("proxy.example", Get<TextBox>(again, "txtbxHttpAddress").Text);
			Assert.Equal(8080, Get<NumericUpDown>(again, "numHttpPort").Value);
			Assert.Equal("Pr0xy secret", Get<TextBox>(again, "txtbxPassword").Text);

			// CreateWebRequest is expected to apply the saved settings: the address with its port,
			// the credentials and the *.local bypass.
			WebProxy proxy = (WebProxy)ProxyManager.CreateWebRequest(new Uri("http://host.example/")).Proxy;
			Assert.Equal(new Uri("http://proxy.example:8080/"), proxy.Address);
			Assert.Equal("Pr0xy secret", ((NetworkCredential)proxy.Credentials).Password);
			Assert.True(proxy.IsBypassed(new Uri("http://pc.local/")));
			Assert.False(proxy.IsBypassed(new Uri("http://host.example/")));

			Get<RadioButton>(again, "rbtnProxyOff").Checked = true;
			Assert.True(again.Save());
			IWebProxy off = ProxyManager.CreateWebRequest(new Uri("http://host.example/")).Proxy;
			// With the proxy off, the request's proxy may be another type or null, so Address is
			// read through a conditional cast that yields null in that case.
			Assert.NotEqual(proxy.Address, (off as WebProxy)?.Address);
		}

		[Fact]
		public void MailPageSavesAndLoads()
		{
			MailSettingsOptionNode page = new MailSettingsOptionNode();
			Set(page, "txbHost", "smtp.example");
			// Choosing security index 2 is expected to set the port to 587 before the test
			// overrides it with 2525.
			Get<ComboBox>(page, "cmbSecurity").SelectedIndex = 2;
			Assert.Equal("587", Get<TextBox>(page, "txbPort").Text);
			Set(page, "txbPort", "2525");
			Get<CheckBox>(page, "cbRequireAuthentication").Checked = true;
			Set(page, "txbUserId", "mailer");
			Set(page, "txbPassword", "m41l");
			Set(page, "txbSenderName", "Monitor");
			Set(page, "txbSenderAddress", "monitor@example.com");
			Assert.True(page.Save());
			// The mail password, like the proxy one, must not be stored as the typed text.
			Assert.NotEqual("m41l", PropertyService.Get<Properties>(MailSettingsOptionNode.PROPERTY_NAME, null)["Password"]);

			MailSettingsOptionNode again = new MailSettingsOptionNode();
			Assert.Equal("2525", Get<TextBox>(again, "txbPort").Text);
			Assert.Equal(2, Get<ComboBox>(again, "cmbSecurity").SelectedIndex);
			Assert.True(Get<CheckBox>(again, "cbRequireAuthentication").Checked);
			Assert.Equal("m41l", Get<TextBox>(again, "txbPassword").Text);
			Assert.Equal("monitor@example.com", Get<TextBox>(again, "txbSenderAddress").Text);
		}

		[Fact]
		public void AuthenticationPageSetsTheStartPassword()
		{
			ApplicationAuth auth = ApplicationAuth.Instance;
			WithoutStartPassword(() =>
			{
				AuthenticationOptionNode page = new AuthenticationOptionNode();
				Get<CheckBox>(page, "cbLocalPassword").Checked = true;
				Set(page, "tbNewPassword", "Str0ng!Pass");
				Set(page, "tbRetypePassword", "Str0ng!Pass");
				// A matching password that meets the policy is expected to switch the start
				// password on and to authenticate afterwards.
				Assert.True(page.Save());
				Assert.True(auth.IsLocalPasswordUsed());
				Assert.True(auth.AuthLocalPassword("Str0ng!Pass"));

				// Loaded again, the page shows the password as set, and an unchanged page saves.
				AuthenticationOptionNode again = new AuthenticationOptionNode();
				Assert.True(Get<CheckBox>(again, "cbLocalPassword").Checked);
				Assert.True(again.Save());

				// Switched off, the password is set aside (locked) and switched on again unchanged,
				// the same password comes back.
				Get<CheckBox>(again, "cbLocalPassword").Checked = false;
				Assert.True(again.Save());
				Assert.False(auth.EnableLocalPassword);
				Assert.True(auth.IsLocalPasswordLocked());
				AuthenticationOptionNode third = new AuthenticationOptionNode();
				Get<CheckBox>(third, "cbLocalPassword").Checked = true;
				// third's password boxes are left empty, so the password that authenticates here
				// can only come from the locked store.
				Assert.True(third.Save());
				Assert.True(auth.AuthLocalPassword("Str0ng!Pass"));
			});
		}

		[Fact]
		public void UpdatePageSavesTheSiteTheUpdateCheckReads()
		{
			UpdateSettingsOptionNode page = new UpdateSettingsOptionNode();
			Set(page, "txbUpdateWebsite", "http://updates.test/");
			Assert.True(page.Save());
			// UpdateSite is the key in the update section that holds the saved address.
			Assert.Equal("http://updates.test/", PropertyService.Get<Properties>(UpdateSettingsOptionNode.PROPERTY_NAME, null)["UpdateSite"]);
			Assert.Equal("http://updates.test/", Get<TextBox>(new UpdateSettingsOptionNode(), "txbUpdateWebsite").Text);

			// An empty address is saved as is and shown as the default next time.
			Set(page, "txbUpdateWebsite", "");
			Assert.True(page.Save());
			Assert.Equal("http://update-server.example/", Get<TextBox>(new UpdateSettingsOptionNode(), "txbUpdateWebsite").Text);
		}

		[Fact]
		public void ProxyAndMailPagesLoadSectionsThatLackKeys()
		{
			// This proxy section turns authentication on but has no UserName or Password key, and
			// the mail section holds nothing but the sender address.
			Properties proxy = new Properties();
			proxy["UseProxyServer"] = "True";
			proxy["RequiredAuthentication"] = "True";
			proxy["BypassDomains"] = "intra.example";
			PropertyService.Set(ProxySettingsOptionNode.PROPERTY_NAME, proxy);
			Properties mail = new Properties();
			mail["SenderAddress"] = "monitor@example.com";
			PropertyService.Set(MailSettingsOptionNode.PROPERTY_NAME, mail);

			// Each page reads on past the keys that are missing (no password, no security).
			Assert.Equal("intra.example", Get<TextBox>(new ProxySettingsOptionNode(), "txtbxBypassDomains").Text);
			Assert.Equal("monitor@example.com", Get<TextBox>(new MailSettingsOptionNode(), "txbSenderAddress").Text);

			// A stored password that cannot be read back (another profile's) stops the load, and the
			// page still saves what the user enters.
			proxy["Password"] = "AAAA";
			PropertyService.Set(ProxySettingsOptionNode.PROPERTY_NAME, proxy);
			ProxySettingsOptionNode page = new ProxySettingsOptionNode();
			Set(page, "txtbxHttpAddress", "proxy.example");
			Set(page, "txtbxUserName", "joe");
			Set(page, "txtbxPassword", "Pr0xy secret");
			// Save is still expected to succeed, so an unreadable stored password does not block
			// storing a new one.
			Assert.True(page.Save());
		}

		#endregion

		#region Input checks

		[Theory]
		[InlineData(true, "test_smtp_ok")]
		[InlineData(false, "test_smtp_error")]
		public void MailTestReportsTheConnection(bool listening, string message)
		{
			// Port 0 lets the system choose a free port. In the not-listening row the listener is
			// stopped straight away, so nothing is expected to accept on that port.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			if (!listening)
			{
				listener.Stop();
			}
			try
			{
				MailSettingsOptionNode page = new MailSettingsOptionNode();
				Set(page, "txbHost", "127.0.0.1");
				Set(page, "txbPort", port.ToString());
				Get<Button>(page, "btnTest").PerformClick();
				// The outcome is shown in lblTestMsg rather than in a message box, so Answering is
				// not needed.
				Assert.Equal(ResourceService.GetString(message), Get<Label>(page, "lblTestMsg").Text);
			}
			finally
			{
				listener.Stop();
			}
		}

		/// <summary>
		/// The rows are: 70000 is above the highest port, 65535; the sender address lacks an @; the
		/// host contains a non-ASCII letter; and the empty sender name and empty user ID must be
		/// refused while authentication is on.
		/// </summary>
		[Theory]
		[InlineData("txbPort", "70000", "valid_port_msg")]
		[InlineData("txbSenderAddress", "monitor.example.com", "valid_sender_msg")]
		[InlineData("txbHost", "smtp.exämple", "valid_host_msg")]
		[InlineData("txbSenderName", "", "valid_sender_name_msg")]
		[InlineData("txbUserId", "", "valid_user_msg")]
		public void MailPageRefusesWrongInput(string field, string text, string message)
		{
			// The page is first filled with values that pass every check, so the single field a
			// row changes is the only cause of the refusal.
			MailSettingsOptionNode page = new MailSettingsOptionNode();
			Set(page, "txbHost", "smtp.example");
			Set(page, "txbPort", "25");
			Get<CheckBox>(page, "cbRequireAuthentication").Checked = true;
			Set(page, "txbUserId", "mailer");
			Set(page, "txbPassword", "m41l");
			Set(page, "txbSenderName", "Monitor");
			Set(page, "txbSenderAddress", "monitor@example.com");
			Set(page, field, text);
			Assert.False(SaveShowing(page, message));
		}

		/// <summary>
		/// The rows are: the retyped text differs in one letter; a password with a non-ASCII
		/// letter; and one too weak for the policy.
		/// </summary>
		[Theory]
		[InlineData("Str0ng!Pass", "Str0ng!Pasz", "passwords_mismatch")]
		[InlineData("Stärk!Pass1", "Stärk!Pass1", "valid_password_msg")]
		[InlineData("weak", "weak", "passwords_policy_mesage")]
		public void AuthenticationPageRefusesWrongPasswords(string password, string retyped, string message)
		{
			WithoutStartPassword(() =>
			{
				AuthenticationOptionNode page = new AuthenticationOptionNode();
				Get<CheckBox>(page, "cbLocalPassword").Checked = true;
				Set(page, "tbNewPassword", password);
				Set(page, "tbRetypePassword", retyped);
				// The weak password is only warned about; the test answers Cancel, which refuses it.
				Assert.False(SaveShowing(page, message));
				// After each refusal the start password must still be off.
				Assert.False(ApplicationAuth.Instance.EnableLocalPassword);
			});
		}

		/// <summary>
		/// With the proxy on, an empty address is refused with one message and no box marked. The
		/// other rows mark exactly one box through errProvider: a non-ASCII host, a blank user
		/// name, and a password containing a line break.
		/// </summary>
		[Theory]
		[InlineData("", "", "", "at_least_one_server_should_be_specified", null)]
		[InlineData("pröxy.example", "joe", "pw", "msg_invalid_inputs", "charset_A1")]
		[InlineData("proxy.example", " ", "pw", "msg_invalid_inputs", "StringCannotBeEmpty")]
		[InlineData("proxy.example", "joe", "line\nbreak", "msg_invalid_inputs", "charset_A7")]
		public void ProxyPageRefusesWrongInput(string address, string user, string password, string message, string fieldError)
		{
			ProxySettingsOptionNode page = new ProxySettingsOptionNode();
			Get<RadioButton>(page, "rbtnProxyOn").Checked = true;
			Set(page, "txtbxHttpAddress", address);
			Get<CheckBox>(page, "chbxRequireAuthentication").Checked = true;
			Set(page, "txtbxUserName", user);
			Set(page, "txtbxPassword", password);
			Assert.False(SaveShowing(page, message));
			if (fieldError != null)
			{
				ErrorProvider errors = Get<ErrorProvider>(page, "errProvider");
				// Only boxes with a non-empty error text are kept, so exactly one marked box with
				// the expected text is required.
				string[] marked = new[] { "txtbxHttpAddress", "txtbxUserName", "txtbxPassword" }
					.Select(name => errors.GetError(Get<TextBox>(page, name))).Where(error => error != "").ToArray();
				Assert.Equal(new[] { ResourceService.GetString(fieldError) }, marked);
			}
		}

		[Fact]
		public void OkSavesThePagesInOrderAndStopsAtTheFirstThatRefuses()
		{
			// The pages come from the laid-out add-ins, as at a real start.
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "build.sh")))
			{
				// TrimEnd removes the trailing separator of BaseDirectory; without it, the first
				// GetDirectoryName call would return the same folder.
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			// Add-ins already in the tree are skipped, so a second load cannot add them twice.
			foreach (string module in new[] { "Workbench", "Manager" }.Where(name => AddInTree.AddIns.All(addIn => addIn.Name != name)))
			{
				new CoreStartup("Fenvevo").AddAddInsFromDirectory(Path.Combine(root, "dist", "addins", module));
			}
			// Empty proxy and update sections give known values to compare against after the first
			// OK.
			PropertyService.Set(ProxySettingsOptionNode.PROPERTY_NAME, new Properties());
			PropertyService.Set(UpdateSettingsOptionNode.PROPERTY_NAME, new Properties());

			using (OptionsDialog dialog = new OptionsDialog())
			{
				List<IOptionNode> pages = Get<List<IOptionNode>>(dialog, "nodeList");
				// The test depends on nodeList holding the proxy, mail and update pages in this
				// order, which is the order OK saves them in.
				Assert.True(pages.FindIndex(page => page is ProxySettingsOptionNode) < pages.FindIndex(page => page is MailSettingsOptionNode));
				Assert.True(pages.FindIndex(page => page is MailSettingsOptionNode) < pages.FindIndex(page => page is UpdateSettingsOptionNode));
				MailSettingsOptionNode mail = pages.OfType<MailSettingsOptionNode>().Single();
				Set(mail, "txbHost", "smtp.example");
				Set(mail, "txbPort", "70000");
				Set(mail, "txbSenderName", "Monitor");
				Set(mail, "txbSenderAddress", "monitor@example.com");
				Set(pages.OfType<UpdateSettingsOptionNode>().Single(), "txbUpdateWebsite", "http://later.test/");
				dialog.Show();

				// The proxy page before the e-mail page is saved; the update page after it is not.
				Assert.Equal(new[] { ResourceService.GetString("valid_port_msg") }, Answering(() => Get<Button>(dialog, "button1").PerformClick()));
				Assert.True(dialog.Visible);
				Assert.Equal("False", PropertyService.Get<Properties>(ProxySettingsOptionNode.PROPERTY_NAME, null)["UseProxyServer"]);
				Assert.Equal("", PropertyService.Get<Properties>(UpdateSettingsOptionNode.PROPERTY_NAME, null)["UpdateSite"]);

				Set(mail, "txbPort", "25");
				// With a valid port every page saves, no message shows, the dialog closes, and the
				// update site is written.
				Assert.Empty(Answering(() => Get<Button>(dialog, "button1").PerformClick()));
				Assert.False(dialog.Visible);
				Assert.Equal("http://later.test/", PropertyService.Get<Properties>(UpdateSettingsOptionNode.PROPERTY_NAME, null)["UpdateSite"]);
			}
		}

		#endregion
	}
}
