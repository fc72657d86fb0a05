/*
 * Runs workspace jobs end to end on real embedded databases. Each test gets its own temp root and
 * property store, records the process user as the login user, initializes the workspace activator
 * and points WorkspaceManager at the template folder. All window work goes through one static STA
 * thread fed by a queue. RunAnswering posts a job there and answers every modal dialog the job
 * opens, noting message-box texts in messages, so tests can assert which message the program
 * showed. Workspaces are opened through WorkspaceLauncher or WorkspaceManager and checked through
 * knvws.xml and direct Firebird connections. Dispose closes any loaded workspace and resets the
 * static flags before deleting the root.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using ICSharpCode.Core;
using ICSharpCode.SharpZipLib.Zip;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workspace;
using Fenvevo.Core.Workspace.Gui;
using Fenvevo.Core.Workspace.Migration;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// Workspace jobs through WorkspaceManager as the program joins them, on real Firebird embedded
	/// databases copied from dist/template/garvezo.gdb into temp folders.
	/// </summary>
	public sealed class WorkspaceTests : IDisposable
	{
		#region Set-up

		private readonly string root;
		/// <summary>
		/// Texts of the message boxes RunAnswering saw, in the order they opened; tests expect it
		/// to be empty on success, or to hold exactly the refusal message.
		/// </summary>
		private readonly List<string> messages = new List<string>();
		/// <summary>
		/// Answers any modal dialog that is not a message box; while null, such dialogs are left
		/// unanswered.
		/// </summary>
		private Action<Form> answerDialog = null;

		public WorkspaceTests()
		{
			root = Path.Combine(Path.GetTempPath(), "fenvevo-ws-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(root);
			// The property store lives in the test's root, so any workspace history a test reads
			// starts from what that test wrote.
			PropertyService.InitializeService(root, "FenvevoProperties");
			PropertyService.Load();
			// The login user as the start's verifyExecution reads it, so the owner checks meet it.
			PropertyService.Set("LoginUser", typeof(Fenvevo.Core.Main.FenvevoMain).GetMethod("GetProcessUserName", BindingFlags.NonPublic | BindingFlags.Static)
				.Invoke(null, new object[] { Process.GetCurrentProcess().Handle }));
			new Fenvevo.Core.Workspace.Activator().Initialize(null);
			WorkspaceManager.Instance.WorkspaceTemplatePath = TemplateFolder;
			WorkspaceManager.Instance.CmdLineError = null;
			// Command-line mode is on by default, as for CmdConsole; the tests that drive dialogs
			// switch it off.
			Configuration.CommandLine = true;
			Configuration.WorkspaceDirectory = null;
			Configuration.WorkspaceProperty = null;
		}

		public void Dispose()
		{
			// Closing releases fenvevo.lock before the root is deleted; the static flags and
			// settings are then reset by hand for the next test.
			if (WorkspaceManager.WS_LOADED || Configuration.WorkspaceProperty != null)
			{
				WorkspaceManager.Instance.CloseWorkspace();
			}
			WorkspaceManager.WS_LOADED = false;
			WorkspaceManager.WS_TEMPORARY = false;
			Configuration.WorkspaceDirectory = null;
			Configuration.WorkspaceProperty = null;
			Configuration.CommandLine = false;
			Directory.Delete(root, true);
		}

		private static string TemplateFolder
		{
			get
			{
				DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(WorkspaceTests).Assembly.Location));
				// Walks up from the test assembly's folder until it finds the folder holding
				// build.sh; the template sits under dist/template there.
				while (!File.Exists(Path.Combine(dir.FullName, "build.sh")))
				{
					dir = dir.Parent;
				}
				return Path.Combine(dir.FullName, "dist", "template");
			}
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The one thread all window work runs on, as in the program (X allows no other).
		/// </summary>
		private static readonly BlockingCollection<Action> uiJobs = StartUiThread();

		/// <summary>
		/// Starts a background STA thread with a Windows Forms synchronization context that runs
		/// queued jobs one at a time for the whole process; because it is a background thread, it
		/// never keeps the test host alive.
		/// </summary>
		private static BlockingCollection<Action> StartUiThread()
		{
			BlockingCollection<Action> jobs = new BlockingCollection<Action>();
			Thread ui = new Thread(() =>
			{
				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				foreach (Action job in jobs.GetConsumingEnumerable())
				{
					job();
				}
			});
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			return jobs;
		}

		/// <summary>
		/// Runs the job on the window thread; every modal dialog it opens is noted (a message box
		/// by its text) and answered: the SelWorkspaceForm by answerDialog, a message box with No.
		/// </summary>
		private void RunAnswering(Action job)
		{
			// An exception on the window thread is caught there and rethrown here wrapped, so the
			// test fails on its own thread while the window thread keeps serving jobs.
			Exception failure = null;
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				uiJobs.Add(() =>
				{
					try
					{
						RunAnsweringHere(job);
					}
					catch (Exception e)
					{
						failure = e;
					}
					// done is set even after a failure, so WaitOne does not block forever on a
					// failed job.
					done.Set();
				});
				done.WaitOne();
			}
			if (failure != null)
			{
				throw new Exception("Failed on the window thread", failure);
			}
		}

		private void RunAnsweringHere(Action job)
		{
			// Each form is answered once. The timer's Tick still runs while a modal dialog pumps
			// messages on this thread, which is how dialogs opened by the job get answered.
			HashSet<Form> answered = new HashSet<Form>();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				timer.Interval = 100;
				timer.Tick += (s, e) =>
				{
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !answered.Contains(f)).ToList())
					{
						answered.Add(form);
						if (form.GetType().Name == "MessageBoxForm")
						{
							// The message box text is read from its private msgbox_text field when
							// that field exists, otherwise from the form's title.
							FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
							messages.Add(text == null ? form.Text : (string)text.GetValue(form));
							// Setting DialogResult closes the modal form with No.
							form.DialogResult = DialogResult.No;
						}
						else if (answerDialog != null)
						{
							answerDialog(form);
						}
					}
				};
				timer.Start();
				job();
			}
		}

		/// <summary>
		/// Starts the workspace launcher with the given switches, as CmdConsole does.
		/// </summary>
		private string Launch(params string[] workspace)
		{
			// With no folders, no w switch is passed, and the launcher opens a temporary
			// workspace, as the close test shows.
			Dictionary<string, string[]> args = new Dictionary<string, string[]>();
			if (workspace.Length > 0)
			{
				args["w"] = workspace;
			}
			string error = null;
			// The launcher returns its error message, or null on success.
			RunAnswering(() => error = new WorkspaceLauncher().Launch(args, null));
			return error;
		}

		/// <summary>
		/// Resets the static state the next Launch reads, so one test can open several workspaces
		/// in turn.
		/// </summary>
		private void Close()
		{
			WorkspaceManager.Instance.CloseWorkspace();
			WorkspaceManager.WS_LOADED = false;
			Configuration.WorkspaceDirectory = null;
			Configuration.WorkspaceProperty = null;
			WorkspaceManager.Instance.CmdLineError = null;
		}

		private static PropertyXml Knvws(string folder)
		{
			PropertyXml knvws = new PropertyXml();
			knvws.Initialize(folder, "knvws");
			knvws.Load();
			return knvws;
		}

		private static FbConnection Open(string folder)
		{
			// Embedded Firebird with pooling off, so disposing the connection closes the database
			// file for the program to open again.
			FbConnection connection = new FbConnection("ServerType=Embedded; ClientLibrary=libfbclient.so.2; UserID=SYSDBA; Pooling=false; Database=" + Path.Combine(folder, "garvezo.gdb"));
			connection.Open();
			return connection;
		}

		private static bool HasManagementType(string folder)
		{
			using (FbConnection connection = Open(folder))
			{
				// Looks for MANAGEMENT_TYPE among the columns of ACC_DEVICE only, filtering the
				// Columns schema by table name.
				return connection.GetSchema("Columns", new string[] { null, null, "ACC_DEVICE" }).Select().Any(row => row["COLUMN_NAME"].Equals("MANAGEMENT_TYPE"));
			}
		}

		private string NewWorkspaceFolder(string name)
		{
			string folder = Path.Combine(root, name);
			// Launching with a folder that does not exist creates a new workspace there.
			Assert.Null(Launch(folder));
			Assert.True(WorkspaceManager.WS_LOADED);
			return folder;
		}

		/// <summary>
		/// Writes a .kvx as Export does: the workspace data XML with the given data version, and
		/// one more entry when extraEntry is given.
		/// </summary>
		private void WriteKvx(string kvx, string extraEntry, string dataVersion)
		{
			// The data XML is saved under root/kvx, and its bytes are then written into every zip
			// entry, so an extra entry carries the same content under its own name.
			string dir = Path.Combine(root, "kvx");
			PropertyXml data = new PropertyXml();
			data.Initialize(dir, ExportImportConst.TAG_FENVEVO_WORKSPACE_DATA);
			data.Set(ExportImportConst.TAG_WORKSPACE_DATA_VERSION, dataVersion);
			Directory.CreateDirectory(dir);
			data.Save();
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(kvx)))
			{
				// The extra entry name is used as given, so a name like ../escaped.txt goes into
				// the archive unchanged.
				foreach (string entryName in new[] { "FenvevoWorkspaceData.xml", extraEntry }.Where(n => n != null))
				{
					zip.PutNextEntry(new ZipEntry(entryName));
					byte[] content = File.ReadAllBytes(Path.Combine(dir, "FenvevoWorkspaceData.xml"));
					zip.Write(content, 0, content.Length);
				}
			}
		}

		#endregion

		#region Jobs

		[Fact]
		public void ChooseWorkspace_CreatesNewWorkspaceInTheChosenFolder()
		{
			// Command-line mode is off so that InitializeWorkspace(true) asks for a folder with
			// SelWorkspaceForm, which answerDialog fills in and confirms.
			Configuration.CommandLine = false;
			string folder = Path.Combine(root, "chosen");
			Directory.CreateDirectory(folder);
			answerDialog = form =>
			{
				Assert.IsType<SelWorkspaceForm>(form);
				form.Controls["tbxWorkspace"].Text = folder;
				((Button)form.Controls["btnOK"]).PerformClick();
			};

			RunAnswering(() => WorkspaceManager.Instance.InitializeWorkspace(true));

			Assert.Empty(messages);
			Assert.True(WorkspaceManager.WS_LOADED);
			Assert.True(File.Exists(Path.Combine(folder, "garvezo.gdb")));
			PropertyXml knvws = Knvws(folder);
			Assert.Equal(Environment.UserName, knvws.Get("LoginUser"));
			Assert.Equal("3.3", knvws.Get("WBVersion"));
			Assert.True(knvws.Get<bool>("NewWorkspace"));
			Assert.NotNull(knvws.Get("FeaturesInstalled"));
			// The chosen folder becomes Workspace0 in the history kept in the property store.
			Assert.Equal(folder, PropertyService.Get<Properties>(WorkspaceManager.WS_HISTORY_PROP, new Properties())["Workspace0"]);
			// fenvevo.lock exists while the workspace is loaded.
			Assert.True(File.Exists(Path.Combine(folder, "fenvevo.lock")));
		}

		[Fact]
		public void OpenRecentWorkspace_LoadsItAndPutsItFirstInTheHistory()
		{
			Configuration.CommandLine = false;
			string first = Path.Combine(root, "first");
			string second = Path.Combine(root, "second");
			foreach (string folder in new[] { first, second })
			{
				Directory.CreateDirectory(folder);
				RunAnswering(() => WorkspaceManager.Instance.NewWorkspace(folder, null));
				Close();
			}
			// The recent-workspace condition holds once the history has entries.
			Condition condition = new Condition("RecentWorkspace", new Properties());
			Assert.True(new RecentWorkspaceConditionEvaluator().IsValid(null, condition));

			ToolStripItem[] items = new RecentWorkspacesMenuBuilder().BuildSubmenu(null, null);
			// With two workspaces in the history, the menu offers a single item whose Tag is
			// first; clicking it opens that workspace.
			Assert.Equal(first, Assert.Single(items).Tag);
			RunAnswering(() => items[0].PerformClick());

			Assert.Empty(messages);
			Assert.True(WorkspaceManager.WS_LOADED);
			Assert.Equal(first, Configuration.WorkspaceDirectory);
			Properties history = PropertyService.Get<Properties>(WorkspaceManager.WS_HISTORY_PROP, new Properties());
			// After the reopen, first is Workspace0 and second has moved to Workspace1.
			Assert.Equal(new[] { first, second }, new[] { history["Workspace0"], history["Workspace1"] });
		}

		[Fact]
		public void LaunchWithW_OpensAnExistingWorkspaceAgain()
		{
			string folder = NewWorkspaceFolder("ws");
			Close();

			Assert.Null(Launch(folder));

			Assert.True(WorkspaceManager.WS_LOADED);
			// DBFullPath records where the database in use lives; for an ASCII path that is the
			// workspace's own file.
			Assert.Equal(Path.Combine(folder, "garvezo.gdb"), Configuration.WorkspaceProperty.Get("DBFullPath"));
			Assert.Empty(messages);
		}

		[Fact]
		public void CloseWorkspace_ReleasesTheLockAndRemovesATemporaryWorkspace()
		{
			string folder = NewWorkspaceFolder("ws");
			Close();
			Assert.False(File.Exists(Path.Combine(folder, "fenvevo.lock")));

			// Launching with no folder creates a temporary workspace, and closing it deletes its
			// whole folder.
			Assert.Null(Launch());
			string temporary = Configuration.WorkspaceDirectory;
			Assert.True(File.Exists(Path.Combine(temporary, "garvezo.gdb")));
			Close();

			Assert.False(Directory.Exists(temporary));
		}

		[Fact]
		public void ExportThenImport_RecreatesTheWorkspaceInANewFolder()
		{
			NewWorkspaceFolder("source");
			string kvx = Path.Combine(root, "export.kvx");

			// The export runs while the source is loaded, and the source is closed before the
			// import.
			ExportImportAPI.Instance.Export(kvx);
			Close();
			Assert.True(ImportWorkspace.Instance.IsImportWorkspaceFileValid(kvx));
			string target = Path.Combine(root, "target");
			Directory.CreateDirectory(target);
			RunAnswering(() => WorkspaceManager.Instance.NewWorkspace(target, kvx));

			Assert.Empty(messages);
			Assert.True(WorkspaceManager.WS_LOADED);
			Assert.True(File.Exists(Path.Combine(target, "garvezo.gdb")));
			// After a successful import, ImportFile is cleared both in memory and in the target's
			// knvws.xml.
			Assert.Equal("", Configuration.WorkspaceProperty.Get("ImportFile"));
			Assert.Equal("", Knvws(target).Get("ImportFile"));
			Assert.Equal("3.3", Knvws(target).Get("WBVersion"));
			Assert.NotNull(Knvws(target).Get("FeaturesInstalled"));
		}

		/// <summary>
		/// A workspace on a path with non-ASCII characters runs from a copy of its database in the
		/// temp folder, copied back on close; when another program stops that copy, the record of
		/// the temp copy stays for the next load.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NonAsciiWorkspace_RunsFromATempCopyOfItsDatabase(bool heldAtClose)
		{
			string folder = NewWorkspaceFolder("wsé");
			Close();
			string db = Path.Combine(folder, "garvezo.gdb");
			Assert.Null(Launch(folder));
			string temp = Configuration.WorkspaceProperty.Get("DBFullPath");
			// The database in use is a copy under the system temp folder.
			Assert.StartsWith(Path.GetTempPath(), temp);

			// When heldAtClose is set, the workspace database is opened with FileShare.None during
			// the close, so the copy back cannot take place; a using block over a null resource
			// simply disposes nothing.
			using (heldAtClose ? new FileStream(db, FileMode.Open, FileAccess.Read, FileShare.None) : null)
			{
				Close();
			}

			// Without the hold, DBFullPath is cleared and the temp copy is removed; with it,
			// DBFullPath still points at the temp copy, which stays on disk.
			Assert.Equal(heldAtClose ? temp : "", Knvws(folder).Get("DBFullPath"));
			Assert.Equal(heldAtClose, File.Exists(temp));
		}

		[Fact]
		public void Refresh_RunsBehindItsDialogAndSucceeds()
		{
			int result = 0;
			// As the load calls it after a migration or import: features to refresh, none to clear out.
			RunAnswering(() => result = RefreshWorkspace.Instance.StartRefresh(new System.Collections.ArrayList { "Device" }));

			Assert.Empty(messages);
			Assert.Equal(RefreshWorkspace.WS_REFRESH_SUCCESSFUL, result);
		}

		#endregion

		#region Checks

		[Theory]
		[InlineData("owner", "msg_ws_no_permission")]
		[InlineData("locked", "msg_ws_inuse")]
		[InlineData("relative", "msg_invalid_folder_cmd")]
		public void LaunchWithW_RefusesWorkspace(string kind, string messageKey)
		{
			// A relative folder is refused before any workspace is made, so that case creates no
			// folder.
			string folder = kind == "relative" ? "ws" : NewWorkspaceFolder("ws");
			Close();
			Process holder = null;
			if (kind == "owner")
			{
				PropertyXml knvws = Knvws(folder);
				// Recording another login user in knvws.xml makes the owner check fail.
				knvws.Set("LoginUser", "someone-else");
				knvws.Save();
			}
			else if (kind == "locked")
			{
				// Another run holds the lock as LockWorkspace does: a byte lock on fenvevo.lock.
				File.WriteAllText(Path.Combine(folder, "fenvevo.lock"), "");
				// python3's fcntl.lockf takes an exclusive lock on the first byte and holds it for
				// 60 seconds; reading "held" ensures the lock is in place before Launch runs.
				holder = Process.Start(new ProcessStartInfo("python3", "-c \"import fcntl,sys,time; f=open(sys.argv[1],'r+'); fcntl.lockf(f, fcntl.LOCK_EX, 1, 0); print('held', flush=True); time.sleep(60)\" " + Path.Combine(folder, "fenvevo.lock"))
				{
					UseShellExecute = false,
					RedirectStandardOutput = true
				});
				Assert.Equal("held", holder.StandardOutput.ReadLine());
			}
			try
			{
				Assert.Equal(ResourceService.GetString(messageKey), Launch(folder));
			}
			finally
			{
				if (holder != null)
				{
					// The holder is killed even when the assertion fails, releasing the lock.
					holder.Kill();
				}
			}

			Assert.False(WorkspaceManager.WS_LOADED);
		}

		[Fact]
		public void Load_DoesNotMigrateWithoutAWholeBackup()
		{
			string folder = NewWorkspaceFolder("ws");
			Close();
			PropertyXml knvws = Knvws(folder);
			// Marking the workspace as 3.2 makes the load migrate it, and the migration first
			// backs up the whole folder.
			knvws.Set("WBVersion", "3.2");
			knvws.Save();
			string notes = Path.Combine(folder, "notes.txt");
			File.WriteAllText(notes, "kept");

			// Another program holds a file of the workspace, so the backup cannot copy it.
			using (new FileStream(notes, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				// The failed backup is reported with ms_ws_out_of_memory; the workspace stays
				// unloaded and unmigrated, and notes.txt is left intact.
				Assert.Equal(ResourceService.GetString("ms_ws_out_of_memory"), Launch(folder));
			}

			Assert.False(WorkspaceManager.WS_LOADED);
			Assert.Equal("3.2", Knvws(folder).Get("WBVersion"));
			Assert.Equal("kept", File.ReadAllText(notes));
		}

		[Theory]
		[InlineData("template", "msg_invalid_folder")]
		[InlineData("long", "msg_ws_length_limit")]
		[InlineData("semicolon", "msg_ws_special_char")]
		public void NewWorkspace_RefusesFolder(string kind, string messageKey)
		{
			// The three refused folders are the template folder itself, an overlong path, and a
			// folder name containing a semicolon. For the long case, a 30-character root gives 171
			// w's and a path of 30+1+171=202 characters.
			string folder = kind == "template" ? WorkspaceManager.Instance.WorkspaceTemplatePath
				: kind == "long" ? Path.Combine(root, new string('w', 201 - root.Length))
				: Path.Combine(root, "a;b");
			Directory.CreateDirectory(folder);

			RunAnswering(() => WorkspaceManager.Instance.NewWorkspace(folder, null));

			Assert.Equal(ResourceService.GetString(messageKey), WorkspaceManager.Instance.CmdLineError);
			// Each refusal shows msg_db_restore as its only message box, while CmdLineError holds
			// the specific reason, and no knvws.xml is written.
			Assert.Equal(new[] { ResourceService.GetString("msg_db_restore") }, messages);
			Assert.False(File.Exists(Path.Combine(folder, "knvws.xml")));
			Assert.False(WorkspaceManager.WS_LOADED);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Load_AddsManagementTypeToAnOutdatedDatabase(bool anotherTableHasIt)
		{
			string folder = NewWorkspaceFolder("ws");
			Close();
			using (FbConnection connection = Open(folder))
			{
				// Dropping the column makes the database outdated. In the true case ACC_OTHER
				// keeps a MANAGEMENT_TYPE column, showing that a column in another table does not
				// stop the load from adding it to ACC_DEVICE.
				new FbCommand("ALTER TABLE ACC_DEVICE DROP MANAGEMENT_TYPE", connection).ExecuteNonQuery();
				if (anotherTableHasIt)
				{
					new FbCommand("CREATE TABLE ACC_OTHER (MANAGEMENT_TYPE VARCHAR(64))", connection).ExecuteNonQuery();
				}
			}
			Assert.False(HasManagementType(folder));

			Assert.Null(Launch(folder));

			Assert.True(WorkspaceManager.WS_LOADED);
			Close();
			Assert.True(HasManagementType(folder));
		}

		[Theory]
		[InlineData("../escaped.txt", "1.0", "Invalid entry in the import file: ../escaped.txt", "msg_import_ws_fail")]
		[InlineData(null, "1.1", "The imported workspace data version is not compatible...", "msg_import_ws_invalid_dataversion")]
		public void Import_RefusesKvx(string extraEntry, string dataVersion, string message, string messageKey)
		{
			string kvx = Path.Combine(root, "import.kvx");
			WriteKvx(kvx, extraEntry, dataVersion);
			string target = Path.Combine(root, "target");
			Directory.CreateDirectory(target);
			BackgroundWorker worker = new BackgroundWorker();
			worker.WorkerReportsProgress = true;

			// Import itself refuses with an ExportImportException carrying the expected message.
			ExportImportException refused = Assert.Throws<ExportImportException>(() => ExportImportAPI.Instance.Import(kvx, target, worker, 10, 95));

			Assert.Equal(message, refused.Message);
			// IsImportWorkspaceFileValid rejects the archive with the bad entry name but accepts
			// the one whose only fault is the data version.
			Assert.Equal(extraEntry == null, ImportWorkspace.Instance.IsImportWorkspaceFileValid(kvx));
			RunAnswering(() => WorkspaceManager.Instance.NewWorkspace(target, kvx));
			Assert.Equal(new[] { ResourceService.GetString(messageKey) }, messages);
			// No file escaped the target folder.
			Assert.False(File.Exists(Path.Combine(target, "escaped.txt")));
		}

		#endregion
	}
}
