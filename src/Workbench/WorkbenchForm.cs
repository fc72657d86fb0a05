/*
 * Runs the main window: a left pane holds a tree of saved quick views and folders above a tree of
 * features and their manager views, and a right pane shows the active manager view's content
 * control. The constructor builds the menus, feature nodes and manager views from the add-in tree.
 * Once the form is shown, a loaded workspace fills the quick view tree from its properties,
 * reselects the last view and starts the autostart activators. Selecting in either tree sets
 * activeManagerView and swaps its content in, clearing the other tree's selection. Closing, hiding
 * or exiting writes layout, last view, folders and views back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using ICSharpCode.Core;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Splash;
using Fenvevo.Core.Services.Messaging;
using Fenvevo.Core.Workspace;
using System.Resources;
using Fenvevo.Core.Common.Localization;

using log4net;
using System.Net;
using System.Text.RegularExpressions;
using Fenvevo.Core.LoggingManager;
using System.Runtime.InteropServices;

using Fenvevo.Core.Proxy;

namespace Fenvevo.Core.Workbench
{
    /// <summary>
    /// This Class Invokes the methods of Loading Workspace,
    /// Loading Menus and Features, and other Autorun Plugins after the WorkbenchForm Loaded
    /// </summary>
    public sealed class WorkbenchForm : Form
    {
        #region internal fields

        /// <summary>
        /// Shared log for this class. Several catch blocks write to it only when debug is enabled,
        /// so at other levels their exceptions pass without any record.
        /// </summary>
        internal static  ILog logger = LogManager.GetLogger("fenvevo.log");
        // Fixed featrue node ID's DO NOT CHANGE!!!
		private const string DEF_DEV_MGR_VIEW_ID = "Device|DeviceInfo_MV_General";
		/// <summary>
		/// The default device view id above and this one use the 'feature|view' form that
		/// FindFeatureNode and AddQV split on. UpdateUIByCurWorkspace falls back to the device
		/// view, then to this account view, when no last view is stored.
		/// </summary>
		private const string DEF_ACC_MGR_VIEW_ID = "Account|AccountInfo_MV_Accounting_Devices";
        /// <summary>
        /// Compared with the raw names in Configuration.FeaturesInstalled and with the part of a
        /// manager view id before '|'. The device feature node goes first in the manager tree, and
        /// device quick views go first among views.
        /// </summary>
        private const string FEATURE_DEVICE = "Device";
        /// <summary>
        /// Key of the property set that may hold an UpdateSite entry. GetRemoteXMLVersion falls
        /// back to a built-in site when the set or the entry is missing or empty.
        /// </summary>
        private const string PROPERTY_NAME = "UPDATE_SETTINGS_PROPERTY";

        #endregion

        #region private fields

        /// <summary>
        /// Common localized strings: feature display names, help file paths and shared warning
        /// texts.
        /// </summary>
        private ResourceManager commonResources;
        /// <summary>
        /// The single form created by InitializeWorkbench; null until then.
        /// </summary>
        private static WorkbenchForm instance = null;

        /// <summary>application name string</summary>
        private string sApplicationName;

        /// <summary>
        /// These four defaults are replaced from resources in the constructor. The '1' variants are
        /// format templates whose {0} receives a counter from GenerateQuickViewName; e.g. 'New View
        /// ({0})' gives 'New View (2)'.
        /// </summary>
        private string sDefQuickViewName = "New View";
        private string sDefQuickViewName1 = "New View ({0})";
        private string sDefQuickViewFolderName = "New Folder";
        private string sDefQuickViewFolderName1 = "New Folder ({0})";

        /// <summary>
        /// Templates for duplicate names. In the first, {0} takes the source name. The second is
        /// formatted twice: first with {0} kept for the counter and the source name in {1}, e.g.
        /// 'Copy ({0}) of Sales', then with the counter, e.g. 'Copy (2) of Sales'.
        /// </summary>
        private string sDefDuplicateName = "Copy of {0}";
        private string sDefDuplicateName1 = "Copy ({0}) of {1}";

        /// <summary>
        /// Where the mouse went down in the quick view tree. (-1, -1) means no button is held, and
        /// MouseMove checks this before starting a drag.
        /// </summary>
        private Point pntQVMouseDown = new Point(-1, -1);

        /// <summary>
        /// bQVDragging is set while a quick view node is being dragged, so MouseMove does not start
        /// a second drag. bLVDragging is set in DragOver while a list of items from a manager view
        /// is over a manual quick view, and the quick view tree's select handlers ignore events
        /// while it is set.
        /// </summary>
        private bool bQVDragging = false;
        private bool bLVDragging = false;
        /// <summary>
        /// The one node painted LightSteelBlue as the current drop target. It is reset to the tree
        /// background when the target changes, the drag leaves or the drop happens.
        /// </summary>
        private TreeNode tvNodeDragOverHighlight;

        /// <summary>
        /// Built from the add-in tree in LoadMenus. The folder menu is attached to each folder
        /// node; the view menu is shown by NodeMouseClick on a right click.
        /// </summary>
        private ContextMenuStrip cmenuQuickView;
        private ContextMenuStrip cmenuQuickViewFolder;

        /// <summary>
        /// Map a manager view id to its index in imglstAll for the manual, dynamic and default
        /// images. BuildImageList fills them and node creation reads them, so a view id missing
        /// from them makes the unboxing cast throw.
        /// </summary>
        private Hashtable manualViewImageTable = new Hashtable();
        private Hashtable dynamicViewImageTable = new Hashtable();
        private Hashtable defaultViewImageTable = new Hashtable();

        /// <summary>
        /// The manager view whose content is in the right pane. Either tree's AfterSelect sets it,
        /// and menu actions, F1 and drops use it.
        /// </summary>
        private IManagerView activeManagerView;

        /// <summary>
        /// Set true only after UpdateUIOnLoadedWS fills the trees from a valid workspace; any
        /// failure there sets it back to false.
        /// </summary>
        private bool bWorkspaceLoaded = false;

        /// <summary>delegate for UpdateUIByProperies</summary>
        public delegate void UpdateUIByPropertiesDelegate(Properties propWorkbench);

        /// <summary>delegate for UpdateUI</summary>
        public delegate void UpdateUIDelegate();

        // main workbench form states backup
        private bool workbenchShown = false;
        /// <summary>
        /// Window size, state and panel sizes from the last resize handlers. Zero means not yet
        /// recorded, and the width and height tests in WorkbenchForm_SizeChanged then treat it as
        /// no previous size.
        /// </summary>
        private int nLastMainWndWidth = 0;
        private int nLastMainWndHeight = 0;
        private int nLastRightPnlWidth = 0;
        private int nLastLeftPnl2Height = 0;
        private FormWindowState staLastMainWndState = FormWindowState.Normal;

        /// <summary>
        /// Set by ClearManagerViewSelection so that tvMgnView_BeforeSelect cancels the next
        /// programmatic selection of a view node. A mouse or keyboard selection, or
        /// SelectManagerViewByTreeNode, clears it.
        /// </summary>
        private bool bClearManagerView = false;
        /// <summary>
        /// When set, the next manager view selection only highlights the node and updates the title
        /// and active view; the content is not closed or switched. AfterSelect resets it.
        /// </summary>
        private bool bHighlightManagerViewOnly = false;

        /// <summary>
        /// Paths gathered by ParsePath. The list is appended to and not reset in this code, and the
        /// update check searches it for the versioning assembly.
        /// </summary>
        private List<string> AllFiles = new List<string>();
        /// <summary>
        /// Parent of the current directory; the root that the update check scans.
        /// </summary>
        private string oldViewerPath;

        // designer controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer spcMain;
        private System.Windows.Forms.NotifyIcon sysTray;
        private System.Windows.Forms.ContextMenuStrip cmenuSysTray;
        private System.Windows.Forms.ToolStripMenuItem miSysTrayRestore;
        private System.Windows.Forms.ToolStripMenuItem miSysTrayExit;
        private System.Windows.Forms.SplitContainer spcLeft;
        private System.Windows.Forms.TreeView tvQuickView;
        private System.Windows.Forms.TreeView tvMgnView;
        private System.Windows.Forms.Panel pnlQuickView;
        private System.Windows.Forms.Label lblQuickView;
        private System.Windows.Forms.Panel pnlMgnView;
        private System.Windows.Forms.Label lblMgnView;
        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ImageList imglstAll;
        private System.Windows.Forms.ImageList imglstMV;
        private System.Windows.Forms.ToolStripStatusLabel sbitemGeneral;
        private System.Windows.Forms.ToolStripStatusLabel sbitemView;
        private System.Windows.Forms.ToolStrip tbQuickView;
        private System.Windows.Forms.ToolStripDropDownButton toolQuickView;
        private System.Windows.Forms.ImageList imglstBtn;
        private System.Windows.Forms.ToolStripDropDownButton toolQV;
        private System.Windows.Forms.ToolStripStatusLabel sbMsg;
        private System.Windows.Forms.Panel pnlQvImage;
        private System.Windows.Forms.StatusStrip stbMain;

        #endregion


        #region public properties

        /// <summary>the single Workbench Form instance</summary>
        public static WorkbenchForm Instance
        {
            get { return instance; }
        }

        /// <summary>flag indicating whether Workbench Form is shown</summary>
        public bool WorkbenchShown
        {
            get { return workbenchShown; }
        }

        /// <summary>the name of application</summary>
        public string ApplicationName
        {
            get { return sApplicationName; }
        }

        /// <summary>The full path name of Help file the Workbench</summary>
        public string HelpFilePath
        {
            get
            {
                // The startup path and the resource string are joined with no separator added, so
                // the resource value must begin with one. OEM mode reads its own resource key.
                if (Configuration.Oem)
				{
					return Application.StartupPath + commonResources.GetString("help_path_oem");
				}
				return Application.StartupPath + commonResources.GetString("help_path");
            }
        }

        public bool IsHelpFileENorJA
        {
            get
            {
                // True when the help path contains any of the four listed file names. The match is
                // a case-sensitive substring test on the whole path.
                if (HelpFilePath.Contains("fenvevo.chm") || HelpFilePath.Contains("fenvevo_ja.chm") 
                    || HelpFilePath.Contains("npm.chm") || HelpFilePath.Contains("npm_ja.chm"))
                   return true;
                return false;
            }
        }

        /// <summary>flag indicating whether Workspace is loaded success</summary>
        public bool WorkspaceLoaded
        {
            get { return bWorkspaceLoaded; }
        }

        /// <summary>the selected Quick View TreeNode</summary>
        public TreeNode SelectedQVNode
        {
            get
            {
                return tvQuickView.SelectedNode;
            }
        }

        /// <summary>the selected Quick View</summary>
        public QuickView SelectedQuickView
        {
            get
            {
                TreeNode tn = tvQuickView.SelectedNode;
                if (tn == null)
                {
                    return null;
                }
                // The 'as' cast gives null for a node whose Tag is not a QuickView.
                return tn.Tag as QuickView;
            }
        }

        /// <summary>the selected ManagerView</summary>
        public IManagerView SelectedManagerView
        {
            get
            {
                TreeNode tn = tvMgnView.SelectedNode;
                if (tn == null)
                {
                    return null;
                }
                return tn.Tag as IManagerView;
            }
        }

        /// <summary>the Active ManagerView</summary>
        public IManagerView ActiveManagerView
        {
            get { return activeManagerView; }
            set { activeManagerView = value; }
        }

        /// <summary>Whole content view</summary>
        public Control ContentView
        {
            get
            {
                // The right pane of the main splitter, where ShowContentView docks each manager
                // view's content control.
                return spcMain.Panel2;
            }
        }

        /// <summary>Get focus control</summary>
        public Control FocusControl
        {
            get
            {
                // Asks the native GetFocus for the focused window handle and maps it to a managed
                // control. A handle that belongs to no managed control maps to null.
                Control ctlFocus = null;
                IntPtr ptrFocus;
                try
                {
                    ptrFocus = GetFocus();
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    // No user32 under Mono: follow the controls that hold the focus down to the
                    // focused one (null when none has it).
                    for (ctlFocus = this; ctlFocus != null && !ctlFocus.Focused; )
                    {
                        // Picks the last child that contains the focus. When none does, inner
                        // stays null and the walk ends with null.
                        Control inner = null;
                        foreach (Control ctl in ctlFocus.Controls)
                        {
                            if (ctl.ContainsFocus)
                            {
                                inner = ctl;
                            }
                        }
                        ctlFocus = inner;
                    }
                    return ctlFocus;
                }
                // A zero handle means no window of this thread has the focus, so null is returned.
                if (ptrFocus != IntPtr.Zero)
                {
                    ctlFocus = Control.FromHandle(ptrFocus);
                }
                return ctlFocus;
            }
        }

        public bool HighlightManagerViewOnly
        {
            get { return bHighlightManagerViewOnly; }
            set { bHighlightManagerViewOnly = value; }
        }

		#endregion

		#region Constructors


		/// <summary>
		/// Default Constructor for Workbench Form
		/// </summary>
		private WorkbenchForm()
		{
            // The workbench string table is registered first so that the GetString calls below can
            // read its keys.
            ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(Core.Workbench.Resources.StringResource)));
            commonResources = Core.Common.Localization.CommonStringResourceManager.StringResourceManager;

            sDefQuickViewName = ResourceService.GetString("new_view");
            sDefQuickViewName1 = ResourceService.GetString("new_view_1");
            sDefQuickViewFolderName = ResourceService.GetString("new_folder");
            sDefQuickViewFolderName1 = ResourceService.GetString("new_folder_1");
            sDefDuplicateName = ResourceService.GetString("copy_of");
            sDefDuplicateName1 = ResourceService.GetString("copy_of_1");

			// The product name comes from the entry assembly's product attribute. A null entry
			// assembly yields an empty array and so the built-in name below.
			object[] custAttrs =
			  Assembly.GetEntryAssembly()?.GetCustomAttributes(
				  typeof(AssemblyProductAttribute), false) ?? new object[0];
			if (custAttrs.Length == 0)
			{
				// no attributes
				sApplicationName = "JALROVIK Net Viewer";
			}
			else
			{
				sApplicationName = ((AssemblyProductAttribute)custAttrs[0]).Product;
			}

			// OEM configuration replaces the name from either source with a fixed one.
			if (Configuration.Oem)  // OEM
			{
				sApplicationName = "Network Print Monitor";
			}

			// The controls exist only after this call, so every access to sysTray, the splitters
			// and the menus must come after it.
			InitializeComponent();

            // In OEM mode the tray icon is made visible and the title is set right away. Icon
            // loading errors are swallowed so the form still builds.
            if (Configuration.Oem)  // OEM
            {
                //resource loading may cause some issue, so we invoke it inside try() to make sure it can always go through
                try
                {
                    this.Icon = Core.Workbench.Resources.StringResource.oem;
                    sysTray.Icon = Core.Workbench.Resources.StringResource.oem;
                }
                catch (Exception ex)
                {

                }
                sysTray.Text = sApplicationName;
				sysTray.Visible = true;
				SetWorkbenchTitle(null);
			}

            // Minimum widths in pixels of the tree pane and the content pane;
            // WorkbenchForm_SizeChanged works against these limits.
            spcMain.Panel1MinSize = 200;
			spcMain.Panel2MinSize = 700;

			// The order matters: LoadFeatures creates the feature nodes that LoadManagerViews
			// attaches view nodes to by id prefix.
			LoadMenus();
			LoadFeatures();
			LoadManagerViews();	// Load feature manager view

			//Listen to CompleteImportWorkspace event
			EventManagerFactory.GetEventManager().AddHandler(
				"CompleteImportWorkspace", new GlobalEventHandler(this.OnCompleteImportWorkspace));

			// Add event trigger for OnApplicationIdle
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            // Session end runs the same exit handler, so logging off also saves the workspace.
            Microsoft.Win32.SystemEvents.SessionEnding += new Microsoft.Win32.SessionEndingEventHandler(this.Application_ApplicationExit);

			// Menu item states are refreshed on every idle cycle; Dispose removes this handler.
			Application.Idle += new EventHandler(OnApplicationIdle);

            PopupNotificationHandler.mainForm = this;

            // For right-to-left layouts the quick view toolbar is moved to the origin and shows
            // the drop-down arrow that the designer hides.
            if (RightToLeft == RightToLeft.Yes)
            {
                tbQuickView.Location = new Point(0, 0);
                toolQV.ShowDropDownArrow = true;
            }
        }

        /// <summary>
        /// Create the single Workbench Form instance
        /// </summary>
        public static void InitializeWorkbench()
        {
            // A second call returns without creating another form, so Instance stays the first
            // one.
            if (instance != null)
            {
                return;
            }
            logger.Debug("WorkbenchForm: Start InitializeWorkbench()");
            instance = new WorkbenchForm();
            logger.Debug("WorkbenchForm: End InitializeWorkbench()");
        }

        #endregion

        #region destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; 
        /// otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup only. The static Idle event would otherwise keep a reference to this
            // form. The context menus created in LoadMenus are not in components, so they are
            // disposed by hand.
            if (disposing)
			{
				Application.Idle -= new EventHandler(OnApplicationIdle);
				if (components != null)
				{
					components.Dispose();
				}

				if (cmenuQuickView != null)
				{
					cmenuQuickView.Dispose();
				}

				if (cmenuQuickViewFolder != null)
				{
					cmenuQuickViewFolder.Dispose();
				}

				if (sysTray != null)
				{
					sysTray.Dispose();
				}
			}

            base.Dispose(disposing);
        }

        #endregion

        #region closing

        /// <summary>
        /// Unless running from the command line, the content is closed and the workspace saved
        /// before the close goes on. When CloseContent reports false, the workspace is still saved
        /// but the close is cancelled.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!Configuration.CommandLine)
            {
                if (CloseContent())
                {
                    // SaveWorkspace only copies state into the workspace properties;
                    // Configuration.SaveWorkspace then writes them.
                    if (SaveWorkspace())
                    {
                        Configuration.SaveWorkspace();
                    }
                }
                else
                {
                    if (SaveWorkspace())
                    {
                        Configuration.SaveWorkspace();
                    }
                    e.Cancel = true;
                    return;
                }
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the quick view tree sits over the manager tree in the left split, and
        /// content goes in the right pane. imglstAll starts with only the folder image at index 0;
        /// LoadFeatures uses it for feature nodes, and BuildImageList appends after it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkbenchForm));
            this.spcMain = new System.Windows.Forms.SplitContainer();
            this.spcLeft = new System.Windows.Forms.SplitContainer();
            this.pnlQuickView = new System.Windows.Forms.Panel();
            this.pnlQvImage = new System.Windows.Forms.Panel();
            this.tbQuickView = new System.Windows.Forms.ToolStrip();
            this.toolQV = new System.Windows.Forms.ToolStripDropDownButton();
            this.lblQuickView = new System.Windows.Forms.Label();
            this.tvQuickView = new System.Windows.Forms.TreeView();
            this.imglstAll = new System.Windows.Forms.ImageList(this.components);
            this.pnlMgnView = new System.Windows.Forms.Panel();
            this.lblMgnView = new System.Windows.Forms.Label();
            this.tvMgnView = new System.Windows.Forms.TreeView();
            this.imglstMV = new System.Windows.Forms.ImageList(this.components);
            this.toolQuickView = new System.Windows.Forms.ToolStripDropDownButton();
            this.sysTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmenuSysTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miSysTrayRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.miSysTrayExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.sbitemGeneral = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbitemView = new System.Windows.Forms.ToolStripStatusLabel();
            this.stbMain = new System.Windows.Forms.StatusStrip();
            this.sbMsg = new System.Windows.Forms.ToolStripStatusLabel();
            this.imglstBtn = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spcMain)).BeginInit();
            this.spcMain.Panel1.SuspendLayout();
            this.spcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spcLeft)).BeginInit();
            this.spcLeft.Panel1.SuspendLayout();
            this.spcLeft.Panel2.SuspendLayout();
            this.spcLeft.SuspendLayout();
            this.pnlQuickView.SuspendLayout();
            this.pnlQvImage.SuspendLayout();
            this.tbQuickView.SuspendLayout();
            this.pnlMgnView.SuspendLayout();
            this.cmenuSysTray.SuspendLayout();
            this.stbMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // spcMain
            // 
            resources.ApplyResources(this.spcMain, "spcMain");
            this.spcMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spcMain.Name = "spcMain";
            // 
            // spcMain.Panel1
            // 
            this.spcMain.Panel1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.spcMain.Panel1.Controls.Add(this.spcLeft);
            resources.ApplyResources(this.spcMain.Panel1, "spcMain.Panel1");
            // 
            // spcMain.Panel2
            // 
            this.spcMain.Panel2.BackColor = System.Drawing.Color.White;
            this.spcMain.Panel2.SizeChanged += new System.EventHandler(this.spcMain_Panel2_SizeChanged);
            // 
            // spcLeft
            // 
            this.spcLeft.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            resources.ApplyResources(this.spcLeft, "spcLeft");
            this.spcLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spcLeft.Name = "spcLeft";
            // 
            // spcLeft.Panel1
            // 
            this.spcLeft.Panel1.BackColor = System.Drawing.Color.White;
            this.spcLeft.Panel1.Controls.Add(this.pnlQuickView);
            this.spcLeft.Panel1.Controls.Add(this.tvQuickView);
            // 
            // spcLeft.Panel2
            // 
            this.spcLeft.Panel2.BackColor = System.Drawing.Color.White;
            this.spcLeft.Panel2.Controls.Add(this.pnlMgnView);
            this.spcLeft.Panel2.Controls.Add(this.tvMgnView);
            this.spcLeft.Panel2.SizeChanged += new System.EventHandler(this.spcLeft_Panel2_SizeChanged);
            // 
            // pnlQuickView
            // 
            this.pnlQuickView.AllowDrop = true;
            this.pnlQuickView.BackColor = System.Drawing.Color.SteelBlue;
            this.pnlQuickView.Controls.Add(this.pnlQvImage);
            this.pnlQuickView.Controls.Add(this.lblQuickView);
            resources.ApplyResources(this.pnlQuickView, "pnlQuickView");
            this.pnlQuickView.Name = "pnlQuickView";
            // 
            // pnlQvImage
            // 
            this.pnlQvImage.BackColor = System.Drawing.Color.FromArgb(10, 155, 205);
            this.pnlQvImage.Controls.Add(this.tbQuickView);
            resources.ApplyResources(this.pnlQvImage, "pnlQvImage");
            this.pnlQvImage.Name = "pnlQvImage";
            // 
            // tbQuickView
            // 
            this.tbQuickView.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.tbQuickView, "tbQuickView");
            this.tbQuickView.BackColor = System.Drawing.Color.FromArgb(10, 155, 205);
            this.tbQuickView.GripMargin = new System.Windows.Forms.Padding(0);
            this.tbQuickView.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbQuickView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolQV});
            this.tbQuickView.Name = "tbQuickView";
            // 
            // toolQV
            // 
            resources.ApplyResources(this.toolQV, "toolQV");
            this.toolQV.AutoToolTip = false;
            this.toolQV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolQV.Margin = new System.Windows.Forms.Padding(0);
            this.toolQV.Name = "toolQV";
            this.toolQV.ShowDropDownArrow = false;
            // 
            // lblQuickView
            // 
            this.lblQuickView.AllowDrop = true;
            this.lblQuickView.BackColor = System.Drawing.Color.FromArgb(10, 155, 205);
            resources.ApplyResources(this.lblQuickView, "lblQuickView");
            this.lblQuickView.ForeColor = System.Drawing.Color.White;
            this.lblQuickView.Name = "lblQuickView";
            this.lblQuickView.DragDrop += new System.Windows.Forms.DragEventHandler(this.lblQuickView_DragDrop);
            this.lblQuickView.DragEnter += new System.Windows.Forms.DragEventHandler(this.lblQuickView_DragEnter);
            // 
            // tvQuickView
            // 
            this.tvQuickView.AllowDrop = true;
            resources.ApplyResources(this.tvQuickView, "tvQuickView");
            this.tvQuickView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvQuickView.HideSelection = false;
            this.tvQuickView.ImageList = this.imglstAll;
            this.tvQuickView.ItemHeight = 18;
            this.tvQuickView.LabelEdit = true;
            this.tvQuickView.Name = "tvQuickView";
            this.tvQuickView.ShowLines = false;
            this.tvQuickView.ShowNodeToolTips = true;
            this.tvQuickView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvQuickView_BeforeLabelEdit);
            this.tvQuickView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvQuickView_AfterLabelEdit);
            this.tvQuickView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvQuickView_BeforeSelect);
            this.tvQuickView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvQuickView_AfterSelect);
            this.tvQuickView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvQuickView_NodeMouseClick);
            this.tvQuickView.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvQuickView_DragDrop);
            this.tvQuickView.DragOver += new System.Windows.Forms.DragEventHandler(this.tvQuickView_DragOver);
            this.tvQuickView.DragLeave += new System.EventHandler(this.tvQuickView_DragLeave);
            this.tvQuickView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvQuickView_MouseDown);
            this.tvQuickView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvQuickView_MouseMove);
            this.tvQuickView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvQuickView_MouseUp);
            this.tvQuickView.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.tvQuickView_PreviewKeyDown);
            // 
            // imglstAll
            // 
            this.imglstAll.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstAll.ImageStream")));
            this.imglstAll.TransparentColor = System.Drawing.Color.Teal;
            this.imglstAll.Images.SetKeyName(0, "view_folder.png");
            // 
            // pnlMgnView
            // 
            this.pnlMgnView.BackColor = System.Drawing.Color.SteelBlue;
            this.pnlMgnView.Controls.Add(this.lblMgnView);
            resources.ApplyResources(this.pnlMgnView, "pnlMgnView");
            this.pnlMgnView.Name = "pnlMgnView";
            // 
            // lblMgnView
            // 
            this.lblMgnView.BackColor = System.Drawing.Color.FromArgb(10, 155, 205);
            resources.ApplyResources(this.lblMgnView, "lblMgnView");
            this.lblMgnView.ForeColor = System.Drawing.Color.White;
            this.lblMgnView.Name = "lblMgnView";
            // 
            // tvMgnView
            // 
            resources.ApplyResources(this.tvMgnView, "tvMgnView");
            this.tvMgnView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvMgnView.HideSelection = false;
            this.tvMgnView.ImageList = this.imglstAll;
            this.tvMgnView.Name = "tvMgnView";
            this.tvMgnView.ShowLines = false;
            this.tvMgnView.ShowNodeToolTips = true;
            this.tvMgnView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvMgnView_BeforeSelect);
            this.tvMgnView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMgnView_AfterSelect);
            // 
            // imglstMV
            // 
            this.imglstMV.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstMV.ImageStream")));
            this.imglstMV.TransparentColor = System.Drawing.Color.Teal;
            this.imglstMV.Images.SetKeyName(0, "view_folder.png");
            this.imglstMV.Images.SetKeyName(1, "device.png");
            // 
            // toolQuickView
            // 
            this.toolQuickView.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.toolQuickView, "toolQuickView");
            this.toolQuickView.AutoToolTip = false;
            this.toolQuickView.BackColor = System.Drawing.Color.Transparent;
            this.toolQuickView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolQuickView.Margin = new System.Windows.Forms.Padding(0);
            this.toolQuickView.Name = "toolQuickView";
            this.toolQuickView.ShowDropDownArrow = false;
            // 
            // sysTray
            // 
            this.sysTray.ContextMenuStrip = this.cmenuSysTray;
            resources.ApplyResources(this.sysTray, "sysTray");
            this.sysTray.DoubleClick += new System.EventHandler(this.sysTray_DoubleClick);
            // 
            // cmenuSysTray
            // 
            this.cmenuSysTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSysTrayRestore,
            this.miSysTrayExit});
            this.cmenuSysTray.Name = "cmenuSysTray";
            resources.ApplyResources(this.cmenuSysTray, "cmenuSysTray");
            // 
            // miSysTrayRestore
            // 
            resources.ApplyResources(this.miSysTrayRestore, "miSysTrayRestore");
            this.miSysTrayRestore.Name = "miSysTrayRestore";
            this.miSysTrayRestore.Click += new System.EventHandler(this.miSysTrayRestore_Click);
            // 
            // miSysTrayExit
            // 
            this.miSysTrayExit.Name = "miSysTrayExit";
            resources.ApplyResources(this.miSysTrayExit, "miSysTrayExit");
            this.miSysTrayExit.Click += new System.EventHandler(this.miSysTrayExit_Click);
            // 
            // menuMain
            // 
            this.menuMain.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            resources.ApplyResources(this.menuMain, "menuMain");
            this.menuMain.Name = "menuMain";
            this.menuMain.TabStop = true;
            // 
            // sbitemGeneral
            // 
            this.sbitemGeneral.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.sbitemGeneral.Name = "sbitemGeneral";
            resources.ApplyResources(this.sbitemGeneral, "sbitemGeneral");
            this.sbitemGeneral.Spring = true;
            // 
            // sbitemView
            // 
            this.sbitemView.Name = "sbitemView";
            resources.ApplyResources(this.sbitemView, "sbitemView");
            // 
            // stbMain
            // 
            this.stbMain.BackColor = System.Drawing.Color.Transparent;
            this.stbMain.GripMargin = new System.Windows.Forms.Padding(0);
            this.stbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbMsg});
            resources.ApplyResources(this.stbMain, "stbMain");
            this.stbMain.Name = "stbMain";
            // 
            // sbMsg
            // 
            this.sbMsg.Name = "sbMsg";
            this.sbMsg.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            resources.ApplyResources(this.sbMsg, "sbMsg");
            // 
            // imglstBtn
            // 
            this.imglstBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstBtn.ImageStream")));
            this.imglstBtn.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstBtn.Images.SetKeyName(0, "add.png");
            // 
            // WorkbenchForm
            // 
            this.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.spcMain);
            this.Controls.Add(this.stbMain);
            this.Controls.Add(this.menuMain);
            this.Name = "WorkbenchForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WorkbenchForm_FormClosing);
            this.Shown += new System.EventHandler(this.WorkbenchForm_Shown);
            this.SizeChanged += new System.EventHandler(this.WorkbenchForm_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.WorkbenchForm_VisibleChanged);
            this.spcMain.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcMain)).EndInit();
            this.spcMain.ResumeLayout(false);
            this.spcLeft.Panel1.ResumeLayout(false);
            this.spcLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spcLeft)).EndInit();
            this.spcLeft.ResumeLayout(false);
            this.pnlQuickView.ResumeLayout(false);
            this.pnlQvImage.ResumeLayout(false);
            this.tbQuickView.ResumeLayout(false);
            this.tbQuickView.PerformLayout();
            this.pnlMgnView.ResumeLayout(false);
            this.cmenuSysTray.ResumeLayout(false);
            this.stbMain.ResumeLayout(false);
            this.stbMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on every idle cycle of the message loop, so the top-level menu status stays current
        /// without an update after each action.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            UpdateMenuItemStatus();
        }

		/// <summary>
		/// The tray exit item is enabled once an imported workspace completes.
		/// </summary>
		private void OnCompleteImportWorkspace(object sender, GlobalEventArgs e)
		{
			miSysTrayExit.Enabled = true;
		}

        /// <summary>
        /// Also wired to SessionEnding. The order is: hide the content, copy state into the
        /// workspace and write it, close the workspace, then save the global properties last.
        /// </summary>
        private void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Save workspace after change it
            if (logger.IsDebugEnabled)
				logger.Debug("start WorkbenchForm.Application_ApplicationExit()...");
            // The workspace is saved before it is closed, then global properties are written. A
            // command-line run never shows this window, so it leaves the workspace's views alone.
            CloseContent();
            if (!Configuration.CommandLine && SaveWorkspace())
            {
				if (logger.IsDebugEnabled)
					logger.Debug("Configuration.SaveWorkspace()...");

				Configuration.SaveWorkspace();
            }

			// Close current workspace
			WorkspaceManager.Instance.CloseWorkspace();

			// Import Workspace save
			if (logger.IsDebugEnabled)
				logger.Debug("WorkbenchForm.Application_ApplicationExit() PropertyService.Save() Start ...");
			PropertyService.Save();
			if (logger.IsDebugEnabled)
				logger.Debug("end WorkbenchForm.Application_ApplicationExit()");
		}

        /// <summary>
        /// Forwards F1 to subscribers with the active manager view as sender. Nothing happens when
        /// no view is active or no handler is attached.
        /// </summary>
        public void OnF1KeyPressed()
        {
            if (activeManagerView != null && F1Pressed != null)
            {
				// user drived pand gave to proper manager view
				F1Pressed(activeManagerView, new EventArgs());
            }
        }

        /// <summary>
        /// Run autostart plugins
        /// </summary>
        private void Autostart()
        {
            // Activators under the autostart path are built in add-in order. Each gets Initialize
            // and then Start; a failure in one is logged (at debug level only) and does not stop
            // the rest.
            List<Core.Extension.IActivator> autostarts = AddInTree.BuildItems<Core.Extension.IActivator>("/Fenvevo/Workbench/AutoStart", this, false);

            foreach (Core.Extension.IActivator activator in autostarts)
            {
                try
                {
                    activator.Initialize(null);
                    activator.Start(null);
                }
                catch (Exception ex)
                {
					if(logger.IsDebugEnabled)
						logger.Error("WorkbenchForm.Autostart()", ex);
                }
            }

			// After autostart the workspace no longer counts as new, so the flag is cleared and
			// written at once.
			if (Configuration.WorkspaceProperty != null)
			{
				// Turn off the NewWorkspace flag
				Configuration.WorkspaceProperty.Set<bool>("NewWorkspace", false);
				Configuration.SaveWorkspace();
			}
        }

		/// <summary>
		/// Restore Workbench Form from system tray
		/// </summary>
		private void RestoreWindow()
		{
			// The form is shown first, then the active content is put back in the right pane, then
			// the window leaves the minimized or maximized state.
			this.Show();
            ShowContentView();
			this.WindowState = FormWindowState.Normal;
		}

        /// <summary>
        /// Event handler for Top - Level Menu Items - Lazy Loading
        /// </summary>
        private void ts_item_DropDownOpening(object sender, EventArgs e)
        {
            // Remove the event handler
            (sender as ToolStripMenuItem).DropDownOpening -= ts_item_DropDownOpening;

            // The handler removes itself above, so this lazy setup runs once per top-level item.
            // The replacement drop down keeps the main menu item collection so it can swap this
            // item later, and the accessibility name tells it which top-level item to rebuild.
            ItemDropDown parentddmenu = new ItemDropDown(this.menuMain.Items);
            parentddmenu.AccessibilityName = (sender as ToolStripMenuItem).AccessibilityObject.Name;

            // Set the drop down property
            (sender as ToolStripMenuItem).DropDown = parentddmenu;

            // Show the drop down
            (sender as ToolStripMenuItem).ShowDropDown();
        }

        /// <summary>
        /// load menus to Workbench
        /// </summary>
        private void LoadMenus()
        {
			menuMain.BackColor = Color.FromArgb(242, 242, 242);
            // Load & Initialize Menus
            MenuService.AddItemsToMenu(this.menuMain.Items, this, "/Fenvevo/Workbench/MainMenu");

            // Each top-level item gets the lazy drop-down handler. The foreach cast requires every
            // main menu item to be a ToolStripMenuItem.
            foreach (ToolStripMenuItem ts_item in this.menuMain.Items)
            {
                ts_item.DropDownOpening += new EventHandler(ts_item_DropDownOpening);
            }
            
            // The quick view toolbar drop-down is built from its own add-in path, and its item
            // states are refreshed each time it opens.
            AddInTreeNode treeNode = AddInTree.GetTreeNode("/Fenvevo/Workbench/QuickView/ToolMenu");
            ToolStripItem[] qvTBItems = ToolbarService.CreateToolStripItems(this, treeNode);
            toolQV.DropDown.Items.AddRange(qvTBItems);
            toolQV.DropDownOpening += new EventHandler(toolQV_DropDownOpening);

            // Both context menus are created once here and shared by every node; Dispose releases
            // them.
            cmenuQuickView = MenuService.CreateContextMenu(this, "/Fenvevo/Workbench/QuickView/View/ContextMenu");
            cmenuQuickViewFolder = MenuService.CreateContextMenu(this, "/Fenvevo/Workbench/QuickView/Folder/ContextMenu");
        }

        /// <summary>
        /// Loops through Menu Strip Items and updates status
        /// </summary>
        private void UpdateMenuItemStatus()
        {
            // Only top-level items that implement IStatusUpdate are refreshed; sub-items are not
            // visited here.
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                if (item is IStatusUpdate)
                {
                    (item as IStatusUpdate).UpdateStatus();
                }
            }
        }



        /// <summary>
        /// Load features
        /// </summary>
        private void LoadFeatures()
        {
            // Rebuilds the feature level of the manager tree from the installed features, clearing
            // any nodes already there.
            tvMgnView.BeginUpdate();
            tvMgnView.Nodes.Clear();
            foreach (object feature in Configuration.FeaturesInstalled)
            {
                // Insert device features in called top of all
                string feature_name = commonResources.GetString(feature.ToString().ToLower());

                TreeNode tnFeature;

                // Device goes to index 0 wherever it is in the list, and the others are appended
                // in list order; e.g. installed Account, Device gives Device, Account.
                if (feature.Equals(FEATURE_DEVICE))
                    tnFeature = tvMgnView.Nodes.Insert(0, feature_name);
                else
                    tnFeature = tvMgnView.Nodes.Add(feature_name);

                tnFeature.ImageIndex = 0;
                tnFeature.SelectedImageIndex = 0;
                // The Tag keeps the raw feature name, which FindFeatureNode matches against view
                // id prefixes; the node text is only the localized label.
                tnFeature.Tag = feature.ToString();
            }
            tvMgnView.EndUpdate();
        }

        /// <summary>
        /// Load manager views
        /// </summary>
        private void LoadManagerViews()
        {
            // The image tables must be filled before the tree, because UpdateManagerViewsTree
            // reads each view's default image index.
            ArrayList lstMgrViews = AddInTree.BuildItems("/Fenvevo/Workbench/ManagerView", this, false);
            BuildImageList(lstMgrViews);
            UpdateManagerViewsTree(lstMgrViews);
        }

        /// <summary>
        /// Returns the first feature node whose name, followed by '|', starts the view id; e.g.
        /// 'Account|AccountInfo_MV_Accounting_Devices' matches the Account node. The bar stops a
        /// feature named 'Dev' from matching 'Device|…'. Returns null when no feature matches.
        /// </summary>
        private TreeNode FindFeatureNode(string viewId)
        {
            TreeNode retTnFeature = null;

            foreach (TreeNode tnFeature in tvMgnView.Nodes)
            {
                string sFeatureName = tnFeature.Tag.ToString();
                if (sFeatureName != null)
                {
                    string sFeatureNameWithMark = sFeatureName + "|";
                    if (viewId.StartsWith(sFeatureNameWithMark))
                    {
                        retTnFeature = tnFeature;
                        break;
                    }
                }
            }

            return retTnFeature;
        }

        private void BuildImageList(ArrayList lstMgrViews)
        {
            // Index 0 of imglstAll is the designer's folder image, so view images start at 1. Each
            // view adds three images in a fixed order; e.g. the first view gets manual 1, dynamic
            // 2, default 3, and the second gets 4, 5, 6. Items that are not IManagerView add
            // nothing.
            int nIdx = 1;
            foreach (object mgrView in lstMgrViews)
            {
                IManagerView mv = mgrView as IManagerView;
                if (mv != null)
                {
                    imglstAll.Images.Add(mv.ManualViewImage);
                    // A repeated ViewId overwrites its entries with the later indices.
                    manualViewImageTable[mv.ViewId] = nIdx;
                    nIdx++;

                    imglstAll.Images.Add(mv.DynamicViewImage);
                    dynamicViewImageTable[mv.ViewId] = nIdx;
                    nIdx++;

                    imglstAll.Images.Add(mv.DefaultViewImage);
                    defaultViewImageTable[mv.ViewId] = nIdx;
                    nIdx++;
                }
            }
        }

        private void UpdateManagerViewsTree(ArrayList lstMgrViews)
        {
            tvMgnView.BeginUpdate();
            foreach (object mgrView in lstMgrViews)
            {
                IManagerView mv = mgrView as IManagerView;
                if (mv != null)
                {
                    // based Manager View Id to find tree node : feature - I.e. "Device" or "Account"
                    TreeNode tnFeature = FindFeatureNode(mv.ViewId);
                    // Views whose feature is not installed get no node, so they cannot be selected
                    // or used by quick views.
                    if (tnFeature != null)
                    {
                        tnFeature.Nodes.Add(mv.TreeNodeData);
                        // Manager tree nodes use the default image; quick view nodes use the
                        // manual or dynamic one.
                        mv.TreeNodeData.ImageIndex = (int)defaultViewImageTable[mv.ViewId];
                        mv.TreeNodeData.SelectedImageIndex = (int)defaultViewImageTable[mv.ViewId];
                    }
                }
            }
            // Expanded so that every view shows under its feature.
            tvMgnView.ExpandAll();
            tvMgnView.EndUpdate();
        }

        /// <summary>
        /// Find Manager View TreeNode by Id recursivly
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="sViewId"></param>
        /// <returns></returns>
        private TreeNode FindManagerViewTreeNodeById(TreeNodeCollection tvNodes, string sViewId)
        {
            // Depth-first search: each node's id is checked before its children, and the first
            // match wins. A null or empty id, or an empty collection, gives null. The comparison
            // is ordinal and case-sensitive. Feature nodes carry a string Tag, so only their
            // children can match.
            if (tvNodes == null || tvNodes.Count <= 0 || sViewId == null || sViewId.Length <= 0)
            {
                return null;
            }

            foreach (TreeNode tn in tvNodes)
            {
                IManagerView mv = tn.Tag as IManagerView;
                if (mv != null)
                {
                    if (mv.ViewId.Equals(sViewId))
                    {
                        return tn;
                    }
                }
                TreeNode foundTn = FindManagerViewTreeNodeById(tn.Nodes, sViewId);
                if (foundTn != null)
                {
                    return foundTn;
                }
            }
            return null;
        }

        /// <summary>
        /// Find Manager View TreeNode by Name recursivly
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="sViewName"></param>
        /// <returns></returns>
        private TreeNode FindManagerViewTreeNodeByName(TreeNodeCollection tvNodes, string sViewName)
        {
            // Same search as by id, but on ViewName, exact and case-sensitive, unlike the quick
            // view name search.
            if (tvNodes == null || tvNodes.Count <= 0 || sViewName == null || sViewName.Length <= 0)
            {
                return null;
            }

            foreach (TreeNode tn in tvNodes)
            {
                IManagerView mv = tn.Tag as IManagerView;
                if (mv != null)
                {
                    if (mv.ViewName.Equals(sViewName))
                    {
                        return tn;
                    }
                }
                TreeNode foundTn = FindManagerViewTreeNodeByName(tn.Nodes, sViewName);
                if (foundTn != null)
                {
                    return foundTn;
                }
            }
            return null;
        }

        /// <summary>
        /// Select Manager View by treenode and invoke ManagerView.Select() method.
        /// </summary>
        /// <param name="tvNode"></param>
        /// <returns></returns>
        private bool SelectManagerViewByTreeNode(TreeNode tvNode)
        {
            // A null node returns false, and DeleteQuickView uses that to fall back to another
            // node.
            if (tvNode == null)
            {
                return false;
            }

            // The clear flag is reset before selecting, because tvMgnView_BeforeSelect cancels
            // programmatic selections while it is set. Setting SelectedNode then raises the select
            // events that switch the content.
            bClearManagerView = false;
            tvMgnView.SelectedNode = tvNode;
            tvMgnView.Select();
            return true;
        }

        /// <summary>
        /// Generate a default name for the new Quick View.
        /// </summary>
        /// <param name="nType">type of new quick view</param>
        /// <param name="mv">manager view</param>
        /// <param name="sSrcName">source name for duplicating</param>
        /// <returns>new quick view</returns>
        private QuickView GenerateNewQuickView(int nType, IManagerView mv, string sSrcName)
        {
            string sID;
            string sName;

            string sDefName;
            string sDefName1;

            // Folders get ids with the prefix 'QVF' and views get 'QV'. The loaders tell saved
            // folders from views by this prefix, so it must not change.
            if (nType == QuickView.QV_TYPE_FOLDER)
            {
                sID = GenerateQuickViewID("QVF");
                if (sSrcName != null)
                {
                    sDefName = String.Format(sDefDuplicateName, sSrcName);
                    // '{0}' is passed back in so the counter slot survives this first formatting;
                    // e.g. 'Copy ({0}) of {1}' with 'Sales' gives 'Copy ({0}) of Sales'.
                    sDefName1 = String.Format(sDefDuplicateName1, "{0}", sSrcName);
                }
                else
                {
                    sDefName = sDefQuickViewFolderName;
                    sDefName1 = sDefQuickViewFolderName1;
                }
            }
            else
            {
                sID = GenerateQuickViewID("QV");
                if (sSrcName != null)
                {
                    sDefName = String.Format(sDefDuplicateName, sSrcName);
                    sDefName1 = String.Format(sDefDuplicateName1, "{0}", sSrcName);
                }
                else
                {
                    sDefName = sDefQuickViewName;
                    sDefName1 = sDefQuickViewName1;
                }
            }

            // The first free name is chosen among all nodes in the tree, ignoring case.
            sName = GenerateQuickViewName(sDefName, sDefName1);

            QuickView qv;
            // A selected folder becomes the parent through its ViewID. Any other selection, or
            // none, gives an empty folder id, which means the root.
            if (tvQuickView.SelectedNode != null)
            {
                QuickView selqv = tvQuickView.SelectedNode.Tag as QuickView;
                if (selqv.ViewType == QuickView.QV_TYPE_FOLDER)
                {
                    qv = new QuickView(sID, sName, selqv.ViewID, nType, mv);
                }
                else
                {
                    qv = new QuickView(sID, sName, String.Empty, nType, mv);
                }
            }
            else
            {
                qv = new QuickView(sID, sName, String.Empty, nType, mv);
            }
            return qv;
        }

        /// <summary>
        /// Generate a new default tree node ID for new quick view or new folder.
        /// </summary>
        /// <param name="sDefID">prefix</param>
        /// <returns>new default id</returns>
        private string GenerateQuickViewID(string sDefID)
        {
            // Tries prefix0, prefix1, … until no node in the tree uses the id; e.g. with QV0 and
            // QV1 present the result is QV2. Only tree nodes are checked.
            string sNewID = sDefID;
            int idx = 0;
            while (true)
            {
                sNewID = sDefID + idx.ToString();
                if (!IsQuickViewIdExist(sNewID))
                {
                    break;
                }
                idx++;
            }

            return sNewID;
        }

        /// <summary>
        ///  Determine if QuickView exist.
        /// </summary>
        /// <param name="sNewId">new view id</param>
        /// <returns>true if view exist, false if not exist</returns>
        private bool IsQuickViewIdExist(string sNewId)
        {
            return FindQuickViewTreeNodeById(tvQuickView.Nodes, sNewId) != null;
        }

        /// <summary>
        /// Generate a new quick view name.
        /// </summary>
        /// <param name="sDefName">First default name</param>
        /// <param name="sDefName1">Second default name</param>
        /// <returns>new quick view name</returns>
        private string GenerateQuickViewName(string sDefName, string sDefName1)
        {
            // The bare name is tried first, then counters from 2 upward, because idx is raised
            // before the first format; e.g. with 'New View' and 'New View (2)' taken, the result
            // is 'New View (3)'.
            string sNewName = sDefName;
            int idx = 1;
            while (true)
            {
                // An empty id is passed so that any node with this name counts as a clash.
                if (!IsQuickViewNameExist(String.Empty, sNewName))
                {
                    break;
                }
                idx++;
                sNewName = String.Format(sDefName1, idx);
            }

            return sNewName;
        }

        /// <summary>
        /// Determine if Quick View exist by name and with QuickView ID
        /// </summary>
        /// <param name="sQVID">Quick View ID</param>
        /// <param name="sNewName">name</param>
        /// <returns>true - if view exist; false - if view not exist</returns>
        private bool IsQuickViewNameExist(string sQVID, string sNewName)
        {
            // Looks up the first node with this name, ignoring case. A match that is the view
            // being renamed (same sQVID) is not a clash. Only that first match is compared.
            TreeNode tn = FindQuickViewTreeNodeByName(tvQuickView.Nodes, sNewName);
            if (tn == null)
            {
                return false;
            }
            else
            {
                if ((tn.Tag as QuickView).ViewID.Equals(sQVID))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Add a list of Quick View folders to Quick View tree.
        /// </summary>
        /// <param name="lstQuickViewFolderTemp"></param>
        private void AddQVFsToQVTree(Dictionary<string, QuickView> lstQuickViewFolderTemp)
        {
            Dictionary<string, QuickView> tempQVFolders = new Dictionary<string, QuickView>();

            // Folders whose parent is not in the tree yet are set aside and retried in a recursive
            // pass. When a pass places none of them, one whose parent is gone goes to the root, as
            // views with an unknown folder do, and the rest are tried again.
            foreach (QuickView qv in lstQuickViewFolderTemp.Values)
            {
                // A null or empty FolderId puts the folder at the root.
                if (qv.FolderId != null && qv.FolderId.Length > 0)
                {
                    TreeNode tvParentFolder = FindQuickViewTreeNodeById(tvQuickView.Nodes, qv.FolderId);
                    if (tvParentFolder != null)
                    {
                        AddTreeNodeToQVTree(tvParentFolder, qv);
                    }
                    else
                    {
                        tempQVFolders.Add(qv.ViewID, qv);
                    }
                }
                else
                {
                    AddTreeNodeToQVTree(null, qv);
                }
            }

            // True when this pass placed nothing. Example: A is under B, B under C, and C under a
            // missing folder X. All three wait; C is picked because X is not among them and goes
            // to the root; the next pass places B, and the one after places A. In a cycle with no
            // outside parent, the first waiting folder is taken.
            if (tempQVFolders.Count > 0 && tempQVFolders.Count == lstQuickViewFolderTemp.Count)
            {
                QuickView orphan = tempQVFolders.Values.FirstOrDefault(qv => !tempQVFolders.ContainsKey(qv.FolderId)) ?? tempQVFolders.Values.First();
                AddTreeNodeToQVTree(null, orphan);
                tempQVFolders.Remove(orphan.ViewID);
            }
            if (tempQVFolders.Count > 0)
            {
                // Each pass places at least one folder, so the recursion ends.
                AddQVFsToQVTree(tempQVFolders);
            }
        }

        /// <summary>
        /// Add a list of Quick Views to Quick View tree.
        /// </summary>
        /// <param name="lstQuickViews"></param>
        private void AddQVsToQVTree(Dictionary<string, QuickView> lstQuickViews)
        {
            // Folders must already be in the tree, because a view's parent is looked up by
            // FolderId. An empty or unknown id leaves the parent null, so the view goes to the
            // root. Views whose id already has a node are skipped.
            foreach (QuickView qv in lstQuickViews.Values)
            {
                if (FindQuickViewTreeNodeById(tvQuickView.Nodes, qv.ViewID) == null)
                {
                    TreeNode tnParent = FindQuickViewTreeNodeById(tvQuickView.Nodes, qv.FolderId);
                    AddTreeNodeToQVTree(tnParent, qv);
                }
            }
        }

        /// <summary>
        /// Add a TreeNode to the Quick View tree.
        /// </summary>
        /// <param name="tvNodeParent"></param>
        /// <param name="qv"></param>
        private TreeNode AddTreeNodeToQVTree(TreeNode tvNodeParent, QuickView qv)
        {
            // Returns null and adds nothing for QV_TYPE_NONE and for views without a manager view;
            // callers check for this. The '*' in the label marks unsaved changes, while the
            // tooltip holds the plain name.
            int qvType = qv.ViewType;
            if (qvType == QuickView.QV_TYPE_NONE)
            {
                return null;
            }

            TreeNode tnNew = new TreeNode();
            tnNew.Text = (qv.Changed ? qv.ViewName + "*" : qv.ViewName);
            tnNew.Tag = qv;
            tnNew.ToolTipText = qv.ViewName;
            // Folders use image 0 and the folder context menu, and the saved Expanded flag is
            // applied to the new node.
            if (qvType == QuickView.QV_TYPE_FOLDER)
            {
                tnNew.ImageIndex = 0;
                tnNew.SelectedImageIndex = 0;
                tnNew.ContextMenuStrip = cmenuQuickViewFolder;
                if (qv.Expanded)
                {
                    tnNew.Expand();
                }
            }
            else if (qvType == QuickView.QV_TYPE_MANUAL)
            {
                if (qv.ManagerView == null)
                {
                    return null;
                }
                // Manual views take their manager view's manual image index, and anything else
                // takes the dynamic one. The manager view id must be in the image tables.
                tnNew.ImageIndex = (int)manualViewImageTable[qv.ManagerView.ViewId];
                tnNew.SelectedImageIndex = (int)manualViewImageTable[qv.ManagerView.ViewId];
            }
            else
            {
                if (qv.ManagerView == null)
                {
                    return null;
                }
                tnNew.ImageIndex = (int)dynamicViewImageTable[qv.ManagerView.ViewId];
                tnNew.SelectedImageIndex = (int)dynamicViewImageTable[qv.ManagerView.ViewId];
            }

            // A folder parent receives the node as a child. A null parent or a non-folder node
            // puts it at the root, not next to that node.
            if (tvNodeParent == null)  // new quick view without selection
            {
                AddQV(tvQuickView.Nodes, tnNew);
            }
            else if ((tvNodeParent.Tag as QuickView).ViewType == QuickView.QV_TYPE_FOLDER)
            {
                AddQV(tvNodeParent.Nodes, tnNew);
            }
            else // mouse select in some quick view tn
            {
                AddQV(tvQuickView.Nodes, tnNew);
            }

            return tnNew;
        }

        private void  AddQV(TreeNodeCollection nodes, TreeNode tn)
        {
            // Chooses the sorted spot among siblings. Folders go to InsertFolderNode. For a view,
            // the feature is the part of its manager view id before '|', so that id must contain a
            // '|'; LoadQuickViews adds 'Device|' to older ids.
            QuickView qvToInsert = (QuickView)tn.Tag;
            if (qvToInsert.ViewType == QuickView.QV_TYPE_FOLDER)
            {
                InsertFolderNode(nodes, tn);
                return;
            }
            string viewName = qvToInsert.ManagerView.ViewId.Substring(0, qvToInsert.ManagerView.ViewId.IndexOf("|"));

            // When there are siblings of the same feature and type, the node is placed by name
            // among them.
            List<KeyValuePair<int, QuickView>> views = GetViews(nodes, qvToInsert);
            if (views.Count > 0)
            {
                InsertNode(nodes, views, qvToInsert, tn);
            }
            else
            {
                // With no such siblings, the node goes before the first existing group that comes
                // after it in the order Device manual, Device dynamic, Account manual, Account
                // dynamic, Host manual, Host dynamic. E.g. the first Account dynamic view goes
                // before the first Host manual view, else before the first Host dynamic view, else
                // to the end.
                if (viewName == FEATURE_DEVICE && qvToInsert.ViewType == QuickView.QV_TYPE_MANUAL)
                {
                    InsertFirstQuickViewNode(nodes, tn, new String[] { FEATURE_DEVICE, "Account", "Account", "Host", "Host" }, new int[] { QuickView.QV_TYPE_DYNAMIC, QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC, QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC });
                }
                else if (viewName == FEATURE_DEVICE && qvToInsert.ViewType == QuickView.QV_TYPE_DYNAMIC)
                {
                    InsertFirstQuickViewNode(nodes, tn, new String[] { "Account", "Account", "Host", "Host" }, new int[] { QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC, QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC });
                }
                else if (viewName == "Account" && qvToInsert.ViewType == QuickView.QV_TYPE_MANUAL)
                {
                    InsertFirstQuickViewNode(nodes, tn, new String[] { "Account", "Host", "Host" }, new int[] { QuickView.QV_TYPE_DYNAMIC, QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC });
                }
                else if (viewName == "Account" && qvToInsert.ViewType == QuickView.QV_TYPE_DYNAMIC)
                {
                    InsertFirstQuickViewNode(nodes, tn, new String[] { "Host", "Host" }, new int[] { QuickView.QV_TYPE_MANUAL, QuickView.QV_TYPE_DYNAMIC });
                }
                else if (viewName == "Host" && qvToInsert.ViewType == QuickView.QV_TYPE_MANUAL)
                {
                    InsertFirstQuickViewNode(nodes, tn, new String[] { "Host" }, new int[] { QuickView.QV_TYPE_DYNAMIC });
                }
                else
                {
                    // Any other feature and type pair goes to the end.
                    InsertFirstQuickViewNode(nodes, tn, new String[] { }, new int[] { });
                }
            }
        }

        private void InsertNode(TreeNodeCollection nodes, List<KeyValuePair<int, QuickView>> views, QuickView quickView, TreeNode nodeToInsert)
        {
            // views holds indices in ascending order. The node goes before the first sibling whose
            // name sorts at or after the new one by CompareStrings, or right after the last
            // sibling when all sort before it.
            foreach (KeyValuePair<int, QuickView> view in views)
            {
                if (CompareStrings(view.Value.ViewName, quickView.ViewName) >= 0)
                {
                    nodes.Insert(view.Key, nodeToInsert);
                    return;
                }
            }
            nodes.Insert(views[views.Count - 1].Key + 1, nodeToInsert);
        }

        private void InsertFirstQuickViewNode(TreeNodeCollection nodes, TreeNode nodeToInsert, String[] viewNamesToInsertAfter, int[] viewTypeToInsertAfter)
        {
            // Tries each group in turn and inserts at the index of the first group found, so the
            // node lands just before that group; when none is found it is appended.
            for (int i = 0; i < viewNamesToInsertAfter.Length; i++)
            {
                int siblingIndex = GetIndexOfFirstQuickView(nodes, viewNamesToInsertAfter[i], viewTypeToInsertAfter[i]);
                if (siblingIndex >= 0)
                {
                    nodes.Insert(siblingIndex, nodeToInsert);
                    return;
                }
            }
            nodes.Insert(nodes.Count, nodeToInsert);
        }

        private void InsertFolderNode(TreeNodeCollection nodes, TreeNode tn)
        {
            QuickView qvToInsert = (QuickView)tn.Tag;

            // Folders are sorted by name among folders. With no folder present, the first one goes
            // to index 0, so folders stay above views.
            List<KeyValuePair<int, QuickView>> views = GetViews(nodes, qvToInsert);
            if (views.Count > 0)
            {
                InsertNode(nodes, views, qvToInsert, tn);
            }
            else
            {
                nodes.Insert(0, tn);
            }
        }

        /// <summary>
        /// Gets the index of the first quick view with the specified name and type from under the nodes collection.
        /// </summary>
        private int GetIndexOfFirstQuickView(TreeNodeCollection nodes, String quickViewName, int quickViewType)
        {
            // Matches non-folder nodes of the given type whose manager view id contains the name
            // anywhere, not only as the prefix; returns -1 when none does.
            for (int i = 0; i < nodes.Count; i++)
            {
                QuickView currentQV = (QuickView)nodes[i].Tag;
                if (currentQV.ViewType != QuickView.QV_TYPE_FOLDER && currentQV.ManagerView.ViewId.Contains(quickViewName) && currentQV.ViewType == quickViewType)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the views from nodes that the share the same type and manager view with the provided quick view.
        /// </summary>
        private List<KeyValuePair<int, QuickView>> GetViews(TreeNodeCollection nodes, QuickView quickViewToSearch)
        {
            // Returns (index, view) pairs in node order. For a folder target every folder sibling
            // is taken. For a view, the non-folder siblings of the same type whose feature prefix
            // is contained in the target's feature prefix are taken.
            List<KeyValuePair<int, QuickView>> quickViews = new List<KeyValuePair<int, QuickView>>();

            string manView = string.Empty;
            // Folders carry no manager view, so the prefix is computed only for views; manView
            // stays empty for folders.
            if (quickViewToSearch.ViewType != QuickView.QV_TYPE_FOLDER)
                manView = quickViewToSearch.ManagerView.ViewId.Substring(0, quickViewToSearch.ManagerView.ViewId.IndexOf("|"));
            for (int i = 0; i < nodes.Count; i++)
            {
                QuickView currentQV = (QuickView)nodes[i].Tag;

                if (currentQV.ViewType != QuickView.QV_TYPE_FOLDER)
                {
                    string manViewQV = currentQV.ManagerView.ViewId.Substring(0, currentQV.ManagerView.ViewId.IndexOf("|"));
                    // Mantis #1866
                    if (manView.Contains(manViewQV) && currentQV.ViewType == quickViewToSearch.ViewType)
                    {
                        quickViews.Add(new KeyValuePair<int, QuickView>(i, currentQV));
                    }
                }
                else
                {
                    if (quickViewToSearch.ViewType == QuickView.QV_TYPE_FOLDER)
                    {
                        quickViews.Add(new KeyValuePair<int, QuickView>(i, currentQV));
                    }
                }
            }

            return quickViews;
        }

        /// <summary>
        /// Comparing two strings
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        private int CompareStrings(string s1, string s2)
        {
            // Natural-order comparison: each string is cut into runs of digits and runs of
            // non-digits, which are compared run by run. Two digit runs are parsed as long and
            // compared as numbers, so 9 sorts before 10. Other runs are compared with
            // String.CompareTo, which uses the current culture. A null on either side counts as
            // equal.
            if (s1 == null)
                return 0;
            if (s2 == null)
                return 0;
            int len1 = s1.Length;
            int len2 = s2.Length;
            int marker1 = 0;
            int marker2 = 0;

            // Walk through two the strings with two markers.
            while (marker1 < len1 && marker2 < len2)
            {
                char ch1 = s1[marker1];
                char ch2 = s2[marker2];

                // Some buffers we can build up characters in for each chunk.
                char[] space1 = new char[len1];
                int loc1 = 0;
                char[] space2 = new char[len2];
                int loc2 = 0;

                // Walk through all following characters that are digits or
                // characters in BOTH strings starting at the appropriate marker.
                // Collect char arrays.
                do
                {
                    // Copies characters while they are of the same kind (digit or not) as the
                    // first of the run. The marker stops on the first character of the next run,
                    // which is read again at the top of the loop.
                    space1[loc1++] = ch1;
                    marker1++;

                    if (marker1 < len1)
                    {
                        ch1 = s1[marker1];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

                do
                {
                    space2[loc2++] = ch2;
                    marker2++;

                    if (marker2 < len2)
                    {
                        ch2 = s2[marker2];
                    }
                    else
                    {
                        break;
                    }
                } while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

                // If we have collected numbers, compare them numerically.
                // Otherwise, if we have strings, compare them alphabetically.
                string str1 = new string(space1);
                string str2 = new string(space2);

                int result;

                // A digit run too long for a long falls back to a text comparison.
                if (char.IsDigit(space1[0]) && char.IsDigit(space2[0]))
                {
                    long thisNumericChunk;
                    long thatNumericChunk;
                    if(long.TryParse(str1, out thisNumericChunk) && long.TryParse(str2, out thatNumericChunk))
                    {
                        result = thisNumericChunk.CompareTo(thatNumericChunk);
                    }
                    else
                    {
                        result = str1.CompareTo(str2);
                    }
                }
                else
                {
                    result = str1.CompareTo(str2);
                }

                // The first run that differs decides the result.
                if (result != 0)
                {
                    return result;
                }
            }

            // When one string ends first with all runs equal, the length difference decides, so
            // the shorter string sorts first.
            return len1 - len2;
        }

        /// <summary>
        /// Generate a list of quick view folders from nodes in Quick View Tree recursivly.
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="lstQuickViewFolders"></param>
        private void GenerateQuickViewFolderList(TreeNodeCollection tvNodes, Dictionary<string, QuickView> lstQuickViewFolders)
        {
            // Walks folders only, going into their children; views are skipped. Each folder's
            // current expansion is copied into Expanded, so the next load restores it.
            if (tvNodes == null || tvNodes.Count <= 0)
            {
                return;
            }

            foreach (TreeNode tn in tvNodes)
            {
                QuickView qv = tn.Tag as QuickView;
                if (qv != null && qv.ViewType == QuickView.QV_TYPE_FOLDER)
                {
                    try
                    {
                        if (tn.IsExpanded)
                            qv.Expanded = true;
                        else
                            qv.Expanded = false;
                    }
                    catch (System.Exception)
                    {
                    }
                    // Dictionary.Add throws on a repeated ViewID; SaveWorkspace catches this and
                    // returns false.
                    lstQuickViewFolders.Add(qv.ViewID, qv);
                    GenerateQuickViewFolderList(tn.Nodes, lstQuickViewFolders);
                }
            }
        }

        /// <summary>
        /// Generate a list of quick view from nodes in Quick View Tree recursivly.
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="lstQuickViews"></param>
        private void GenerateQuickViewList(TreeNodeCollection tvNodes, Dictionary<string, QuickView> lstQuickViews)
        {
            // Collects every non-folder view, going down into folders; a repeated ViewID throws
            // from Add.
            if (tvNodes == null || tvNodes.Count <= 0)
            {
                return;
            }

            foreach (TreeNode tn in tvNodes)
            {
                QuickView qv = tn.Tag as QuickView;
                if (qv != null)
                {
                    if (qv.ViewType == QuickView.QV_TYPE_FOLDER)
                    {
                        GenerateQuickViewList(tn.Nodes, lstQuickViews);
                    }
                    else
                    {
                        lstQuickViews.Add(qv.ViewID, qv);
                    }
                }
            }
        }


        /// <summary>
        /// Find Quick View TreeNode by Id recursivly
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="sViewId"></param>
        /// <returns></returns>
        private TreeNode FindQuickViewTreeNodeById(TreeNodeCollection tvNodes, string sViewId)
        {
            // Depth-first, and the first match wins; the id comparison is ordinal and
            // case-sensitive. A null or empty id gives null, and AddQVsToQVTree relies on that to
            // put views with no folder at the root.
            if (tvNodes == null || tvNodes.Count <= 0 || sViewId == null || sViewId.Length <= 0)
            {
                return null;
            }

            foreach (TreeNode tn in tvNodes)
            {
                QuickView qv = tn.Tag as QuickView;
                if (qv != null)
                {
                    if (qv.ViewID.Equals(sViewId))
                    {
                        return tn;
                    }
                }
                TreeNode foundTn = FindQuickViewTreeNodeById(tn.Nodes, sViewId);
                if (foundTn != null)
                {
                    return foundTn;
                }
            }
            return null;
        }

        /// <summary>
        /// Find Quick View TreeNode by name recursivly
        /// </summary>
        /// <param name="tvNodes"></param>
        /// <param name="sViewName"></param>
        /// <returns></returns>
        private TreeNode FindQuickViewTreeNodeByName(TreeNodeCollection tvNodes, string sViewName)
        {
            // Names match ignoring case under the invariant culture, so 'Sales' and 'SALES' clash
            // in IsQuickViewNameExist.
            if (tvNodes == null || tvNodes.Count <= 0 || sViewName == null || sViewName.Length <= 0)
            {
                return null;
            }

            foreach (TreeNode tn in tvNodes)
            {
                QuickView qv = tn.Tag as QuickView;
                if (qv != null)
                {
                    if (qv.ViewName.Equals(sViewName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return tn;
                    }
                }
                TreeNode foundTn = FindQuickViewTreeNodeByName(tn.Nodes, sViewName);
                if (foundTn != null)
                {
                    return foundTn;
                }
            }
            return null;
        }

        /// <summary>
        /// Select Quick View by treenode and invoke ManagerView.Select() method.
        /// </summary>
        /// <param name="tvNode"></param>
        private void SelectQuickView(TreeNode tvNode)
        {
            // Setting SelectedNode raises the tree's select events, which switch the content.
            if (tvNode == null)
            {
                return;
            }

            tvQuickView.SelectedNode = tvNode;
            tvQuickView.Select();
        }

        private void ShowQVTreeRootLines()
        {
        }

        /// <summary>
        /// Removes the view's entry from the workspace properties first. If nothing was removed,
        /// the method stops and skips the children and the manager view. A folder then deletes each
        /// child the same way, and a view asks its manager view to delete its data. Errors are
        /// logged at debug level only.
        /// </summary>
        private void DeleteQuickViewByManagerView(TreeNode tvNode)
        {
            QuickView qv = tvNode.Tag as QuickView;
			if (!Configuration.WorkspaceProperty.Remove(qv.ViewID))
            {
                return;
            }

            try
            {
                if (qv.ViewType == QuickView.QV_TYPE_FOLDER)
                {
                    foreach (TreeNode child in tvNode.Nodes)
                    {
                        DeleteQuickViewByManagerView(child);
                    }
                }
                if(qv.ManagerView != null)
                    qv.ManagerView.DeleteQuickView(qv.Properties);
            }
            catch (Exception ex)
            {
				if (logger.IsDebugEnabled)
					logger.Debug("WorkbenchForm.DeleteQuickViewByManagerView()", ex);
            }
        }

        /// <summary>
        /// Validate current workspace
        /// </summary>
        /// <returns>true - if workspace is valid, false - workspace is invalid</returns>
        private bool IsWorkspaceValid()
        {
            // Valid means workspace.dir is set, the directory exists, and it is not the template
            // directory next to the startup folder. The last test is an exact string compare with
            // the full path, so a different case or a trailing separator makes the paths unequal.
            String workspacePath = ICSharpCode.Core.PropertyService.Get("workspace.dir");
            if (workspacePath == null || workspacePath.Length <= 0)
            {
                return false;
            }
            if (!Directory.Exists(workspacePath))
            {
                return false;
            }
            if (workspacePath.Equals(Path.GetFullPath(Application.StartupPath + "\\..\\template")))
            {
                return false;
            }
            return true;
        }

        #endregion


        #region public methods

        /// <summary>
        /// Update ui on loading workspace successfully
        /// </summary>
        public void UpdateUIOnLoadedWS()
        {
            // The window size is restored even from an invalid workspace. For an invalid one, the
            // trees and toolbar are hidden and disabled, WorkspaceProperty is dropped, and the
            // title shows only the application name.
            try
            {
                // Restore main MainForm window - Size , State
                if (Configuration.WorkspaceProperty != null)
                {
                    UpdateWindowState(Configuration.WorkspaceProperty.Properties);
                }

                if (!IsWorkspaceValid())
                {
                    bWorkspaceLoaded = false;
                    SetWorkbenchTitle(null);
                    Configuration.WorkspaceProperty = null;
                    tbQuickView.Hide();
                    tvQuickView.Enabled = false;
                    tvMgnView.Enabled = false;
                    tvQuickView.Hide();
                    tvMgnView.Hide();
                    return;
                }

                tvQuickView.Enabled = true;
                tvMgnView.Enabled = true;
                tvQuickView.Show();
                tvMgnView.Show();

                // Folders must be loaded before views, because views look up their parent folder
                // nodes in the tree; the folder loader also clears the tree.
                if (Configuration.WorkspaceProperty != null)
                {
                    LoadQuickViewFolders(Configuration.WorkspaceProperty.Properties);
                }

                if (Configuration.WorkspaceProperty != null)
                {
                    LoadQuickViews(Configuration.WorkspaceProperty.Properties);
                    // Written right away so that view ids given the 'Device|' prefix by
                    // LoadQuickViews are stored in their new form.
                    Configuration.SaveWorkspace();
                }

                bWorkspaceLoaded = true;
                ShowQVTreeRootLines();
                // The last used view is selected before the toolbar is shown, and autostart runs
                // last, once the UI is ready.
                UpdateUIByCurWorkspace();

                tbQuickView.Enabled = true;
                tbQuickView.Show();

                Autostart();
            }
            catch (Exception ex)
            {
                // Any failure leaves the workspace marked as not loaded; the exception is logged
                // at debug level only.
                bWorkspaceLoaded = false;
                if (logger.IsDebugEnabled)
                    logger.Debug("WorkbenchForm.LoadWorkspace()", ex);
            }
        }

        /// <summary>
        /// Load quick view folders from workspace
        /// </summary>
        /// <param name="propWorkbench"></param>
        public void LoadQuickViewFolders(Properties propWorkbench)
        {
            Dictionary<string, QuickView> lstQuickViewFolderTemp = new Dictionary<string, QuickView>();

            // QVFCount only gates the load; the folders themselves are found by scanning element
            // keys. With a count of zero the tree is left as it is, not cleared.
            int nQVFCount = propWorkbench.Get<int>("QVFCount", 0);
            if (nQVFCount <= 0)
            {
                return;
            }

            // Retrieve Quick Views with recorded id
            List<string> lstProps = new List<string>();
            // Keys starting with 'QVF' are folders, except 'QVFCount'. 'QVCount' and the plain
            // 'QV' keys belong to views and are skipped here.
            for (int i = 0; i < propWorkbench.Elements.Length; i++)
            {
                if (propWorkbench.Elements[i].StartsWith("QVFCount"))
                {
                    continue;
                }
                else if (propWorkbench.Elements[i].StartsWith("QVCount"))
                {
                    continue;
                }
                else if (propWorkbench.Elements[i].StartsWith("QVF"))
                {
                    lstProps.Add(propWorkbench.Elements[i]);
                }
            }

            // Process Quick Views
            if (lstProps.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < lstProps.Count; i++)
            {
                Properties propQuickViewTemp = propWorkbench.Get<Properties>(lstProps[i], new Properties());
                // Each key holds a nested property set, and empty sets are skipped. A repeated
                // ViewID throws from Add, which UpdateUIOnLoadedWS catches.
                if (propQuickViewTemp != null && propQuickViewTemp.Count > 0)
                {
                    QuickView qvTemp = new QuickView(propQuickViewTemp, null);
                    lstQuickViewFolderTemp.Add(qvTemp.ViewID, qvTemp);
                }
            }

            tvQuickView.BeginUpdate();
            tvQuickView.Nodes.Clear();
            AddQVFsToQVTree(lstQuickViewFolderTemp);
            tvQuickView.EndUpdate();
        }

        /// <summary>
        /// Load quick views from workspace
        /// </summary>
        /// <param name="propWorkbench"></param>
        public void LoadQuickViews(Properties propWorkbench)
        {
            Dictionary<string, QuickView> lstQuickViewTemp = new Dictionary<string, QuickView>();

            // As with folders, the count only gates the load. Views are the keys starting with
            // 'QV' that are neither 'QVF…' folders nor one of the two counters. The 'QVF' test
            // must come before the 'QV' test, because every folder key also starts with 'QV'.
            int nQVCount = propWorkbench.Get<int>("QVCount", 0);
            if (nQVCount <= 0)
            {
                return;
            }

            // Retrieve Quick Views with recorded id
            List<string> lstProps = new List<string>();
            for (int i = 0; i < propWorkbench.Elements.Length; i++)
            {
                if (propWorkbench.Elements[i].StartsWith("QVFCount"))
                {
                    continue;
                }
                else if (propWorkbench.Elements[i].StartsWith("QVCount"))
                {
                    continue;
                }
                else if (propWorkbench.Elements[i].StartsWith("QVF"))
                {
                    continue;
                }
                else if (propWorkbench.Elements[i].StartsWith("QV"))
                {
                    lstProps.Add(propWorkbench.Elements[i]);
                }
            }

            // Process Quick Views
            if (lstProps.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < lstProps.Count; i++)
            {
                Properties propQuickViewTemp = propWorkbench.Get<Properties>(lstProps[i], new Properties());
                if (propQuickViewTemp != null && propQuickViewTemp.Count > 0)
                {
                    String sManagerViewId = propQuickViewTemp["ManagerView"];
                    // Older entries store the manager view id without a feature and are taken as
                    // device views; e.g. 'DeviceInfo_MV_General' becomes
                    // 'Device|DeviceInfo_MV_General'. AddQV needs the '|'.
                    if (!sManagerViewId.Contains("|"))
                    {
                        propQuickViewTemp["ManagerView"] = "Device|" + sManagerViewId;
                    }

                    // A manager view id that is not in the manager tree yields null, and
                    // AddTreeNodeToQVTree then leaves the view out of the tree.
                    QuickView qvTemp = new QuickView(propQuickViewTemp, GetManagerView(propQuickViewTemp["ManagerView"]));
                    lstQuickViewTemp.Add(qvTemp.ViewID, qvTemp);
                }
            }

            tvQuickView.BeginUpdate();
            AddQVsToQVTree(lstQuickViewTemp);
            tvQuickView.EndUpdate();
        }

        /// <summary>
        /// Select the last used view of the current workspace
        /// </summary>
        public void UpdateUIByCurWorkspace()
        { 
			// With nothing stored, the fallbacks are the default device view, then the default
			// account view, then the first view under the first feature.
			tvQuickView.Show();
			tvMgnView.Show();
			
            // Active Last Manager View Or Quick View Or default ManagerView in the current Workspace
            String sLastViewType = Configuration.WorkspaceProperty.Get<String>("LastViewType");
            if (sLastViewType == null || sLastViewType.Length <= 0)
            {
                if (tvMgnView.Nodes.Count > 0)
                {
					TreeNode tnIt = FindManagerViewTreeNodeById(tvMgnView.Nodes, DEF_DEV_MGR_VIEW_ID);
					if (tnIt == null)
						tnIt = FindManagerViewTreeNodeById(tvMgnView.Nodes, DEF_ACC_MGR_VIEW_ID);
					if (tnIt == null)
						tnIt = tvMgnView.Nodes[0].Nodes[0];
					SelectManagerViewByTreeNode(tnIt);
                }
				
            }
            else if (sLastViewType.Equals("QV"))
            {
                // Select last quick view
                String sViewId = Configuration.WorkspaceProperty.Get<String>("LastViewId");
                // If the saved quick view id is gone, the default device view is selected, else
                // the first feature node.
                TreeNode tnToBeSelected = FindQuickViewTreeNodeById(tvQuickView.Nodes, sViewId);
                if (tnToBeSelected != null)
                {
                    SelectQuickView(tnToBeSelected);
                }
                else if (FindManagerViewTreeNodeById(tvMgnView.Nodes, DEF_DEV_MGR_VIEW_ID) is TreeNode deftn)
                {
                    SelectManagerViewByTreeNode(deftn);
                }
                else if (tvMgnView.Nodes.Count > 0)
                {
                    SelectManagerViewByTreeNode(tvMgnView.Nodes[0]);
                }
            }
            else if (sLastViewType.Equals("ManagerView"))
            {
                String sViewId = Configuration.WorkspaceProperty.Get<String>("LastViewId");
                // Older ids without a feature prefix are changed to 'Device|…' and written back at
                // once.
                if (!sViewId.Contains("|"))
                {
                    sViewId = "Device|" + sViewId;
                    Configuration.WorkspaceProperty.Set<String>("LastViewId", sViewId);
                    Configuration.SaveWorkspace();
                }
                TreeNode tvToBeSelected = FindManagerViewTreeNodeById(tvMgnView.Nodes, sViewId);
                if (tvToBeSelected != null)
                {
                    SelectManagerViewByTreeNode(tvToBeSelected);
                }
                else if (FindManagerViewTreeNodeById(tvMgnView.Nodes, DEF_DEV_MGR_VIEW_ID) is TreeNode deftn)
                {
                    SelectManagerViewByTreeNode(deftn);
                }
                else if (tvMgnView.Nodes.Count > 0)
                {
                    SelectManagerViewByTreeNode(tvMgnView.Nodes[0].Nodes[0]);
                }
            }
            else
            {
                // Any other stored type selects the first view under the first feature.
                if (tvMgnView.Nodes.Count > 0)
                {
                    SelectManagerViewByTreeNode(tvMgnView.Nodes[0].Nodes[0]);
                }
            }
		}

        /// <summary>
        /// Find QuickView by identity
        /// </summary>
        /// <param name="id">identity of quickview</param>
        /// <returns></returns>
        public QuickView FindQvById(string id)
        {
            TreeNode node = FindQuickViewTreeNodeById(tvQuickView.Nodes, id);
            if (node != null)
                return node.Tag as QuickView;

            return null;
        }

        /// <summary>
        /// Get a manager view instance by view id.
        /// </summary>
        /// <param name="sViewId">view id</param>
        /// <returns>manager view</returns>
        public IManagerView GetManagerView(string sViewId)
        {
            TreeNode tn = FindManagerViewTreeNodeById(tvMgnView.Nodes, sViewId);
            if (tn != null)
            {
                return tn.Tag as IManagerView;
            }
            return null;
        }

        /// <summary>
        /// Show Content View.
        /// </summary>
        public void ShowContentView()
        {
            // Does nothing when there is no active view or the view has no content control.
            if (activeManagerView == null)
            {
                return;
            }
            Control ctrlView = activeManagerView.ContentView;
            if (ctrlView == null)
            {
                return;
            }

            // Every other visible control in the right pane is undocked and hidden, so only the
            // active view's control fills it.
            foreach (Control ctrl in spcMain.Panel2.Controls)
            {
                if (!ctrl.Equals(ctrlView) && ctrl.Visible)
                {
                    ctrl.Dock = DockStyle.None;
                    ctrl.Hide();
                }
            }
            // A content control is added to the pane on its first showing and reused afterwards.
            if (spcMain.Panel2.Controls.Contains(ctrlView))
            {
                ctrlView.Dock = DockStyle.Fill;
                ctrlView.Show();
                ctrlView.Focus();
            }
            else
            {
                ctrlView.Dock = DockStyle.Fill;
                spcMain.Panel2.Controls.Add(ctrlView);
                ctrlView.Show();
                ctrlView.Focus();
            }
        }

        public bool CloseContent()
        {
            // Hides the active content without removing it from the pane. In this code it returns
            // true, which callers treat as leave to go on.
            if (activeManagerView != null && activeManagerView.ContentView != null)
                activeManagerView.ContentView.Hide();
            return true;
        }

        /// <summary>
        /// Close Workbench Form
        /// </summary>
        internal void CloseWindow()
        {
            // Hiding raises VisibleChanged, which saves the workspace.
            Hide();
        }

        internal void EnableSysTrayRestoreMenu()
        {
            // A restore from the tray menu disables the item again; WorkbenchForm_SizeChanged
            // enables it when the window is maximized or minimized.
            miSysTrayRestore.Enabled = true;
        }

        /// <summary>
        /// Add a quick view folder to quick view tree and workspace,
        /// then select it and make it ready to be rename.
        /// </summary>
        internal void AddQuickViewFolder()
        {
            // The folder goes inside the selected folder, or at the root otherwise. It is then
            // selected and put into label edit so the user can name it, and AfterLabelEdit moves
            // it to its sorted place.
            QuickView qvFolder = GenerateNewQuickView(QuickView.QV_TYPE_FOLDER, null, null);
            tvQuickView.BeginUpdate();
            TreeNode tnNew = AddTreeNodeToQVTree(tvQuickView.SelectedNode, qvFolder);
            if (tnNew == null)
            {
                return;
            }
            tnNew.EnsureVisible();
            tvQuickView.SelectedNode = tnNew;
            ShowQVTreeRootLines();
            tvQuickView.EndUpdate();

            BeginRenameSelectedQuickView();
        }

        internal void BeginRenameSelectedQuickView()
        {
            // Skips when nothing is selected or an edit is already open.
            if (tvQuickView.SelectedNode != null && !tvQuickView.SelectedNode.IsEditing)
            {
                tvQuickView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Start GARVEZO Update
        /// </summary>
        internal void StartGARVEZOUpdate()
        {
            // Get remote version
            string latestVersion = string.Empty;

            // Every file under the parent of the current directory is gathered. The file version
            // of the versioning assembly found there counts as the installed version.
            oldViewerPath = Directory.GetCurrentDirectory() + "\\..";
            
            //Retrieve all manager dlls
            ParsePath(oldViewerPath, "");

            // Throws if no Fenvevo.Versioning.dll is found under the parent of the working
            // directory.
            string oldDevMgrVersion = FileVersionInfo.GetVersionInfo(AllFiles.Find(item => item.Contains("Fenvevo.Versioning.dll"))).FileVersion;
            latestVersion = GetRemoteXMLVersion();
            if (!string.IsNullOrEmpty(latestVersion))
            {
                // Asks to update only when the remote version is not older than the installed one
                // and differs from it; e.g. remote 2.1.0 with 2.0.9 installed prompts, while 2.0.9
                // with 2.0.9 reports that no update is needed. An empty remote version reports a
                // bad update address.
                if (IsVersionNotLessThanCurrent(latestVersion, oldDevMgrVersion) & !latestVersion.Equals(oldDevMgrVersion))
                {
                    DialogResult result;
                    // Right-to-left cultures get right-aligned message boxes with right-to-left
                    // reading order.
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        result = MessageBox.Show(Core.Workbench.Resources.StringResource.msg_update_confirm,
                                this.sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        result = MessageBox.Show(Core.Workbench.Resources.StringResource.msg_update_confirm,
                           this.sApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    if (result == DialogResult.Yes)
                    {
                        // On yes, the updater program is started from the current directory and
                        // the main form is closed.
                        Process.Start("UpdateGarvezo.exe");
                        Instance.Close();
                    }
                }
                else
                {
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(Core.Workbench.Resources.StringResource.msg_update_not_needed,
                        this.sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(Core.Workbench.Resources.StringResource.msg_update_not_needed,
                        this.sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(Core.Workbench.Resources.StringResource.msg_bad_update_url,
                        this.sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(Core.Workbench.Resources.StringResource.msg_bad_update_url,
                       this.sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Check the current version with the last update version
        /// </summary>
        /// <param name="latestVersion"></param>
        /// <param name="oldVersion"></param>
        /// <returns></returns>
        private bool IsVersionNotLessThanCurrent(string latestVersion, string oldVersion)
        {
            try
            {
                // Compares the parts of oldVersion in order. The first part where latest is higher
                // gives true, the first where it is lower gives false, and all parts equal gives
                // true. E.g. 3.2 against 3.10 gives false at the second part, since 2 < 10. A part
                // that is not a number, or latest having fewer parts than old, throws, and the
                // result is false.
                bool versionResult = true;
                string[] vLatest = latestVersion.Split('.');
                string[] vOld = oldVersion.Split('.');

                for (int i = 0; i < vOld.Length; i++)
                {
                    if (int.Parse(vLatest[i]) > int.Parse(vOld[i]))
                        break;

                    if (int.Parse(vLatest[i]) < int.Parse(vOld[i]))
                    {
                        versionResult = false;
                        break;
                    }
                }
                return versionResult;
            }
            catch (Exception e)
            {
            }

            return false;
        }

        /// <summary>
        /// Retrieve Remote XML version
        /// </summary>
        /// <returns></returns>
        private string GetRemoteXMLVersion()
        {
            string retVersion = string.Empty;
            string updateUrlVal = string.Empty;
            try
            {
                // The update site comes from the UpdateSite entry of the update settings. A
                // missing property set or an empty entry uses the built-in default.
                Properties updateSettingsProp = null;

                try
                {
                    updateSettingsProp = PropertyService.Get(PROPERTY_NAME, new Properties());
                }
                catch { }

                if (updateSettingsProp == null)
                {
                    updateUrlVal = "http://updates.example";
                }
                else
                {
                    if (!string.IsNullOrEmpty(updateSettingsProp["UpdateSite"]))
                    {
                        updateUrlVal = updateSettingsProp["UpdateSite"];
                    }
                    else
                    {
                        updateUrlVal = "http://updates.example";
                    }
                }

                // The first listed link ending in '.xml' is taken as the latest file. The version
                // is the third '_'-separated field of its file name; e.g. 'a_b_2.1.0_c.xml' gives
                // '2.1.0'. Any error is logged and yields an empty string.
                var files = GetFileList(updateUrlVal + "/GARVEZOCloud/");

                string latestXML = null;
                for (int i = 0; i < files.Length; i++)
                {
                    //Get last xml file from url
                    if (files[i].EndsWith(".xml"))
                    {
                        latestXML = files[i];
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(latestXML))
                {
                    string fileName = Path.GetFileName(latestXML);
                    retVersion = fileName.Split('_')[2];
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
            return retVersion;
        }

        /// <summary>
        /// Get list of URI files
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        internal static string[] GetFileList(string url)
        {
            // Fetches the page through the proxy manager and collects the targets of links written
            // exactly as '<A HREF="…">' in upper case, since the regex is case-sensitive. The
            // target is the text between the first pair of quotes. On an error, the links found so
            // far, possibly none, are returned.
            List<string> lstHrefs = new List<string>(500);

            var request = ProxyManager.CreateWebRequest(new Uri(url));
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        string html = reader.ReadToEnd();
                        Regex regex = new Regex("<A HREF=\"\\S+\">");
                        MatchCollection matches = regex.Matches(html);
                        if (matches.Count > 0)
                        {
                            foreach (Match match in matches)
                            {
                                if (match.Success)
                                {
                                    string[] sp = match.Groups[0].ToString().Split('"');
                                    lstHrefs.Add(sp[1]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error(e.Message, e);
            }

            return lstHrefs.ToArray();
        }

        /// <summary>
        /// Parse the path and retrieve all files available
        /// </summary>
        internal void ParsePath(string path, string fileFilter)
        {
            // Adds the files of path and of all its subdirectories to AllFiles, depth-first. An
            // empty filter takes every file; anything else is used as a search pattern. A missing
            // path adds nothing.
            if (Directory.Exists(path))
            {
                string[] fileLists = Directory.GetDirectories(path);

                if (fileFilter == "")
                {
                    AllFiles.AddRange(Directory.GetFiles(path));
                }
                else
                {
                    AllFiles.AddRange(Directory.GetFiles(path, fileFilter));
                }

                foreach (string tmpPath in fileLists)
                {
                    ParsePath(tmpPath, fileFilter);
                }
            }
        }
        #endregion
        #region services

        /// <summary>
        /// Set Workbench Status Bar Message
        /// </summary>
        /// <param name="sMsg"></param>
        public void WriteStatusMessage(string sMsg)
        {
            sbMsg.Text = sMsg;
        }

        /// <summary>
        /// Set Workbench window title
        /// </summary>
        /// <param name="sViewName"></param>
        public void SetWorkbenchTitle(string sViewName)
        {
            // The title is the application name, followed by ' - ' and the view name when one is
            // given.
            if (sViewName == null || sViewName.Length <= 0)
            {
                Text = sApplicationName;
            }
            else
            {
                Text = sApplicationName + " - " + sViewName;
            }
        }

        /// <summary>
        /// return true if selected quick view changed its view properties, otherwise false.
        /// </summary>
        public bool IsSelQuickViewChanged()
        {
            if (SelectedQuickView == null)
            {
                return false;
            }
            return SelectedQuickView.Changed;
        }

        /// <summary>
        /// Set the changed flag of selected quick view.
        /// </summary>
        /// <param name="bChanged">qv change flag</param>
        public void SetQuickViewChanged(bool bChanged)
        {
            // Folders and an empty selection are ignored. The changed mark appears only in the
            // window title, as a trailing '*'; in both cases the node text is set to the plain
            // name.
            if (SelectedQuickView == null)
            {
                return;
            }
            QuickView curqv = SelectedQuickView;
            if (curqv.ViewType == QuickView.QV_TYPE_FOLDER)
            {
                return;
            }
            curqv.Changed = bChanged;

            if (bChanged)
            {
                SetWorkbenchTitle(curqv.ViewName + "*");
                tvQuickView.SelectedNode.Text = curqv.ViewName;
            }
            else
            {
                SetWorkbenchTitle(curqv.ViewName);
                tvQuickView.SelectedNode.Text = curqv.ViewName;
            }
        }

        #endregion

        #region Workspace methods

        /// <summary>
        /// Add a Quick View to current workspace.
        /// </summary>
        /// <param name="nQVType"></param>
        public void AddQuickView(int nQVType)
        {
            // The current quick view's changed mark is cleared first. The manager view then
            // supplies the new view's properties; the view goes into the selected folder or the
            // root, is selected, and is opened for naming.
            SetQuickViewChanged(false);

            QuickView qv = GenerateNewQuickView(nQVType, activeManagerView, null);
            qv.Properties = activeManagerView.AddQuickView(nQVType);

            tvQuickView.BeginUpdate();
            TreeNode tnNew = AddTreeNodeToQVTree(tvQuickView.SelectedNode, qv);
            if (tnNew == null)
            {
                return;
            }
            tnNew.EnsureVisible();
            tvQuickView.SelectedNode = tnNew;
            tvQuickView.EndUpdate();

            BeginRenameSelectedQuickView();
        }

        /// <summary>
        /// Update and Save existed Quick View Properites of current workspace.
        /// </summary>
        public bool UpdateQuickView()
        {
            // Rebinds the selected quick view to the active manager view and stores that view's
            // current state in it. The result is true even when nothing is selected.
            if (tvQuickView.SelectedNode != null)
            {
                QuickView qv = tvQuickView.SelectedNode.Tag as QuickView;
                qv.ManagerView = activeManagerView;
                qv.Properties = activeManagerView.UpdateQuickView(qv.ViewType);
                SetQuickViewChanged(false);
                activeManagerView.UpdateToolbar();
            }
            return true;
        }

        public void ClearManagerViewSelection()
        {
            // The flag makes tvMgnView_BeforeSelect refuse the next programmatic selection of a
            // view node, until a user selection or SelectManagerViewByTreeNode clears it.
            bClearManagerView = true;
            tvMgnView.SelectedNode = null;
        }

        /// <summary>
        /// Select a manager view by view id.
        /// </summary>
        /// <param name="sViewId">view id</param>
        public void SelectManagerView(string sViewId)
        {
            // Errors are logged at debug level only.
            try
            {
                TreeNode tn = FindManagerViewTreeNodeById(tvMgnView.Nodes, sViewId);
                if (tn != null)
                {
                    // Avoid to trigger event "tvMgnView_AfterSelect".
                    if (tvMgnView.SelectedNode == null || !tvMgnView.SelectedNode.Equals(tn))
                    {
                        SelectManagerViewByTreeNode(tn);
                    }
                }
            }
            catch (Exception ex)
            {
				if (logger.IsDebugEnabled)
					logger.Debug("WorkbenchForm.SelectManagerView()", ex);
            }
        }

        /// <summary>
        /// Delete current selected Quick View of Quick View tree.
        /// </summary>
        internal void DeleteQuickView()
        {
            try
            {
                // The properties go first, then the node. Afterwards the default device view is
                // selected, or the first feature node when that view is missing.
                DeleteQuickViewByManagerView(tvQuickView.SelectedNode);

                tvQuickView.Nodes.Remove(tvQuickView.SelectedNode);

                TreeNode tnQvsParent = FindManagerViewTreeNodeById(tvMgnView.Nodes, DEF_DEV_MGR_VIEW_ID);

                if (!SelectManagerViewByTreeNode(tnQvsParent))
                {
                    SelectManagerViewByTreeNode(tvMgnView.Nodes[0]);
                }
            }
            catch (Exception ex)
            {
                if (logger.IsDebugEnabled)
                    logger.Debug("WorkbenchForm.DeleteQuickView()", ex);
            }
        }

        /// <summary>
        /// Make a copy of current Quick View and Save it to workspace.
        /// </summary>
        internal void DuplicateQuickView()
        {
            try
            {
                // The copy gets a fresh id, a 'Copy of' name, and the source's properties and
                // folder id. It is placed under the same parent node (the root when the source is
                // at the root) and then opened for naming.
                TreeNode tnCurrent = this.tvQuickView.SelectedNode;
                QuickView qvCur = tnCurrent.Tag as QuickView;
                QuickView qvNew = GenerateNewQuickView(qvCur.ViewType, qvCur.ManagerView, qvCur.ViewName);
                qvNew.Properties = qvCur.Properties;
                qvNew.FolderId = qvCur.FolderId;

                tvQuickView.BeginUpdate();
                TreeNode tnNew = AddTreeNodeToQVTree(tvQuickView.SelectedNode.Parent, qvNew);
                if (tnNew == null)
                {
                    return;
                }
                tnNew.EnsureVisible();
                tvQuickView.SelectedNode = tnNew;
                tvQuickView.EndUpdate();

                BeginRenameSelectedQuickView();
            }
            catch (Exception ex)
            {
				if (logger.IsDebugEnabled)
					logger.Debug("WorkbenchForm.DuplicateQuickView()", ex);
            }
        }

        /// <summary>
        /// Save Workspace of current session
        /// </summary>
        internal bool SaveWorkspace()
        {
            try
            {
                if (Configuration.WorkspaceProperty == null)
                {
                    return false;
                }

                // Save window state, bounds and splitter position
                Configuration.WorkspaceProperty.Set("WBWndState", FormWindowState.Normal);
                // The state is stored as Normal, and a maximized or minimized window stores
                // RestoreBounds, so the next start opens at the normal size.
                if (this.WindowState == FormWindowState.Normal)
                {
                    Configuration.WorkspaceProperty.Set("WBWndBounds", this.Bounds);
                }
                else
                {
                    Configuration.WorkspaceProperty.Set("WBWndBounds", this.RestoreBounds);
                }

                Configuration.WorkspaceProperty.Set("WBWndSplitterDist", spcMain.SplitterDistance);
                Configuration.WorkspaceProperty.Set("WBWndLPnlSplitterDist", spcLeft.SplitterDistance);

                // Save last selected
                bool bLastIsMgrView = true;
                // A selected non-folder quick view is recorded as the last view; otherwise the
                // selected manager view is. With neither, the previous LastViewType and LastViewId
                // stay.
                if (tvQuickView.SelectedNode != null)
                {
                    QuickView qvSelected = tvQuickView.SelectedNode.Tag as QuickView;
                    if (qvSelected != null && qvSelected.ViewType != QuickView.QV_TYPE_FOLDER)
                    {
                        bLastIsMgrView = false;
                        Configuration.WorkspaceProperty.Set("LastViewType", "QV");
                        Configuration.WorkspaceProperty.Set("LastViewId", qvSelected.ViewID);
                    }
                }

                if (bLastIsMgrView && tvMgnView.SelectedNode != null)
                {
                    IManagerView mvSelected = tvMgnView.SelectedNode.Tag as IManagerView;
                    if (mvSelected != null)
                    {
                        Configuration.WorkspaceProperty.Set("LastViewType", "ManagerView");
                        Configuration.WorkspaceProperty.Set("LastViewId", mvSelected.ViewId);
                    }
                }

                // Save Workspace into file
                SaveQuickViewFolders();
                // DeleteQuickViewByManagerView removes the entries of deleted views; these calls
                // write the current folders, views and their counts.
                SaveQuickViews();
                return true;
            }
            catch (Exception ex)
            {
				if (logger.IsDebugEnabled)
					logger.Debug("WorkbenchForm.SaveWorkspace()", ex);
                // On false, the caller skips writing the workspace file.
                return false;
            }
        }

        /// <summary>
        /// Set quick view folders into workspace
        /// </summary>
        private void SaveQuickViewFolders()
        {
            if (Configuration.WorkspaceProperty == null)
            {
                return;
            }

            Dictionary<string, QuickView> lstQuickViewFolders = new Dictionary<string, QuickView>();

            // Save Quick View Folder List to Workspace Properties
            GenerateQuickViewFolderList(tvQuickView.Nodes, lstQuickViewFolders);
            // Each folder is stored under its ViewID, whose 'QVF' prefix lets LoadQuickViewFolders
            // find it again.
            Configuration.WorkspaceProperty.Set("QVFCount", lstQuickViewFolders.Count);
            foreach (QuickView qv in lstQuickViewFolders.Values)
            {
                Configuration.WorkspaceProperty.Set(qv.ViewID, qv.Properties);
            }
        }

        /// <summary>
        /// Set quick views into workspace
        /// </summary>
        private void SaveQuickViews()
        {
            if (Configuration.WorkspaceProperty == null)
            {
                return;
            }

            Dictionary<string, QuickView> lstQuickViews = new Dictionary<string, QuickView>();

            // Save Quick View List to Workspace Properties
            GenerateQuickViewList(tvQuickView.Nodes, lstQuickViews);
            // Views are stored under their 'QV' ids in the same property set as the folders.
            Configuration.WorkspaceProperty.Set<int>("QVCount", lstQuickViews.Count);
            foreach (QuickView qv in lstQuickViews.Values)
            {
                Configuration.WorkspaceProperty.Set(qv.ViewID, qv.Properties);
            }
        }

        /// <summary>
        /// Update window state
        /// </summary>
        /// <param name="propWorkbench"></param>
        internal void UpdateWindowState(Properties propWorkbench)
        {
            // Each key is applied only when present. StartPosition Manual makes the stored bounds
            // take effect in place of the default placement.
            if (propWorkbench.Contains("WBWndState"))
            {
                this.StartPosition = FormStartPosition.Manual;
                this.WindowState = propWorkbench.Get("WBWndState", FormWindowState.Normal);
            }
            if (propWorkbench.Contains("WBWndBounds"))
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Bounds = propWorkbench.Get("WBWndBounds", new Rectangle(100, 150, 890, 434));
            }
            if (propWorkbench.Contains("WBWndSplitterDist"))
            {
                // Splitter distances are pixels from the left and top edges.
                spcMain.SplitterDistance = propWorkbench.Get("WBWndSplitterDist", 189);
            }
            if (propWorkbench.Contains("WBWndLPnlSplitterDist"))
            {
                spcLeft.SplitterDistance = propWorkbench.Get("WBWndLPnlSplitterDist", 130);
            }
        }

        #endregion

        #region UI envent handler

		private void button1_MouseDown(object sender, MouseEventArgs e)
		{
		}

		private void lblQuickView_DragDrop(object sender, DragEventArgs e)
		{
			// Dropping a quick view on the header moves it to the top of the root, out of any
			// folder, without the sorted placement of AddQV. DragEnter refuses folders.
			if (e.Data.GetDataPresent(typeof(TreeNode)))
			{
				TreeNode sourceNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
				QuickView qv = sourceNode.Tag as QuickView;
				if (qv.ViewType != QuickView.QV_TYPE_FOLDER)
				{
					qv.FolderId = string.Empty;
					sourceNode.Remove();
					tvQuickView.Nodes.Insert(0, sourceNode);
				}
			}
		}

		private void lblQuickView_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(TreeNode)) &&
				(((TreeNode)e.Data.GetData(typeof(TreeNode))).Tag as QuickView).ViewType != QuickView.QV_TYPE_FOLDER)
			{
				e.Effect = DragDropEffects.Move;
			}
		}

        private void toolQV_DropDownOpening(object sender, EventArgs e)
        {
            // Refreshes the enabled state of the toolbar's drop-down items each time it opens.
            ToolbarService.UpdateToolbar(this.toolQV.DropDown);
        }

		#endregion

			#region QuickView Tree

        private void tvQuickView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Selection changes during a drag of items from a manager view are ignored.
            if (bLVDragging)
            {
                return;
            }
            // Selecting a folder leaves the content as it is.
            if (((QuickView)e.Node.Tag).ViewType == QuickView.QV_TYPE_FOLDER)
            {
                return;
            }
            // During BeforeSelect, SelectedQuickView is still the old node, so this clears the old
            // view's changed mark before the selection leaves it.
            SetQuickViewChanged(false);

            // If CloseContent reports false, the selection is cancelled.
            if (!CloseContent())
            {
                e.Cancel = true;
                return;
            }
        }

        private void tvQuickView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (bLVDragging)
            {
                return;
            }

            if (tvQuickView.SelectedNode == null)
                return;

            QuickView qv = e.Node.Tag as QuickView;
            if (qv == null)
            {
                return;
            }
            if (qv.ViewType == QuickView.QV_TYPE_FOLDER)
            {
                return;
            }

            // The steps run in order: the manager tree selection is cleared, the quick view's
            // manager view becomes active and selects with the stored properties, and then its
            // content is shown and the menus refreshed.
            ClearManagerViewSelection();
            activeManagerView = qv.ManagerView;
            SetWorkbenchTitle(qv.ViewName);
            activeManagerView.Select(qv.Properties);

            ShowContentView();
            UpdateMenuItemStatus();

            // The mark is cleared after Select, and the toolbar is updated last, once the view
            // state is in place.
            SetQuickViewChanged(false);

            activeManagerView.UpdateToolbar();

            tvQuickView.Focus();
        }

        private void tvQuickView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            Console.WriteLine("tvQuickView_BeforeLabelEdit");
        }

        private void tvQuickView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended with no new text, so the name stays.
            if (e.Label == null)
            {
                return;
            }
            // Names are limited to 64 characters. A rejected label cancels the edit and reopens it
            // on the same node so the user can correct it.
            if (e.Label.Length > 64)
            {
                e.CancelEdit = true;
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, ResourceService.GetString("msg_qv_name_max64"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, ResourceService.GetString("msg_qv_name_max64"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                e.Node.EndEdit(true);
                e.Node.BeginEdit();
            }
            else if (e.Label.Length > 0)
            {
                // These characters are refused in names: @ . , ! / \ < >.
                if (e.Label.IndexOfAny("@.,!/\\<>".ToCharArray()) == -1)
                {
                    // get selected qv by view id
                    QuickView qv = e.Node.Tag as QuickView;
                    // A name already used by another node, ignoring case, is refused.
                    if (IsQuickViewNameExist(qv.ViewID, e.Label))
                    {
                        e.CancelEdit = true;
                        if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(this, ResourceService.GetString("msg_qv_name_exist"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                        }
                        else
                        {
                            MessageBox.Show(this, ResourceService.GetString("msg_qv_name_exist"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        e.Node.EndEdit(true);
                        e.Node.BeginEdit();
                    }
                    else
                    {
                        e.Node.EndEdit(false);
                        // rename qv
                        qv.ViewName = e.Label;
                        e.Node.ToolTipText = e.Label;
                        // The title follows the new name only for real views, not for folders.
                        if (qv.ViewType != QuickView.QV_TYPE_FOLDER && qv.ViewType != QuickView.QV_TYPE_NONE)
                        {
                            // rename manager view
                            SetWorkbenchTitle(e.Label);
                        }
                        // change the position
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            // The move runs after this handler returns. The node is cloned, the
                            // old node removed, and the clone placed by AddQV at its sorted
                            // position under the same parent, then selected.
                            TreeNode newNode = (TreeNode)e.Node.Clone();
                            if (e.Node.Parent == null)
                            {
                                tvQuickView.Nodes.Remove(e.Node);
                                AddQV(tvQuickView.Nodes, newNode);
                            }
                            else
                            {
                                TreeNode tnParent = e.Node.Parent;
                                e.Node.Parent.Nodes.Remove(e.Node);
                                AddQV(tnParent.Nodes, newNode);
                            }
                            tvQuickView.SelectedNode = newNode;
                        }));
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        MessageBox.Show(this, commonResources.GetString("msg_invalid_chars") + "@.,!/\\<>", sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                            MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        MessageBox.Show(this, commonResources.GetString("msg_invalid_chars") + "@.,!/\\<>", sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    e.Node.EndEdit(true);
                    e.Node.BeginEdit();
                }
            }
            else
            {
                // An empty label is refused with its own message.
                e.CancelEdit = true;
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    MessageBox.Show(this, commonResources.GetString("msg_name_blank"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                }
                else
                {
                    MessageBox.Show(this, commonResources.GetString("msg_name_blank"), sApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                e.Node.EndEdit(true);
                e.Node.BeginEdit();
            }
        }

        private void tvQuickView_MouseMove(object sender, MouseEventArgs e)
        {
            // No new drag starts while one is running.
            if (bQVDragging || bLVDragging)
            {
                return;
            }
            // (-1, -1) means no button went down in the tree.
            if (pntQVMouseDown.X < 0 || pntQVMouseDown.Y < 0)
            {
                return;
            }
            // A drag starts only after the mouse moves more than 3 pixels on either axis; e.g.
            // with the button down at (10, 10), a move to (12, 13) stays a click and (12, 14)
            // starts a drag.
            if (Math.Abs(e.X - pntQVMouseDown.X) <= 3 && Math.Abs(e.Y - pntQVMouseDown.Y) <= 3)
            {
                return;
            }

            TreeNode tn = tvQuickView.GetNodeAt(e.X, e.Y);
            // The node under the cursor is selected before the drag, so its select events run.
            // DoDragDrop then blocks until the drop or cancel.
            tvQuickView.SelectedNode = tn;

            if (tn != null)
            {
                // drag this quick view node
                bQVDragging = true;
                tvQuickView.DoDragDrop(tn, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }


        private void tvQuickView_MouseUp(object sender, MouseEventArgs e)
        {
            pntQVMouseDown.X = -1;
            pntQVMouseDown.Y = -1;

            bQVDragging = false;
            bLVDragging = false;
        }

        private void tvQuickView_DragOver(object sender, DragEventArgs e)
        {
            // Recomputed on every move: the effect starts as None and each case sets it.
            bLVDragging = false;
            e.Effect = DragDropEffects.None;
            Point targetPoint = new Point(e.X, e.Y);
            targetPoint = tvQuickView.PointToClient(targetPoint);
            TreeNode tnTarget = tvQuickView.GetNodeAt(targetPoint);

            // Over empty space a drop is allowed and puts the node at the root; any highlight is
            // removed.
            if (tnTarget == null || tnTarget.Tag == null)
            {
                e.Effect = DragDropEffects.Copy;
                if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                {
                    tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                }
                return;
            }

            // A drop on the dragged node itself, on its current parent, or on a non-folder is
            // refused.
            if (e.Data.GetData(typeof(TreeNode)) is TreeNode tnDragging)
            {
                if (tnTarget.Equals(tnDragging))
                {
                    e.Effect = DragDropEffects.None;
                    if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                    {
                        tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                    }
                    return;
                }
                if (tnTarget.Equals(tnDragging.Parent))
                {
                    e.Effect = DragDropEffects.None;
                    if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                    {
                        tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                    }
                    return;
                }
                if (!(tnTarget.Tag is QuickView qvTarget) || qvTarget.ViewType != QuickView.QV_TYPE_FOLDER)
                {
                    e.Effect = DragDropEffects.None;
                    if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                    {
                        tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                    }
                    return;
                }
                // A folder may not go into itself or any folder below it. The target's parent
                // chain is walked up, and the drop is refused if the dragged folder is on it.
                if (tnDragging.Tag is QuickView qvDragging && qvDragging.ViewType == QuickView.QV_TYPE_FOLDER)
                {
                    for (TreeNode tntemp = tnTarget; tntemp != null; tntemp = tntemp.Parent)
                    {
                        if (tntemp.Equals(tnDragging))
                        {
                            e.Effect = DragDropEffects.None;
                            if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                            {
                                tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                            }
                            return;
                        }
                    }
                }
                // Accepted: the previous highlight is cleared and the target is painted as the new
                // one.
                e.Effect = DragDropEffects.Copy;
                if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight != tnTarget && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                {
                    tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                }
                tvNodeDragOverHighlight = tnTarget;
                if (tvNodeDragOverHighlight.BackColor != Color.LightSteelBlue)
                {
                    tvNodeDragOverHighlight.BackColor = Color.LightSteelBlue;
                }
            }
            else if (e.Data.GetData(typeof(List<string>)) is List<string>)
            {
                // dragging from ag manager view
                QuickView qvTarget = tnTarget.Tag as QuickView;
                // A list of item strings from a manager view can go only onto a manual quick view
                // whose manager view the active one accepts drops for. bLVDragging then makes the
                // select handlers ignore events.
                if (qvTarget == null || qvTarget.ViewType != QuickView.QV_TYPE_MANUAL)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                if (!activeManagerView.SupportDrop(qvTarget.ManagerView.ViewId))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                bLVDragging = true;
                e.Effect = DragDropEffects.Copy;
                if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight != tnTarget && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
                {
                    tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
                }
                tvNodeDragOverHighlight = tnTarget;
                if (tvNodeDragOverHighlight.BackColor != Color.LightSteelBlue)
                {
                    tvNodeDragOverHighlight.BackColor = Color.LightSteelBlue;
                }
            }
        }

        private void tvQuickView_DragDrop(object sender, DragEventArgs e)
        {
            // Both drag flags and the highlight are cleared first.
            bQVDragging = false;
            bLVDragging = false;
            // find target quick view
            Point targetPoint = new Point(e.X, e.Y);
            targetPoint = tvQuickView.PointToClient(targetPoint);
            TreeNode tnTarget = tvQuickView.GetNodeAt(targetPoint);

            if (tvNodeDragOverHighlight != null && tvNodeDragOverHighlight.BackColor != tvMgnView.BackColor)
            {
                tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
            }
            tvNodeDragOverHighlight = null;


            if (tnTarget != null && tnTarget.Tag != null && tnTarget.BackColor != tvMgnView.BackColor)
            {
                tnTarget.BackColor = tvMgnView.BackColor;
            }

            if (e.Data.GetData(typeof(TreeNode)) is TreeNode tnDragging)
            {
                TreeNode tnIt = null;

                // move tree view item
                if (tnTarget != null)
                {
                    // The same refusals as in DragOver are checked again at the drop.
                    if (tnTarget.Equals(tnDragging))
                    {
                        return;    // drop on self
                    }
                    if (tnTarget.Equals(tnDragging.Parent))
                    {
                        return;    // drop on parent
                    }
                    if (!(tnTarget.Tag is QuickView qvTarget) || qvTarget.ViewType != QuickView.QV_TYPE_FOLDER)
                    {
                        return;    // drop on non-folder node
                    }
                    (tnDragging.Tag as QuickView).FolderId = qvTarget.ViewID;

                    // The node moves by cloning: the clone is placed at its sorted position in the
                    // folder, then the original is removed and the folder expanded.
                    tnIt = (TreeNode)tnDragging.Clone();
                    AddQV(tnTarget.Nodes, tnIt);
                    tnDragging.Remove();
                    tnTarget.Expand();
                }
                else
                {
                    (tnDragging.Tag as QuickView).FolderId = string.Empty;

                    // Dropped on empty space, the node leaves its folder and goes to the root.
                    tnIt = (TreeNode)tnDragging.Clone();
                    AddQV(tvQuickView.Nodes, tnIt);
                    tnDragging.Remove();
                }
                if (tnIt != null)
                {
                    tvQuickView.SelectedNode = tnIt;
                }
                ShowQVTreeRootLines();
            }
            else
            {
                // dragging from ag manager view
                QuickView qvTarget = tnTarget != null ? tnTarget.Tag as QuickView : null;
                // Item lists are passed to the active manager view together with the manual quick
                // view they were dropped on.
                if (qvTarget == null || qvTarget.ViewType != QuickView.QV_TYPE_MANUAL)
                {
                    return;
                }
                activeManagerView.AddItemsToQV(qvTarget);
            }
        }

        private void tvQuickView_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // let the Delete key reach the tree view
            if (e.KeyCode == Keys.Delete)
            {
                e.IsInputKey = true;
            }
        }

        private void tvQuickView_DragLeave(object sender, EventArgs e)
        {
            // The highlight is cleared but the reference is kept; the next DragOver or drop reuses
            // it.
            if (tvNodeDragOverHighlight != null)
            {
                tvNodeDragOverHighlight.BackColor = tvMgnView.BackColor;
            }
        }

        private void tvQuickView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The menu opens one pixel to the right of the cursor.
            Point ptCursor = new Point(Cursor.Position.X + 1, Cursor.Position.Y);

            // Any click selects the node under the mouse, so right-click menu actions apply to it.
            tvQuickView.SelectedNode = e.Node;

            if (e.Button == MouseButtons.Right)
            {
                cmenuQuickView.Show(ptCursor);
            }
        }

        private void tvQuickView_MouseDown(object sender, MouseEventArgs e)
        {
            // This is the start point for the drag threshold in MouseMove; a new press also clears
            // both drag flags.
            pntQVMouseDown.X = e.X;
            pntQVMouseDown.Y = e.Y;

            bQVDragging = false;
            bLVDragging = false;
        }

        #endregion

        #region Manager View Tree

        private void tvMgnView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Feature nodes (nodes with children) pass through with no checks.
            if (e.Node.Nodes.Count > 0)
            {
                return;
            }

            // An Unknown action is a programmatic selection, and such selections are cancelled
            // while the clear flag is set. Any other selection clears the flag.
            if (e.Action == TreeViewAction.Unknown && bClearManagerView)
            {
                e.Cancel = true;
                return;
            }
            bClearManagerView = false;

            // Highlight-only selections keep the current content open.
            if (bHighlightManagerViewOnly)
            {
                return;
            }

            // The quick view still selected loses its changed mark before the switch.
            SetQuickViewChanged(false);

            if (!CloseContent())
            {
                bHighlightManagerViewOnly = false;
                e.Cancel = true;
                return;
            }
        }

        private void tvMgnView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Feature nodes do nothing here.
            if (e.Node.Nodes.Count > 0)
            {
                return;
            }

            if (tvMgnView.SelectedNode == null)
            {
                bHighlightManagerViewOnly = false;
                return;
            }
            // Clears the quick view selection, so only one tree shows a selected view.
            tvQuickView.SelectedNode = null;

            activeManagerView = e.Node.Tag as IManagerView;
            SetWorkbenchTitle(activeManagerView.ViewName);
            // Highlight-only: the title and active view change but the content does not, and the
            // flag is used once.
            if (bHighlightManagerViewOnly)
            {
                bHighlightManagerViewOnly = false;
                return;
            }

            // Select(null) opens the manager view without quick view properties.
            activeManagerView.Select(null);

            ShowContentView();
            UpdateMenuItemStatus();
            tvMgnView.Focus();
        }

        #endregion

        #region ContextMenuStrip SysTray

		private void sysTray_DoubleClick(object sender, EventArgs e)
		{
			// Command-line runs do not restore the window from the tray.
			if (!Configuration.CommandLine)
			{
				RestoreWindow();
			}
		}

		private void miSysTrayRestore_Click(object sender, EventArgs e)
		{
			// The restore item is disabled after use; maximizing or minimizing enables it again
			// through SizeChanged.
			ShowContentView();
			RestoreWindow();
			miSysTrayRestore.Enabled = false;
		}

		private void miSysTrayExit_Click(object sender, EventArgs e)
		{
			// Goes through OnClosing, which saves the workspace.
			Close();
		}

		#endregion

		#region WorkbenchForm
		private void WorkbenchForm_Shown(object sender, EventArgs e)
		{
			if (logger.IsDebugEnabled)
				logger.Debug("WorkbenchForm.WorkbenchForm_Shown()");

            // The splash closes once the main form is up.
            Activate();
			Splash.CloseForm();
			
			// If the workspace loaded before the form was shown, the UI is filled now. Otherwise
			// the form is marked as shown first, and workspace initialization runs with the form
			// visible.
			if (WorkspaceManager.WS_LOADED)
			{
				UpdateUIOnLoadedWS();
			}
			else
			{
				workbenchShown = true;
				WorkspaceManager.Instance.InitializeWorkspace(true);
				// A workspace chosen in the selection dialog fills the trees now.
				if (WorkspaceManager.WS_LOADED)
				{
					UpdateUIOnLoadedWS();
				}
			}

            // Lays out the main splitter after the trees may have changed.
            spcMain.PerformLayout();
        }

		private void WorkbenchForm_VisibleChanged(object sender, EventArgs e)
		{
			// Hiding the form saves the workspace.
			if (!this.Visible)
			{
				if (SaveWorkspace())
				{
					Configuration.SaveWorkspace();
				}
			}
		}

		private void WorkbenchForm_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				// Maximizing or minimizing enables the tray restore item.
				if (this.WindowState == FormWindowState.Maximized || this.WindowState == FormWindowState.Minimized)
				{
					EnableSysTrayRestoreMenu();
                }

                // When the window comes back from maximized with the content pane squeezed to its
                // minimum width, the splitter is placed so the pane regains its last width: val =
                // spcMain.Width − 1 − nLastRightPnlWidth, e.g. 1000 − 1 − 750 = 249. When val is
                // negative, 300 (the left minimum plus 100) is tried and capped at width − 700 −
                // 1. The result is not allowed below the 200 left minimum.
                if (staLastMainWndState == FormWindowState.Maximized
					&& spcMain.Panel2.Width <= spcMain.Panel2MinSize)
				{
                    int val = spcMain.Width - 1 - nLastRightPnlWidth;
                    if (val < 0)
                    {
                        val = spcMain.Panel1MinSize + 100;
                        if (val >= spcMain.Width - spcMain.Panel2MinSize)
                        {
                            val = spcMain.Width - spcMain.Panel2MinSize - 1;
                        }
                    }

					spcMain.SplitterDistance = (val > spcMain.Panel1MinSize) ? val : spcMain.Panel1MinSize;
					spcMain.FixedPanel = FixedPanel.Panel1;
				}
				else if (nLastMainWndWidth > 0 && this.Width > nLastMainWndWidth)
				{
					// A wider window keeps the tree pane fixed, so the content pane takes the
					// extra width.
					spcMain.FixedPanel = FixedPanel.Panel1;
				}
				else if (spcMain.Panel2.Width <= spcMain.Panel2MinSize)
				{
					// When the window shrinks with the content pane at its minimum, the splitter
					// moves left by the shrink amount and the content pane becomes the fixed one;
					// e.g. going from 1100 to 1000 wide with the splitter at 400 gives 300.
					spcMain.SplitterDistance -= (nLastMainWndWidth - this.Width);
					spcMain.FixedPanel = FixedPanel.Panel2;
				}
				else
				{
					spcMain.FixedPanel = FixedPanel.Panel1;
				}

				// The left split is handled the same way, with heights and the lower panel.
				if (staLastMainWndState == FormWindowState.Maximized
					&& spcLeft.Panel2.Height <= spcLeft.Panel2MinSize)
				{
                    int val = spcLeft.Height - 1 - nLastLeftPnl2Height;
                    if (val < 0)
                    {
                        val = spcLeft.Panel1MinSize + 100;
                        if (val >= spcLeft.Height - spcLeft.Panel2MinSize)
                        {
                            val = spcLeft.Height - spcLeft.Panel2MinSize - 1;
                        }
                    }

					spcLeft.SplitterDistance = (val > spcLeft.Panel1MinSize) ? val : spcLeft.Panel1MinSize;
					spcLeft.FixedPanel = FixedPanel.Panel1;
				}
				else if (nLastMainWndHeight > 0 && this.Height > nLastMainWndHeight)
				{
					spcLeft.FixedPanel = FixedPanel.Panel1;
				}
				else if (spcLeft.Panel2.Height <= spcLeft.Panel2MinSize)
				{
					spcLeft.FixedPanel = FixedPanel.Panel2;
				}
				else
				{
					spcLeft.FixedPanel = FixedPanel.Panel1;
				}
				// The current state and size become the baseline for the next change.
				staLastMainWndState = this.WindowState;
				nLastMainWndWidth = this.Width;
				nLastMainWndHeight = this.Height;
			}
			catch (Exception ex)
			{
				// Errors are logged at debug level and the resize goes on.
				logger.Debug("WorkbenchForm WorkbenchForm_SizeChanged " + ex);
			}

            spcMain.PerformLayout();
        }

        #endregion

		private void spcMain_Panel2_SizeChanged(object sender, EventArgs e)
		{
			// Fired when the content pane resizes, this records the lower left panel's height
			// while that height is above its minimum and the window is not minimized. SizeChanged
			// uses it to restore that height.
			if (this.WindowState != FormWindowState.Minimized && spcLeft.Panel2.Height > spcLeft.Panel2MinSize)
			{
				nLastLeftPnl2Height = spcLeft.Panel2.Height;
			}
		}

		private void spcLeft_Panel2_SizeChanged(object sender, EventArgs e)
		{
			// Likewise, this handler of the lower left panel records the content pane width.
			if (this.WindowState != FormWindowState.Minimized && spcMain.Panel2.Width > spcMain.Panel2MinSize)
			{
				nLastRightPnlWidth = spcMain.Panel2.Width;
			}
		}

		/// <summary>
		/// Raised by OnF1KeyPressed with the active manager view as sender.
		/// </summary>
		public event EventHandler F1Pressed;

        /// <summary>
        /// The GetFocus function retrieves the window handle to the window that has the keyboard focus,
        /// if the window is attached to the calling thread's message queue.
        /// </summary>
        /// <returns>The return value is the handle to the window with the keyboard focus.</returns>
        [DllImport("user32.dll", EntryPoint = "GetFocus", CharSet = CharSet.Auto)]
        internal static extern IntPtr GetFocus();

		/// <summary>
		/// Logs the close reason and detaches the audit log handler.
		/// </summary>
		private void WorkbenchForm_FormClosing(object sender, FormClosingEventArgs e)
		{
            logger.Debug("Workbench Form Closing event: Close reason:" + e.CloseReason);
            LoggingManager.LoggingMngr.UnsubscribeAuditLogHandler();
		}

        /// <summary>
        /// Drop down menu of a top level main menu item, rebuilt from the add-in tree after closing
        /// </summary>
        private class ItemDropDown : ToolStripDropDownMenu
        {
            /// <summary>
            /// The main menu item collection, in which UpdateToolStrip swaps the old top-level item
            /// for a rebuilt one.
            /// </summary>
            private ToolStripItemCollection collection;
            private string addInTreePath;
            private ToolStripDropDownMenu owner;
            /// <summary>
            /// Accessibility name of the top-level item this drop down belongs to.
            /// ts_item_DropDownOpening sets it, and it is used to find the item to replace.
            /// </summary>
            private string accessibilityObjectName;

            public string AccessibilityName
            {
                get { return accessibilityObjectName; }
                set { accessibilityObjectName = value; }
            }

            public ItemDropDown(ToolStripItemCollection it_col)
            {
                collection = it_col;
                addInTreePath = "/Fenvevo/Workbench/MainMenu";
            }

            /// <summary>
            /// Returns the last item with the given accessibility name, since the loop does not
            /// stop at a match; returns null when none has it.
            /// </summary>
            private ToolStripItem GetByAccessibilityName(ToolStripItemCollection collection, string AccessibilityName)
            {
                ToolStripItem found = null;
                foreach (ToolStripItem item in collection)
                {
                    if (item.AccessibilityObject.Name.Equals(AccessibilityName))
                    {
                        found = item;
                    }
                }
                return found;
            }

            private void UpdateToolStrip()
            {
                // Rebuilds the main menu items from the add-in tree and keeps only the one with
                // this drop down's accessibility name, putting it at the old item's index.
                foreach (object builtItem in AddInTree.GetTreeNode(addInTreePath).BuildChildItems(owner))
                {
                    if (builtItem is ToolStripItem && (builtItem as ToolStripItem).AccessibilityObject.Name.Equals(AccessibilityName))
                    {
                        ToolStripItem oldItem = GetByAccessibilityName(collection, accessibilityObjectName);
                        int index = collection.IndexOf(oldItem);
                        collection.Remove(oldItem);
                        // The rebuilt item keeps its own drop down: Mono shows a drop down handed
                        // over to another item empty.
                        collection.Insert(index, builtItem as ToolStripItem);
                        return;
                    }
                }
            }

            protected override void OnOpening(CancelEventArgs e)
            {
                base.OnOpening(e);

                // remove the items that are not displayed
                ToolStripItemCollection hiddenItems = new ToolStripItemCollection(this, new ToolStripItem[0]);
                // Items that are not Available are collected first and removed in a second loop,
                // so Items is not changed while it is being enumerated.
                foreach (ToolStripItem item in this.Items)
                {
                    // Mono fills DisplayedItems only at layout, after Opening; hidden items are
                    // the ones not Available.
                    if (!item.Available)
                    {
                        hiddenItems.Add(item);
                    }
                }
                // Hidden items are taken out of this drop down while it is open; after it closes,
                // the rebuilt top-level item brings a fresh set.
                foreach (ToolStripItem item in hiddenItems)
                {
                    if (this.Items.Contains(item))
                    {
                        this.Items.Remove(item);
                    }
                }
            }

            protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
            {
                base.OnClosed(e);
                // Mono still walks the menu's items while it closes, so the swap waits until then.
                BeginInvoke(new MethodInvoker(UpdateToolStrip));
            }
        }
    }
}
