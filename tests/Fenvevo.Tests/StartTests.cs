/*
 * Drives the program's start through its real code and checks the rules it rests on. Two add-ins,
 * written to a temp folder, register recording activators and launchers. The tests check the order
 * ExtensionHandler calls the activators in, which launcher LaunchPad picks, the workspace settings
 * round trip, the event bus, the start password and the install settings. Each test gets a fresh
 * temp folder and cleared recording lists from the constructor, and Dispose deletes the folder.
 * The add-in tree and Configuration are process-wide, so tests that change Configuration restore
 * the old values in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.LoggingManager;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Messaging;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// The jobs of the program's start (add-ins, launcher, workspace settings, start password)
	/// through its own code, then the rules they rest on.
	/// </summary>
	public class StartTests : IDisposable
	{
		#region Fixture

		/// <summary>
		/// Add-in manifest template: {0} is the add-in name, used as the activator id, the launcher
		/// id and the part after the bar in the manager view id. {1} is the launcher name that
		/// RecordingLauncher records. The Launcher doozer is imported from Fenvevo.Core.dll so the
		/// Launcher element under LaunchPad can be built.
		/// </summary>
		private const string StartAddIn = @"<AddIn name='{0}'>
  <Runtime>
    <Import assembly='Fenvevo.Tests.dll'/>
    <Import assembly='Fenvevo.Core.dll'>
      <Doozer id='Launcher' class='Fenvevo.Core.Launcher.LauncherDoozer'/>
    </Import>
  </Runtime>
  <Path name='/Fenvevo/Activators'>
    <Class id='{0}' class='Fenvevo.Tests.RecordingActivator'/>
  </Path>
  <Path name='/Fenvevo/LaunchPad'>
    <Launcher id='{0}' name='{1}' class='Fenvevo.Tests.RecordingLauncher'/>
  </Path>
  <Path name='/Fenvevo/Workbench/ManagerView'>
    <ManagerView id='StartTestFeature|{0}'/>
  </Path>
</AddIn>";

		/// <summary>
		/// A unique folder for each test instance, so runs never share files; it serves as both the
		/// install folder and the workspace folder below.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "fenvevo-start-" + Guid.NewGuid().ToString("N"));

		public StartTests()
		{
			Directory.CreateDirectory(dir);
			// The recording lists are static and shared by every test, so they are emptied before
			// each test starts.
			RecordingActivator.Calls.Clear();
			RecordingLauncher.Launched.Clear();
		}

		public void Dispose()
		{
			// The recursive delete removes the add-in manifests, workspace files and auth file a
			// test wrote.
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Loads the two start add-ins once (the tree is global) and returns their activator calls.
		/// </summary>
		private void LoadStartAddIns()
		{
			// The add-in tree lives for the whole process, so once StartA is loaded the manifests
			// are not written again; the handler is still initialized with this instance's bin
			// path before returning.
			if (AddInTree.AddIns.Any(a => a.Name == "StartA"))
			{
				ExtensionHandler.Initialize(new CoreStartup("FenvevoTests"), Path.Combine(dir, "bin"), false);
				return;
			}
			// Each pair is an add-in name and its launcher name: StartA brings the workbench
			// launcher and StartB the cmdconsole launcher.
			foreach (string[] addIn in new[] { new[] { "StartA", "workbench" }, new[] { "StartB", "cmdconsole" } })
			{
				Directory.CreateDirectory(Path.Combine(dir, "addins", addIn[0]));
				File.WriteAllText(Path.Combine(dir, "addins", addIn[0], addIn[0] + ".addin"), string.Format(StartAddIn, addIn[0], addIn[1]));
			}
			ExtensionHandler.Initialize(new CoreStartup("FenvevoTests"), Path.Combine(dir, "bin"), false);
		}

		#endregion

		#region Jobs

		[Fact]
		public void ExtensionHandler_LoadsAddins_InitializesEveryActivatorBeforeAnyStart()
		{
			LoadStartAddIns();
			RecordingUpdator updator = new RecordingUpdator();
			Dictionary<string, string[]> args = new Dictionary<string, string[]>();

			// InitializeAddins runs before StartAddins, and the updator collects the splash
			// statuses that StartAddins reports.
			ExtensionHandler.InitializeAddins(args);
			ExtensionHandler.StartAddins(args, updator);
			ExtensionHandler.EndAddins(args, 5000);

			// Expected order: every Initialize call in add-in order, then every Start call, then
			// Stop in reverse order, so StartB stops before StartA.
			Assert.Equal(new[] { "Initialize StartA", "Initialize StartB", "Start StartA", "Start StartB", "Stop StartB", "Stop StartA" }, RecordingActivator.Calls);
			Assert.NotEmpty(updator.Statuses);
		}

		[Fact]
		public void LaunchPad_RunsTheWorkbenchLauncher_OrCmdConsoleInCommandLineMode()
		{
			LoadStartAddIns();
			// Configuration.CommandLine is global, so it is saved here and restored in finally.
			bool commandLine = Configuration.CommandLine;
			try
			{
				Configuration.CommandLine = false;
				// With CommandLine false LaunchPad runs the launcher named workbench; with true it
				// runs the one named cmdconsole, as the asserted order shows.
				new LaunchPad().BeginLaunch(new Dictionary<string, string[]>());
				Configuration.CommandLine = true;
				new LaunchPad().BeginLaunch(new Dictionary<string, string[]>());
			}
			finally
			{
				Configuration.CommandLine = commandLine;
			}
			Assert.Equal(new[] { "workbench", "cmdconsole" }, RecordingLauncher.Launched);
		}

		[Fact]
		public void WorkspaceSettings_RoundTripThroughConfiguration_AndReadBackAsTheOwnerCheckDoes()
		{
			string before = Configuration.WorkspaceDirectory;
			PropertyXml beforeProperty = Configuration.WorkspaceProperty;
			try
			{
				// Pointing the workspace at the empty temp folder gives LoadWorkspace no knvws.xml
				// to read, so the property set starts empty.
				Configuration.WorkspaceDirectory = dir;
				Configuration.LoadWorkspace();
				Assert.Equal(0, Configuration.WorkspaceProperty.Properties.Count);
				Properties view = new Properties();
				view["Name"] = "My view";
				Configuration.WorkspaceProperty.Set("LoginUser", "alice");
				Configuration.WorkspaceProperty.Set("NewWorkspace", true);
				// A nested Properties value is stored under QV1 to check that nested sets survive
				// the save and reload.
				Configuration.WorkspaceProperty.Set("QV1", view);
				Configuration.SaveWorkspace();

				Configuration.LoadWorkspace();
				Assert.Equal("alice", Configuration.WorkspaceProperty.Get("LoginUser"));
				Assert.True(Configuration.WorkspaceProperty.Get<bool>("NewWorkspace"));
				Assert.Equal("My view", Configuration.WorkspaceProperty.Get<Properties>("QV1")["Name"]);
				Assert.Equal(dir, Configuration.WorkspaceProperty.ConfigDirectory);

				// Reads knvws.xml directly with an XmlTextReader, the way the owner check does,
				// and hands the knvws element to ReadProperties.
				Properties read = new Properties();
				using (XmlTextReader reader = new XmlTextReader(Path.Combine(dir, "knvws.xml")))
				{
					while (reader.Read())
					{
						if (reader.IsStartElement() && reader.LocalName == "knvws")
						{
							read.ReadProperties(reader, "knvws");
						}
					}
				}
				Assert.Equal("alice", read.Get<string>("LoginUser", string.Empty));

				// With no workspace directory, LoadWorkspace leaves WorkspaceProperty null.
				Configuration.WorkspaceDirectory = null;
				Configuration.LoadWorkspace();
				Assert.Null(Configuration.WorkspaceProperty);
			}
			finally
			{
				Configuration.WorkspaceDirectory = before;
				Configuration.WorkspaceProperty = beforeProperty;
			}
		}

		[Fact]
		public void EventBus_IsOneObject_RunsHandlersOnTheFiringThread()
		{
			IEventManager bus = EventManagerFactory.GetEventManager();
			// Each call to GetEventManager returns the same object.
			Assert.Same(bus, EventManagerFactory.GetEventManager());
			List<string> seen = new List<string>();
			// The handler records its thread id, the file argument, and whether an unset key reads
			// as null.
			GlobalEventHandler handler = (sender, e) => seen.Add(Thread.CurrentThread.ManagedThreadId + " " + e["file"] + " " + (e["missing"] == null));

			bus.AddHandler("StartTestEvent", handler);
			GlobalEventArgs args = new GlobalEventArgs("StartTestEvent");
			args["file"] = "a.kvx";
			bus.FireEvent("StartTestEvent", this, args);
			// Firing another event name, and firing again after RemoveHandler, must each add
			// nothing, so exactly one entry with this thread's id is expected.
			bus.FireEvent("OtherEvent", this, args);
			bus.RemoveHandler("StartTestEvent", handler);
			bus.FireEvent("StartTestEvent", this, args);

			Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId + " a.kvx True" }, seen);
		}

		[Fact]
		public void ApplicationAuth_SetPassword_RightPasses_WrongFails_NoTextOnDisk()
		{
			ApplicationAuth auth = new ApplicationAuth(dir);
			// Before any password is set, AuthCurrentUser(null) succeeds.
			Assert.Equal(ApplicationAuth.AuthResult.Success, auth.AuthCurrentUser(null));

			Assert.True(auth.SetLocalPassword(true, "Right#Pass1"));
			Assert.True(auth.EnableLocalPassword);
			Assert.True(auth.IsLocalPasswordUsed());
			Assert.True(auth.AuthLocalPassword("Right#Pass1"));
			// The check is case-sensitive, and an empty password is refused.
			Assert.False(auth.AuthLocalPassword("right#pass1"));
			Assert.False(auth.AuthLocalPassword(""));
			// No file in the folder may contain the password as plain text.
			foreach (string file in Directory.GetFiles(dir))
			{
				Assert.DoesNotContain("Right#Pass1", File.ReadAllText(file));
			}
		}

		#endregion

		#region Rules

		[Fact]
		public void ApplicationAuth_FailsClosed_AndKeepsADisabledPasswordLocked()
		{
			ApplicationAuth auth = new ApplicationAuth(dir);
			auth.SetLocalPassword(true, "Old#Pass1");

			// Disabling the password leaves it stored but locked, so even the right password
			// fails.
			Assert.True(auth.SetLocalPassword(false, null));
			Assert.False(auth.EnableLocalPassword);
			Assert.True(auth.IsLocalPasswordLocked());
			Assert.False(auth.AuthLocalPassword("Old#Pass1"));
			// After RenameAuthFile(false) the old password passes again.
			Assert.True(auth.RenameAuthFile(false));
			Assert.True(auth.AuthLocalPassword("Old#Pass1"));

			// Overwriting fenvevo.auth with unreadable text makes authentication fail, and
			// AuthCurrentUser then reports PasswordNotSet rather than Success.
			File.WriteAllText(Path.Combine(dir, "fenvevo.auth"), "damaged");
			Assert.False(auth.AuthLocalPassword("Old#Pass1"));
			Assert.Equal(ApplicationAuth.AuthResult.PasswordNotSet, auth.AuthCurrentUser(null));
		}

		[Fact]
		public void PropertyXml_MissingFileIsEmpty_MissingKeyIsEmpty_NullRemoves()
		{
			// A PropertyXml over a folder without its data file loads as empty.
			PropertyXml xml = new PropertyXml();
			xml.Initialize(dir, "data");
			xml.Load();
			// An absent key reads as "" for a string and as 0 for an int.
			Assert.Equal("", xml.Get("absent"));
			Assert.Equal(0, xml.Get<int>("absent"));
			// Get with a default stores that default, so the next Get without one also returns
			// 1.0.
			Assert.Equal("1.0", xml.Get("version", "1.0"));
			Assert.Equal("1.0", xml.Get("version"));
			// Setting null removes the key, so a later Remove finds nothing and returns false.
			xml.Set<string>("version", null);
			Assert.False(xml.Properties.Contains("version"));
			Assert.False(xml.Remove("version"));
		}

		[Fact]
		public void Configuration_OemComesFromTheInstallSettings_FeaturesFromManagerViews()
		{
			LoadStartAddIns();
			// An empty Fenvevo.exe plus a .config with oem set to true makes the temp folder look
			// like an install.
			File.WriteAllText(Path.Combine(dir, "Fenvevo.exe"), string.Empty);
			File.WriteAllText(Path.Combine(dir, "Fenvevo.exe.config"),
				"<?xml version='1.0'?><configuration><appSettings><add key='oem' value='true'/></appSettings></configuration>");
			try
			{
				Configuration.Initialize(dir);
				Assert.Equal("Network Print Monitor", Configuration.ProductLabel);
			}
			finally
			{
				// Initializing again from dir/bin, which holds no config file, gives Oem false and
				// the standard label.
				Configuration.Initialize(Path.Combine(dir, "bin"));
			}
			Assert.False(Configuration.Oem);
			Assert.Equal("Contoso Net Viewer", Configuration.ProductLabel);
			// The view ids StartTestFeature|StartA and StartTestFeature|StartB together yield the
			// entry StartTestFeature exactly once.
			Assert.Equal(1, Configuration.FeaturesInstalled.Cast<string>().Count(f => f == "StartTestFeature"));
		}

		[Fact]
		public void UiCultureSwitch_SetsTheCultureTheProgramFormatsWith()
		{
			Type main = typeof(Fenvevo.Core.Main.FenvevoMain);
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
			// processArgs and ChangeUICulture are private static, so they are reached by
			// reflection. The culture is padded with spaces to check that it is trimmed, and /w
			// checks that other switches keep their values under the key w.
			object args = main.GetMethod("processArgs", flags).Invoke(null, new object[] { new[] { "/uiculture", " de-DE ", "/w", "/tmp/ws" } });
			System.Globalization.CultureInfo kept = System.Windows.Forms.Application.CurrentCulture;
			try
			{
				main.GetMethod("ChangeUICulture", flags).Invoke(null, new[] { args });
				Assert.Equal("de-DE", System.Windows.Forms.Application.CurrentCulture.Name);
				Assert.Equal(new[] { "/tmp/ws" }, ((Dictionary<string, string[]>)args)["w"]);
			}
			finally
			{
				System.Windows.Forms.Application.CurrentCulture = kept;
			}
		}

		#endregion
	}

	#region Test add-in classes

	/// <summary>
	/// Test activator that appends "verb add-in-name" to a shared static list, recording the order
	/// the handler calls it in; Name casts Owner to AddIn, so Owner has to be the loading add-in.
	/// </summary>
	internal sealed class RecordingActivator : IActivator
	{
		internal static readonly List<string> Calls = new List<string>();

		public object Owner { get; set; }

		public event EventHandler OwnerChanged;

		private string Name
		{
			get { return ((AddIn)Owner).Name; }
		}

		public void Initialize(Dictionary<string, string[]> args)
		{
			lock (Calls) Calls.Add("Initialize " + Name);
		}

		public void Start(Dictionary<string, string[]> args)
		{
			lock (Calls) Calls.Add("Start " + Name);
		}

		public void Stop(Dictionary<string, string[]> args)
		{
			lock (Calls) Calls.Add("Stop " + Name);
		}
	}

	/// <summary>
	/// Test launcher that appends its Name, taken from the manifest's name attribute, to Launched;
	/// it supports every address and accepts every argument set.
	/// </summary>
	internal sealed class RecordingLauncher : ILauncher
	{
		internal static readonly List<string> Launched = new List<string>();

		public string Name { get; set; }

		public string TranslatedName
		{
			get { return null; }
		}

		public OperationType Type { get; set; }

		public bool Supported(string address)
		{
			return true;
		}

		public string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext)
		{
			Launched.Add(Name);
			return null;
		}

		public string ValidateParam(Dictionary<string, string[]> args)
		{
			return null;
		}
	}

	/// <summary>
	/// Collects the splash status texts in the order they are reported.
	/// </summary>
	internal sealed class RecordingUpdator : ISplashUpdator
	{
		internal readonly List<string> Statuses = new List<string>();

		public void UpdateStatus(string newStatus)
		{
			Statuses.Add(newStatus);
		}
	}

	#endregion
}
