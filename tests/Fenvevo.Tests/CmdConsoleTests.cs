/*
 * End-to-end tests of the command-line mode. Loaded starts the core services once per process with
 * a temporary config folder, loads the add-ins of dist/, runs the Workspace and CmdConsole
 * activators and registers five stub operations with LaunchPad. Run parses a command line through
 * FenvevoMain's private processArgs and calls the cmdconsole launcher under
 * OptionsTests.Answering, which records message boxes and hands other windows to the test. The
 * stubs are static, so their launch lists grow across tests, and counts are compared against
 * values read first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenvevo.Core.CmdConsole;
using Fenvevo.Core.CmdConsole.Gui;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Main;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// Command-line mode: the switches as FenvevoMain reads them, handed to the CmdConsole launcher
	/// that LaunchPad builds from the add-ins of dist/, with a few operations of the tests' own.
	/// </summary>
	public sealed class CmdConsoleTests : IDisposable
	{
		#region Set-up

		private readonly string root = Path.Combine(Path.GetTempPath(), "fenvevo-cmd-" + Guid.NewGuid().ToString("N").Substring(0, 8));

		public CmdConsoleTests()
		{
			Directory.CreateDirectory(root);
			// Reading Value runs the Lazy start at most once per process, however many test
			// instances are created.
			Loaded.Value.ToString();
			// Command-line mode is switched on and the workspace settings are cleared before each
			// test, because individual tests change them.
			Configuration.CommandLine = true;
			Configuration.WorkspaceDirectory = null;
			Configuration.WorkspaceProperty = null;
		}

		public void Dispose()
		{
			// WS_TEMPORARY and WS_LOADED are static flags; resetting them stops one test's
			// workspace state from reaching the next.
			WorkspaceManager.WS_TEMPORARY = false;
			WorkspaceManager.WS_LOADED = false;
			Directory.Delete(root, true);
		}

		/// <summary>The add-ins of dist/ with the Workspace and CmdConsole activators run, as at a start.</summary>
		private static readonly Lazy<bool> Loaded = new Lazy<bool>(() =>
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test binaries to the folder that holds build.sh, which is taken as
			// the source root.
			while (!File.Exists(Path.Combine(dir, "build.sh")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			CoreStartup coreStartup = new CoreStartup("FenvevoCmdConsoleTests");
			// A new config folder per process keeps these runs' properties apart from any other
			// profile.
			coreStartup.ConfigDirectory = Path.Combine(Path.GetTempPath(), "fenvevo-cmd-config-" + Guid.NewGuid().ToString("N"));
			coreStartup.StartCoreServices();
			coreStartup.AddAddInsFromDirectory(Path.Combine(dir, "dist", "addins"));
			// LoginUser is set to the current account; one test later stores another user in a
			// workspace to check that the two are compared.
			PropertyService.Set("LoginUser", Environment.UserName);
			new Fenvevo.Core.Workspace.Activator().Initialize(null);
			new Fenvevo.Core.CmdConsole.Activator().Start(null);
			WorkspaceManager.Instance.WorkspaceTemplatePath = Path.Combine(dir, "dist", "template");
			foreach (Operation operation in new[] { Refusing, Quiet, Windowed, Single, Multi })
			{
				// Registering by name adds the stubs next to the real operations, or replaces one
				// with the same name.
				LaunchPad.Instance.Launchers[operation.Name] = operation;
			}
			return true;
		});

		/// <summary>An operation of another add-in: it notes each launch, and may refuse or open a window.</summary>
		private sealed class Operation : ILauncher
		{
			public string Name { get; set; }
			public string TranslatedName { get; set; }
			public OperationType Type { get; set; }
			/// <summary>
			/// Text returned from ValidateParam; null lets the launch go ahead.
			/// </summary>
			public string Refusal;
			public bool OpensWindow;
			public readonly List<LauncherAppContext> Launches = new List<LauncherAppContext>();
			/// <summary>
			/// The configured workspace directory at launch time, so tests can see which workspace
			/// a run used.
			/// </summary>
			public string WorkspaceSeen;

			public bool Supported(string address)
			{
				return true;
			}

			public string ValidateParam(Dictionary<string, string[]> args)
			{
				return Refusal;
			}

			public string Launch(Dictionary<string, string[]> args, LauncherAppContext appContext)
			{
				Launches.Add(appContext);
				WorkspaceSeen = Configuration.WorkspaceDirectory;
				if (OpensWindow)
				{
					Form window = new Form() { Text = Name };
					// Counting the window in FormCount and hooking OnFormClosed is how an
					// operation keeps the run alive until its last window closes.
					appContext.FormCount++;
					window.FormClosed += appContext.OnFormClosed;
					window.Show();
				}
				return null;
			}
		}

		private static readonly Operation Refusing = new Operation() { Name = "refusing", Refusal = "refused by the operation" };
		private static readonly Operation Quiet = new Operation() { Name = "quiet" };
		private static readonly Operation Windowed = new Operation() { Name = "windowed", OpensWindow = true };
		private static readonly Operation Single = new Operation() { Name = "single", TranslatedName = "Single", Type = OperationType.SingleDevice };
		private static readonly Operation Multi = new Operation() { Name = "multi", TranslatedName = "Multi", Type = OperationType.MultiDevice };

		#endregion

		#region Helpers

		/// <summary>
		/// Reads the command line as FenvevoMain does and runs the CmdConsole launcher; every window
		/// that opens is handed to <paramref name="answer"/> once, and message boxes are noted and closed.
		/// </summary>
		private static string Run(string[] commandLine, List<string> shown, Action<Form> answer = null)
		{
			// processArgs is private and static, so it is reached by reflection; renaming it would
			// break every test here.
			Dictionary<string, string[]> args = (Dictionary<string, string[]>)typeof(FenvevoMain)
				.GetMethod("processArgs", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { commandLine });
			string result = null;
			// result is assigned inside the lambda, so it holds the launcher's return value only
			// after Answering has returned.
			shown.AddRange(OptionsTests.Answering(() => result = LaunchPad.Instance.Launchers["cmdconsole"].Launch(args, null), answer));
			return result;
		}

		#endregion

		#region The switch checks

		/// <summary>
		/// Each row is one faulty command line: two operations, an unknown operation, a refusing
		/// operation, a workspace that does not exist, /a without a value, two addresses, and an
		/// octet above 255.
		/// </summary>
		[Theory]
		[InlineData("param_err_one_operation", "/o", "quiet", "multi")]
		[InlineData("param_err_invalid_operation", "/o", "nothing")]
		[InlineData(null, "/o", "refusing")]
		[InlineData("param_err_invalid_operation", "/w", "/tmp/fenvevo-no-such-workspace")]
		[InlineData("param_err_invalid_operation", "/a")]
		[InlineData("param_err_one_address", "/a", "1.2.3.4", "/a", "1.2.3.5")]
		[InlineData("param_err_invalid_ip_address", "/a", "300.1.1.1")]
		public void EachSwitchCheckShowsItsMessageAndStops(string message, params string[] commandLine)
		{
			// A null message stands for the refusing operation's own text, which is expected back
			// unchanged.
			string expected = message == null ? Refusing.Refusal : ResourceService.GetString(message);
			List<string> shown = new List<string>();

			Assert.Equal(expected, Run(commandLine, shown));

			// The same text is expected twice: once as the return value and once, wrapped in the
			// param_err format, in a single message box.
			Assert.Equal(new[] { String.Format(ResourceService.GetString("param_err"), expected) }, shown);
			Assert.False(WorkspaceManager.WS_LOADED);
			// A refused command line may neither reach an operation's Launch nor leave a workspace
			// loaded.
			Assert.Empty(Refusing.Launches);
		}

		#endregion

		#region The workspace and the operations

		[Fact]
		public void AWorkspaceSwitchMakesTheWorkspaceThenOpensItForThePanel()
		{
			string workspace = Path.Combine(root, "ws");
			List<string> shown = new List<string>();

			// With /o the folder and a new workspace are made; an operation that opens no window
			// ends the run and closes the workspace again.
			Assert.Null(Run(new[] { "/o", "quiet", "/w", workspace }, shown));
			Assert.Empty(shown);
			Assert.Equal(workspace, Quiet.WorkspaceSeen);
			// knvws.xml in the folder is the sign that a new workspace was created, and the absent
			// fenvevo.lock shows it is no longer held open.
			Assert.True(File.Exists(Path.Combine(workspace, "knvws.xml")));
			Assert.True(WorkspaceManager.Instance.IsWorkspaceValid(workspace));
			Assert.False(File.Exists(Path.Combine(workspace, "fenvevo.lock")));

			// Without /o and /a the valid workspace lets the panel open: it lists the multi-device
			// operations that have a name, runs the chosen one and comes back; Close ends it.
			List<object> listed = null;
			bool shownAgain = false;
			Assert.Null(Run(new[] { "/w", workspace }, shown, form =>
			{
				Assert.IsType<OperationPanelDlg>(form);
				listed = OptionsTests.Get<ListBox>(form, "listBoxOperations").Items.Cast<object>().ToList();
				OptionsTests.Get<Button>(form, "buttonRun").PerformClick();
				// Visible is read straight after Run is clicked, so true means the panel came back
				// once the operation had returned.
				shownAgain = form.Visible;
				form.Close();
			}));

			Assert.Equal(new object[] { "Multi" }, listed);
			Assert.Single(Multi.Launches);
			Assert.NotNull(Multi.Launches[0]);
			Assert.Empty(Single.Launches);
			Assert.True(shownAgain);
			Assert.Empty(shown);
			// The panel run leaves the workspace open, so the test closes it itself.
			WorkspaceManager.Instance.CloseWorkspace();
		}

		[Fact]
		public void AWorkspaceFailureComesBackAsTheWorkspacesMessage()
		{
			List<string> shown = new List<string>();
			// Quiet is shared with other tests, so its launches are counted before the run and
			// compared afterwards.
			int launches = Quiet.Launches.Count;

			// A relative folder is refused: msg_invalid_folder_cmd is expected as the result and
			// in a message box, without the param_err wrapper used by the switch checks.
			Assert.Equal(ResourceService.GetString("msg_invalid_folder_cmd"), Run(new[] { "/o", "quiet", "/w", "relative-folder" }, shown));

			Assert.Equal(new[] { ResourceService.GetString("msg_invalid_folder_cmd") }, shown);
			Assert.Equal(launches, Quiet.Launches.Count);
		}

		[Fact]
		public void TheMainWindowsStartLeavesTheLastWorkspaceWhenItIsAnotherUsers()
		{
			string workspace = Path.Combine(root, "ws");
			Assert.Null(Run(new[] { "/o", "quiet", "/w", workspace }, new List<string>()));
			PropertyXml knvws = new PropertyXml();
			knvws.Initialize(workspace, "knvws");
			knvws.Load();
			// The workspace's own knvws properties now name a different login user from the one
			// set in Loaded.
			knvws.Set("LoginUser", "someone-else");
			knvws.Save();

			// The window's start opens the last workspace quietly, as the workspace launcher does.
			Configuration.CommandLine = false;
			// The finally block restores command-line mode even if InitializeWorkspace throws,
			// because the other tests depend on it.
			try
			{
				WorkspaceManager.Instance.InitializeWorkspace(false);
			}
			finally
			{
				Configuration.CommandLine = true;
			}

			// No lock file means another user's workspace was left closed rather than opened.
			Assert.False(File.Exists(Path.Combine(workspace, "fenvevo.lock")));
		}

		[Fact]
		public void WithoutAWorkspaceSwitchATemporaryWorkspaceServesTheRunAndIsRemoved()
		{
			List<string> shown = new List<string>();

			Assert.Null(Run(new[] { "/o", "quiet" }, shown));

			Assert.Empty(shown);
			// WorkspaceSeen keeps the path after the folder is deleted, which lets the test check
			// both the TempWS name and the removal.
			Assert.StartsWith("TempWS", Path.GetFileName(Quiet.WorkspaceSeen));
			Assert.False(Directory.Exists(Quiet.WorkspaceSeen));
		}

		[Fact]
		public void AnOperationRunsUntilItsLastWindowCloses()
		{
			List<string> closed = new List<string>();

			// The only window is handed over once; closing it fires OnFormClosed, which is
			// expected to bring FormCount back to zero and end the run.
			Assert.Null(Run(new[] { "/o", "windowed", "/w", Path.Combine(root, "ws") }, new List<string>(), form =>
			{
				closed.Add(form.Text);
				form.Close();
			}));

			Assert.Equal(new[] { "windowed" }, closed);
			Assert.Equal(0, Windowed.Launches.Single().FormCount);
			// The run leaves this workspace open, so the test closes it.
			WorkspaceManager.Instance.CloseWorkspace();
		}

		#endregion
	}
}
