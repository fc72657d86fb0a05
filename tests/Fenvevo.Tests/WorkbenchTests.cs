/*
 * Each test builds the main window from the Workspace and Workbench activators, which are loaded
 * once from the dist add-ins, and points it at a new empty workspace in a temp folder. The
 * window's private handlers and quick-view jobs are driven through reflection, and a timer closes
 * any dialogs they open. The tests then check tree names, condition outcomes and what was saved to
 * the workspace. State is shared across tests: the static list of windows made, the lazily built
 * activators, and the window's static instance, which is cleared before each new window. Dispose
 * then hides tray icons and closes what is left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Workbench;
using Fenvevo.Core.Workspace;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// The main window: its start through LaunchPad and the activators, the quick-view jobs, the
	/// condition evaluators and the name checks of a renamed quick view.
	/// </summary>
	public class WorkbenchTests : IDisposable
	{
		#region Set-up

		/// <summary>Closes the window a test leaves open (an open tray icon must not outlive the display).</summary>
		public void Dispose()
		{
			// Every window made gets its tray icon hidden, even one already disposed by the test;
			// only those still open are closed.
			foreach (WorkbenchForm form in made)
			{
				((NotifyIcon)typeof(WorkbenchForm).GetField("sysTray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Visible = false;
				if (!form.IsDisposed)
				{
					form.Close();
				}
			}
			// The list is static, so clearing it keeps the next test's Dispose from handling these
			// windows again.
			made.Clear();
		}

		/// <summary>
		/// Every window a test creates is added here so Dispose can clean it up.
		/// </summary>
		private static readonly List<WorkbenchForm> made = new List<WorkbenchForm>();

		/// <summary>
		/// This one empty argument map is handed to Initialize, Start and BeginLaunch.
		/// </summary>
		private static readonly Dictionary<string, string[]> noArgs = new Dictionary<string, string[]>();

		/// <summary>
		/// The add-ins of the laid-out dist/ folder, loaded once; the activators of the Workspace and
		/// Workbench add-ins (the ones the main window rests on) are made from the tree.
		/// </summary>
		private static readonly Lazy<List<IActivator>> activators = new Lazy<List<IActivator>>(() =>
		{
			// The repository root is taken as the nearest ancestor of the test binaries that holds
			// build.sh; dist/addins is found under it.
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "build.sh")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			// The core services start with a new empty temp folder as their config folder.
			CoreStartup coreStartup = new CoreStartup("FenvevoWorkbenchTests");
			coreStartup.ConfigDirectory = NewFolder();
			coreStartup.StartCoreServices();
			// The activators and the window are to run in windowed mode; one test switches this to
			// command-line mode for a moment.
			Configuration.CommandLine = false;
			// The add-in tree is process-wide, so the add-ins are added only when no Workbench
			// add-in is loaded yet.
			if (!AddInTree.AddIns.Any(a => a.Name == "Workbench"))
			{
				coreStartup.AddAddInsFromDirectory(Path.Combine(dir, "dist", "addins"));
			}
			// For each of the two add-ins, the object created is the class named by the first node
			// under /Fenvevo/Activators.
			List<IActivator> list = AddInTree.AddIns.Where(a => a.Name == "Workspace" || a.Name == "Workbench")
				.Select(a => (IActivator)a.CreateObject(a.Paths["/Fenvevo/Activators"][0].Properties["class"])).ToList();
			// Initialize runs once, on the first read of activators.Value.
			list.ForEach(a => a.Initialize(noArgs));
			return list;
		});

		private static string NewFolder()
		{
			// The "N" format gives 32 hex digits without dashes, so each call gets its own folder.
			string dir = Path.Combine(Path.GetTempPath(), "fenvevo-wb-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Points the program at an empty workspace folder (its knvws.xml only), marked loaded so
		/// that the window fills its trees without asking.
		/// </summary>
		private static void UseWorkspace(string dir)
		{
			// The property and Configuration are pointed at the folder before LoadWorkspace reads
			// it; only after that is the workspace flagged as loaded.
			PropertyService.Set("workspace.dir", dir);
			Configuration.WorkspaceDirectory = dir;
			Configuration.LoadWorkspace();
			WorkspaceManager.WS_LOADED = true;
		}

		/// <summary>
		/// A new main window on this thread (the activator's single instance is made again) on a
		/// workspace, not shown yet.
		/// </summary>
		private static WorkbenchForm NewWorkbench(string workspace)
		{
			// The value is read only to force the one-time add-in loading before the workspace is
			// set.
			List<IActivator> unused = activators.Value;
			UseWorkspace(workspace);
			// With the static instance cleared, InitializeWorkbench makes a new window instead of
			// returning one an earlier test closed.
			typeof(WorkbenchForm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			WorkbenchForm.InitializeWorkbench();
			made.Add(WorkbenchForm.Instance);
			return WorkbenchForm.Instance;
		}

		/// <summary>A new main window, shown on a workspace.</summary>
		private static WorkbenchForm ShowWorkbench(string workspace)
		{
			WorkbenchForm form = NewWorkbench(workspace);
			form.Show();
			// This lets the window's show-time handlers run before the test goes on.
			Application.DoEvents();
			return form;
		}

		private static TreeView Tree(WorkbenchForm form, string name)
		{
			return (TreeView)typeof(WorkbenchForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private static void Call(WorkbenchForm form, string handler, object args)
		{
			// The window itself is passed as the sender, as an event would pass it.
			typeof(WorkbenchForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, args });
			Application.DoEvents();
		}

		/// <summary>Runs one of the window's internal quick-view jobs.</summary>
		private static void Job(WorkbenchForm form, string job)
		{
			// The jobs take no parameters.
			typeof(WorkbenchForm).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
		}

		/// <summary>Nothing when the named condition holds, else the action its evaluator chose.</summary>
		private static string Evaluate(string name, object caller)
		{
			// When the condition fails, Action holds what its evaluator chose, for example
			// Disable, and that is returned as text.
			Condition condition = new Condition(name, null);
			return condition.IsValid(caller) ? "Nothing" : condition.Action.ToString();
		}

		/// <summary>Runs <paramref name="action"/> and closes the message boxes it shows; gives their number.</summary>
		private static int ClosingMessageBoxes(Action action)
		{
			int count = 0;
			// The Windows Forms timer ticks only while a message loop runs, and a modal message
			// box runs one. So every 200 ms during action, each open form that is not a main
			// window is counted and closed.
			using (Timer timer = new Timer())
			{
				timer.Interval = 200;
				timer.Tick += delegate
				{
					// The open forms are copied first, because closing a form changes
					// Application.OpenForms during the loop.
					foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
					{
						if (!(open is WorkbenchForm))
						{
							count++;
							open.Close();
						}
					}
				};
				timer.Start();
				action();
			}
			return count;
		}

		private static List<string> Names(TreeNodeCollection nodes)
		{
			List<string> names = new List<string>();
			foreach (TreeNode node in nodes)
			{
				names.Add(((QuickView)node.Tag).ViewName);
				// The names are depth-first and include paths: a folder "New Folder" holding "New
				// View" gives "New Folder", then "New Folder/New View".
				names.AddRange(Names(node.Nodes).Select(n => ((QuickView)node.Tag).ViewName + "/" + n));
			}
			return names;
		}

		#endregion

		#region Jobs

		[Fact]
		public void GuiStartRunsTheWorkbenchLauncherUntilTheWindowCloses()
		{
			List<IActivator> unused = activators.Value;
			UseWorkspace(NewFolder());
			typeof(WorkbenchForm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// Starting the activators with the instance cleared creates the window that is picked
			// up below.
			activators.Value.ForEach(a => a.Start(noArgs));
			WorkbenchForm form = WorkbenchForm.Instance;
			made.Add(form);
			List<string> menus = null;
			string title = null;
			// The handler reads the menus and title once the window is shown. It then queues Close
			// with BeginInvoke, so the close runs after the Shown handler returns.
			form.Shown += delegate
			{
				menus = form.Controls.OfType<MenuStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.AccessibleName).ToList();
				title = form.Text;
				form.BeginInvoke(new MethodInvoker(form.Close));
			};

			new LaunchPad().BeginLaunch(noArgs);

			// The window is already disposed when BeginLaunch returns, which shows that the launch
			// lasted until the window closed.
			Assert.True(form.IsDisposed);
			Assert.Equal(new[] { "File", "Edit", "View", "Tools", "Help" }, menus);
			Assert.Equal(form.ApplicationName + " - General", title);
		}

		[Fact]
		public void QuickViewsAreMadeMovedDeletedAndRestored()
		{
			string workspace = NewFolder();
			WorkbenchForm form = ShowWorkbench(workspace);
			TreeView tree = Tree(form, "tvQuickView");
			Assert.Equal("Device|DeviceInfo_MV_General", form.ActiveManagerView.ViewId);

			ClosingMessageBoxes(() =>
			{
				Job(form, "AddQuickViewFolder");
				// The selection is cleared so the new view goes to the root and not into the
				// folder just added.
				tree.SelectedNode = null;
				form.AddQuickView(QuickView.QV_TYPE_DYNAMIC);
				form.AddQuickView(QuickView.QV_TYPE_MANUAL);
				Job(form, "DuplicateQuickView");
				Application.DoEvents();
			});
			// Folders first, then the manual views, then the dynamic ones.
			Assert.Equal(new[] { "New Folder", "Copy of New View (2)", "New View (2)", "New View" }, Names(tree.Nodes));

			// Drag "New View" onto the folder, then delete the copy.
			TreeNode folder = tree.Nodes[0];
			// By the order asserted above, index 3 is "New View", the dynamic view.
			TreeNode view = tree.Nodes[3];
			// DragEventArgs carries screen coordinates, so a point 5 pixels inside the folder's
			// bounds is converted to screen space.
			System.Drawing.Point drop = tree.PointToScreen(new System.Drawing.Point(folder.Bounds.X + 5, folder.Bounds.Y + 5));
			Call(form, "tvQuickView_DragDrop", new DragEventArgs(new DataObject(view), 0, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.Move));
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Copy of New View (2)");
			Job(form, "DeleteQuickView");
			Assert.Equal(new[] { "New Folder", "New Folder/New View", "New View (2)" }, Names(tree.Nodes));

			// The moved view is selected before closing, so the reopened window can be checked for
			// restoring that selection.
			tree.SelectedNode = tree.Nodes[0].Nodes[0];
			form.Close();
			form = ShowWorkbench(workspace);
			tree = Tree(form, "tvQuickView");
			Assert.Equal(new[] { "New Folder", "New Folder/New View", "New View (2)" }, Names(tree.Nodes));
			Assert.Equal("New View", form.SelectedQuickView.ViewName);

			// Dropped on the "Quick Views" title, the folder's view goes to the root and stays there.
			Call(form, "lblQuickView_DragDrop", new DragEventArgs(new DataObject(tree.Nodes[0].Nodes[0]), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
			form.Close();
			form = ShowWorkbench(workspace);
			tree = Tree(form, "tvQuickView");
			Assert.Equal(new[] { "New Folder", "New View (2)", "New View" }, Names(tree.Nodes));

			// A folder whose parent folder is gone comes back at the root.
			tree.SelectedNode = tree.Nodes[0];
			ClosingMessageBoxes(() =>
			{
				Job(form, "AddQuickViewFolder");
				Application.DoEvents();
			});
			// The new subfolder's id is kept, so its saved ParentFolder can be set below to an id
			// the reopened tree does not find.
			string orphan = ((QuickView)tree.Nodes[0].Nodes[0].Tag).ViewID;
			form.Close();
			// The workspace is reloaded after the window has closed and saved it, so the edit is
			// made to what was saved.
			UseWorkspace(workspace);
			Configuration.WorkspaceProperty.Get<Properties>(orphan, null)["ParentFolder"] = "QVF99";
			Configuration.SaveWorkspace();
			form = ShowWorkbench(workspace);
			Assert.Equal(new[] { "New Folder", "New Folder (2)", "New View (2)", "New View" }, Names(Tree(form, "tvQuickView").Nodes));
			form.Close();
		}

		[Fact]
		public void CommandLineRunLeavesTheWorkspacesQuickViewsAtExit()
		{
			string workspace = NewFolder();
			WorkbenchForm form = ShowWorkbench(workspace);
			ClosingMessageBoxes(() =>
			{
				form.AddQuickView(QuickView.QV_TYPE_DYNAMIC);
				Application.DoEvents();
			});
			form.Close();
			// This flag is process-wide and the lazy loader sets it only once, so finally puts it
			// back for later tests.
			Configuration.CommandLine = true;
			try
			{
				// The activator makes the window in command-line mode too; it is never shown.
				Call(NewWorkbench(workspace), "Application_ApplicationExit", EventArgs.Empty);
			}
			finally
			{
				Configuration.CommandLine = false;
			}

			UseWorkspace(workspace);
			// The one dynamic view added above must be saved as a count of 1 by the exit handler.
			Assert.Equal(1, Configuration.WorkspaceProperty.Get<int>("QVCount"));
		}

		/// <summary>
		/// Closing the window removes its tray icon; left to its finalizer, the icon holds the
		/// program's exit on X.
		/// </summary>
		[Fact]
		public void ClosingTheWindowDisposesItsTrayIcon()
		{
			WorkbenchForm form = ShowWorkbench(NewFolder());
			bool disposed = false;
			((NotifyIcon)typeof(WorkbenchForm).GetField("sysTray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Disposed += (sender, e) => disposed = true;
			form.Close();
			Assert.True(disposed);
		}

		#endregion

		#region Rules

		/// <summary>
		/// A name longer than 64 characters, with one of @.,!/\&lt;&gt;, already used (in any case)
		/// or empty is refused with a message; a new one is taken.
		/// </summary>
		[Theory]
		[InlineData("12345678901234567890123456789012345678901234567890123456789012345", false)]
		[InlineData("1234567890123456789012345678901234567890123456789012345678901234", true)]
		[InlineData("a/b", false)]
		[InlineData("new folder", false)]
		[InlineData("", false)]
		[InlineData("Sales", true)]
		public void RenameChecksTheName(string name, bool taken)
		{
			// "New View" is renamed below. The folder made here is named "New Folder", so "new
			// folder" fails as a case-insensitive duplicate, and the 65-character name fails by
			// exceeding 64.
			WorkbenchForm form = ShowWorkbench(NewFolder());
			TreeView tree = Tree(form, "tvQuickView");
			ClosingMessageBoxes(() =>
			{
				Job(form, "AddQuickViewFolder");
				tree.SelectedNode = null;
				form.AddQuickView(QuickView.QV_TYPE_DYNAMIC);
				Application.DoEvents();
			});
			TreeNode node = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "New View");
			// The same event args are kept, so CancelEdit can be read after the handler has run.
			NodeLabelEditEventArgs e = new NodeLabelEditEventArgs(node, name);

			int messages = ClosingMessageBoxes(() => Call(form, "tvQuickView_AfterLabelEdit", e));
			form.Close();

			Assert.Equal(taken ? 0 : 1, messages);
			Assert.Equal(!taken, e.CancelEdit);
			Assert.Equal(taken ? name : "New View", ((QuickView)node.Tag).ViewName);
		}

		/// <summary>
		/// The evaluators on a window with a folder and a view in its quick-view tree: the selection
		/// and focus give Nothing, Disable or Exclude.
		/// </summary>
		[Theory]
		[InlineData("none", "tvQuickView", "SelectedQV Disable|SelectedQVF Exclude|SelectedQVDisable Disable|Renameable Disable|AddDQV Nothing|DeleteView Exclude|DeleteFolder Exclude")]
		[InlineData("folder", "tvQuickView", "SelectedQV Exclude|SelectedQVF Nothing|SelectedQVDisable Disable|Renameable Nothing|SelectMQV Disable|DeleteView Exclude|DeleteFolder Nothing")]
		[InlineData("manual", "tvQuickView", "SelectedQV Nothing|SelectedQVF Exclude|SelectMQV Nothing|SelectDQV Disable|AddDQV Disable|UpdateQV Disable|DeleteView Nothing|DeleteFolder Exclude")]
		[InlineData("dynamic", "tvMgnView", "SelectDQV Nothing|AddDQV Nothing|RemoveFromView Disable|ActiveMV Nothing|SelectedMV Disable|CutCopy Disable|Paste Disable|NotEmptyDisplay Disable|SingleSelect Disable|Select Disable|Invisible Exclude|Disable Disable")]
		public void EvaluatorsFollowTheSelectionAndFocus(string selected, string focused, string expected)
		{
			WorkbenchForm form = ShowWorkbench(NewFolder());
			TreeView tree = Tree(form, "tvQuickView");
			ClosingMessageBoxes(() =>
			{
				Job(form, "AddQuickViewFolder");
				tree.SelectedNode = null;
				form.AddQuickView(QuickView.QV_TYPE_MANUAL);
				tree.SelectedNode = null;
				form.AddQuickView(QuickView.QV_TYPE_DYNAMIC);
				Application.DoEvents();
			});
			// These numbers are the ViewType values of a folder, a dynamic view and a manual view;
			// each type appears once at the root.
			Dictionary<string, int> types = new Dictionary<string, int> { { "folder", 0 }, { "dynamic", 1 }, { "manual", 2 } };
			if (selected != "none")
			{
				tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((QuickView)n.Tag).ViewType == types[selected]);
			}
			// The focus decides which tree's conditions apply. DoEvents lets the focus change take
			// effect before the evaluators run.
			Tree(form, focused).Focus();
			Application.DoEvents();
			if (selected == "none")
			{
				// The selection is cleared after the focus is set, since giving a tree focus can
				// select a node in it.
				tree.SelectedNode = null;
			}

			try
			{
				foreach (string pair in expected.Split('|'))
				{
					string[] parts = pair.Split(' ');
					// Evaluate is called a second time only to build the failure message.
					Assert.True(parts[1] == Evaluate(parts[0], form), pair + " gave " + Evaluate(parts[0], form));
				}
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void EvaluatorsNeedALoadedWorkspace()
		{
			WorkbenchForm form = ShowWorkbench(NewFolder());
			// The private flag is cleared, so the window acts as if no workspace were loaded.
			typeof(WorkbenchForm).GetField("bWorkspaceLoaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
			foreach (string pair in "WorkspaceLoaded Disable|ActiveMV Disable|SelectedQV Exclude|SelectedQVF Exclude|DeleteFolder Exclude|DeleteView Disable|Renameable Disable".Split('|'))
			{
				string[] parts = pair.Split(' ');
				Assert.True(parts[1] == Evaluate(parts[0], form), pair + " gave " + Evaluate(parts[0], form));
			}
			form.Close();
			typeof(WorkbenchForm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// With no window instance and a null caller, WorkspaceLoaded still gives Disable.
			Assert.Equal("Disable", Evaluate("WorkspaceLoaded", null));
		}

		#endregion

		#region The Help menu

		[Fact]
		public void AboutShowsTheProductVersion()
		{
			List<IActivator> unused = activators.Value;
			string version = null;
			OptionsTests.Answering(new AboutCommand().Run, about =>
			{
				// The handler reads the version label from the About dialog, then closes it.
				version = OptionsTests.Get<Label>(about, "lblVersion").Text;
				about.Close();
			});

			Assert.Equal(String.Format(ResourceService.GetString("about_version"), Fenvevo.Versioning.VersionProvider.AssemblyInformationalVersion), version);
		}

		[Fact]
		public void DataCollectionChoiceIsKeptAcrossStartsAndTheEntryFollowsTheSwitch()
		{
			List<IActivator> unused = activators.Value;
			OptionsTests.Answering(new DataCollectionCommand().Run, dialog =>
			{
				OptionsTests.Get<RadioButton>(dialog, "radioYes").PerformClick();
				OptionsTests.Get<Button>(dialog, "btnOk").PerformClick();
			});
			// Loading the properties again means the flag checked next comes from what was saved,
			// not from memory.
			PropertyService.Load();

			Assert.True(Fenvevo.Core.Services.DataCollection.DataCollectionCtrl.Instance.DataCollectionFlag);
			// Under Mono root counts as an administrator, who may change the choice.
			Assert.Equal("Nothing", Evaluate("DataCollectionState", null));
			PropertyService.Set("DataCollectionInActive", true);
			Assert.Equal("Exclude", Evaluate("DataCollectionState", null));
			// Properties are process-wide, so the switch is turned back off for later tests.
			PropertyService.Set("DataCollectionInActive", false);
		}

		[Fact]
		public void OmniBoxWarnsOutsideTheDeviceViews()
		{
			WorkbenchForm form = ShowWorkbench(NewFolder());

			// One warning box is expected each time.
			Assert.Equal(1, ClosingMessageBoxes(() => new OmniBoxCommand().Run()));
			// With no active view it warns the same, and Search does nothing.
			form.ActiveManagerView = null;
			Assert.Equal(1, ClosingMessageBoxes(() => new OmniBoxCommand().Run()));
			new FindCommand().Run();
			form.Close();
		}

		[Fact]
		public void HelpGoesToTheActiveViewElseToTheProgramsHelpFileAtTheWorkbenchTopic()
		{
			WorkbenchForm form = ShowWorkbench(NewFolder());
			object helped = null;
			// The sender of F1Pressed is recorded, so the test can tell whether the active view
			// was asked for help.
			form.F1Pressed += (sender, e) => helped = sender;

			new HelpCommand().Run();
			form.Close();

			Assert.Same(form.ActiveManagerView, helped);
			// The expected path is StartupPath with a backslash-separated help folder appended as
			// is.
			Assert.Equal(Application.StartupPath + @"\help\fenvevo.chm", form.HelpFilePath);
			Assert.True(form.IsHelpFileENorJA);
			Assert.Equal(HelpTopicTitles.NewTopicTitles.MenuCommands_Workbench, HelpTopicTitles.GetNewTopicTitle("MenuCommands_Workbench"));
			Assert.Equal(HelpTopicTitles.NewTopicTitles.MenuCommands_Workbench, HelpTopicTitles.GetNewTopicTitle("NoSuchScreen"));
		}

		[Fact]
		public void NotificationLinkOpensTheOnlinePageForOemBuildsOnly()
		{
			List<IActivator> unused = activators.Value;
			string bin = NewFolder();
			string called = Path.Combine(bin, "called");
			// A fake xdg-open placed first on PATH writes its arguments to the file "called", so
			// the URL that OnlineCommand opens can be read back.
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + called + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			try
			{
				new OnlineCommand().Run();
				// The fake runs in its own process, so the test polls for its file, up to 50 times
				// 100 ms, about 5 seconds.
				for (int i = 0; i < 50 && !File.Exists(called); i++)
				{
					System.Threading.Thread.Sleep(100);
				}
			}
			finally
			{
				// PATH is process-wide, so it is restored even when the command throws.
				Environment.SetEnvironmentVariable("PATH", path);
			}

			Assert.Equal("http://" + ResourceService.GetString("online"), File.ReadAllText(called).Trim());
			Assert.Equal("Exclude", Evaluate("Oem", null));
		}

		#endregion
	}
}
