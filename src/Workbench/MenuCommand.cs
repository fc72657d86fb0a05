/*
 * Implements the workbench's menu commands, each acting through the single WorkbenchForm.Instance.
 * The edit commands forward to the active manager view only when one exists and otherwise do
 * nothing. OmniBoxCommand builds a small search form once per command object, fills its
 * autocomplete list from a features XML file beside the assembly on each Run, and on GO checks the
 * typed feature and the selected device. It then asks classes loaded by reflection whether the
 * device supports the feature, sets GlobalOmni.GlobalVar from that check and loads and runs the
 * feature's own class. OnlineCommand opens a web page and logs failures only at debug level.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

using ICSharpCode.Core;
using Fenvevo.Core.Workbench.Gui;
using Fenvevo.Core.Services.Configuration;
using System.Data;
using System.IO;


namespace Fenvevo.Core.Workbench
{
	/// <summary>
	/// Handles "Exit" menu item of File menu
	/// </summary>
	public sealed class ExitCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			WorkbenchForm.Instance.Close();
		}
	}

    /// <summary>
    /// Handles closing the workbench window
    /// </summary>
    public sealed class CloseWndCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkbenchForm.Instance.CloseContent();
            WorkbenchForm.Instance.EnableSysTrayRestoreMenu();
            WorkbenchForm.Instance.CloseWindow();
        }
    }

	/// <summary>
	/// Handles "New" > "Folder" 
	/// </summary>
	public sealed class NewFolderCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			WorkbenchForm.Instance.AddQuickViewFolder();
		}
	}

    /// <summary>
    /// Handles "Undo" On edit Menu
    /// </summary>
    public sealed class UndoCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            // Right-to-left UI cultures get right-aligned, right-to-left reading text; all others
            // get the default message box.
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true)
            {
                MessageBox.Show("UndoCommand", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
            }
            else
            {
                MessageBox.Show("UndoCommand");
            }
        }
    }

	/// <summary>
	/// Handles "Cut" On edit Menu
	/// </summary>
	public sealed class CutCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			// With no active view there is nothing to act on, so the command does nothing; Copy,
			// Paste, Select All and Find below keep the same rule.
			if (WorkbenchForm.Instance.ActiveManagerView != null)
			{
				WorkbenchForm.Instance.ActiveManagerView.Cut();
			}
		}
	}

	/// <summary>
	/// Handles "Copy" On edit Menu
	/// </summary>
	public sealed class CopyCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			if (WorkbenchForm.Instance.ActiveManagerView != null)
			{
				WorkbenchForm.Instance.ActiveManagerView.Copy();
			}
		}
	}

    /// <summary>
    /// Handles "Paste" On edit Menu
    /// </summary>
    public sealed class PasteCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            if (WorkbenchForm.Instance.ActiveManagerView != null)
            {
                WorkbenchForm.Instance.ActiveManagerView.Paste();
            }
        }
    }

	/// <summary>
	/// Handles "Select All" On edit Menu
	/// </summary>
	public sealed class SelectAllCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			if (WorkbenchForm.Instance.ActiveManagerView != null)
			{
				WorkbenchForm.Instance.ActiveManagerView.SelectAll();
			}
		}
	}

	/// <summary>
	/// Handles "Search" On edit Menu
	/// </summary>
	public sealed class FindCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			if (WorkbenchForm.Instance.ActiveManagerView != null)
			{
				WorkbenchForm.Instance.ActiveManagerView.FocusQuickSearch();
			}
		}
	}

    /// <summary>
    /// Handles "Rename" Menu
    /// </summary>
    public sealed class RenameCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkbenchForm.Instance.BeginRenameSelectedQuickView();
        }
    }

    /// <summary>
    /// Handles "Delete" Menu from Edit menu
    /// </summary>
    public sealed class DeleteCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            Control oFocusControl = WorkbenchForm.Instance.FocusControl;

            if ((oFocusControl == null) || (oFocusControl.Name == null))
            {
                return;
            }

            // Delete acts only when the focused control is named "tvQuickView" and a quick view is
            // selected; focus anywhere else, or no focus at all, leaves the command without
            // effect.
            if (oFocusControl.Name.Equals("tvQuickView") && (WorkbenchForm.Instance.SelectedQuickView != null))
            {
                WorkbenchForm.Instance.DeleteQuickView();
            }
        }
    }

    /// <summary>
    /// Handles "Options" Menu
    /// </summary>
    public sealed class OptionsCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            using (OptionsDialog optDlg = new OptionsDialog())
            {
                optDlg.ShowDialog();
            }
        }
    }

	/// <summary>
	/// Handles "New" > "Dynamic View" 
	/// </summary>
	public sealed class AddDynamicViewCommand : AbstractKMMenuCommand 
	{
		public override void Run()
		{
			WorkbenchForm.Instance.AddQuickView(QuickView.QV_TYPE_DYNAMIC);
		}
	}

	/// <summary>
	/// Handles "New" > "Manual View" 
	/// </summary>
	public sealed class AddManualViewCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			WorkbenchForm.Instance.AddQuickView(QuickView.QV_TYPE_MANUAL);
		}
	}
	
	/// <summary>
	/// Handles "Update" from View menu 
	/// </summary>
	public sealed class UpdateViewCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			WorkbenchForm.Instance.UpdateQuickView();      
		}
	}

	/// <summary>
	/// Handles "Duplicate" from View menu 
	/// </summary>
	public sealed class DuplicateQVCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			WorkbenchForm.Instance.DuplicateQuickView();
		}

	}

    /// <summary>
    /// Handles "Delete" from View menu 
    /// </summary>
    public sealed class DeleteQVCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            // Unlike the Edit menu delete, this calls DeleteQuickView whatever control has the
            // focus.
            WorkbenchForm.Instance.DeleteQuickView();
        }

    }

    public sealed class HelpCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            // With an active view, help goes through the form's F1 handling; otherwise the topic
            // is shown directly.
            if (WorkbenchForm.Instance.ActiveManagerView != null)
            {
                WorkbenchForm.Instance.OnF1KeyPressed();
            }
            else
            {
                // A new blank Form serves only as the owner Help.ShowHelp needs; the topic title
                // comes from the new or old title set depending on IsHelpFileENorJA.
                Form mainForm = new Form();
                if (WorkbenchForm.Instance.IsHelpFileENorJA)
                {
                    Help.ShowHelp(mainForm, WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, HelpTopicTitles.GetNewTopicTitle("MenuCommands_Workbench"));
                }
                else
                {
                    Help.ShowHelp(mainForm, WorkbenchForm.Instance.HelpFilePath, HelpNavigator.Topic, HelpTopicTitles.GetOldTopicTitle("MenuCommands_Workbench"));
                }
            }
        }
    }

	/// <summary>
	/// Handles "About" menu item of Help Menu
	/// </summary>
	public sealed class AboutCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
            using (AboutDialog about = new AboutDialog())
            {
                about.ShowDialog();
            }
		}
	}

    /// <summary>
	/// Handles "GARVEZO Update" menu item of Help Menu
	/// </summary>
    public sealed class UpdateGARVEZOCommand : AbstractKMMenuCommand
    {
        public override void Run()
        {
            WorkbenchForm.Instance.StartGARVEZOUpdate();
        }
    }
	/// <summary>
	/// Handles "Omni Box" menu item of Help Menu
	/// </summary>
    public sealed class OmniBoxCommand : AbstractKMMenuCommand
    {
        /// <summary>
        /// Filled from column 1 of the features table on each Run and searched by the click
        /// handler, which can only fire after Run has shown the form.
        /// </summary>
        string[] featureNames;

        private List<string> deviceList;
        private string deviceId;
        /// <summary>
        /// The search form and its two controls are created with the command object and reused by
        /// every Run of it.
        /// </summary>
        private System.Windows.Forms.TextBox omniTBox = new TextBox();
        private System.Windows.Forms.Button omniBtn = new Button();
        private System.Windows.Forms.Form Omnidlg = new Form();
        private DataSet ds = new DataSet();

               

        public OmniBoxCommand()
        {
            Initialize();
        }
        private void Initialize()
        {


            // The text box spans 0 to 500 pixels and the GO button 500 to 540, inside a
            // 560-pixel-wide tool window.
            omniTBox.Location = new System.Drawing.Point(0,0);
            omniTBox.Size = new System.Drawing.Size(500, 20);
            omniTBox.BackColor = System.Drawing.Color.White;

            Omnidlg.Text = "Universal Search Box";
            Omnidlg.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Omnidlg.Size = new System.Drawing.Size(560, 45);
            Omnidlg.Controls.Add(omniTBox);
            Omnidlg.StartPosition = FormStartPosition.CenterScreen;
            omniTBox.Select(omniTBox.Text.Length, 0);
            Omnidlg.ActiveControl = omniTBox;
            omniTBox.TabIndex = 0;
            omniBtn.Text = "GO";
            omniBtn.Location = new System.Drawing.Point(500, 0);
            omniBtn.Size = new System.Drawing.Size(40, 20);
            // Makes Enter in the text box act as a click on GO.
            Omnidlg.AcceptButton = omniBtn;
            omniBtn.Click += new EventHandler(omniBtn_Click);
            Omnidlg.Controls.Add(omniBtn);

        }
        public override void Run()
        {
            // Cleared first so a value from an earlier search does not remain when this run stops
            // early.
            GlobalOmni.GlobalVar = "";
            omniTBox.Text = string.Empty;
            // The active view is matched by its ToString value, so only the device list and device
            // map views are accepted; with no active view the same warning shows.
            if (WorkbenchForm.Instance.ActiveManagerView == null || WorkbenchForm.Instance.ActiveManagerView.ToString() != "Fenvevo.Device.Applications.DeviceInfo.DevicesManagerView" && WorkbenchForm.Instance.ActiveManagerView.ToString() != "Fenvevo.Device.Applications.DeviceMap.MapViewManagerView")
            {
                MessageBox.Show(WorkbenchForm.Instance, "The Omnibox feature can be accessed only in the Device view.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // CodeBase is a URI; LocalPath turns it into a file path, so the XML is read from the
            // folder holding this assembly.
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string featuresPath = Path.GetDirectoryName(uri.LocalPath);
            featuresPath += "\\GARVEZOFeatures.xml";
            // ReadXml throws if the file is missing or malformed, and nothing here catches it.
            ds.ReadXml(featuresPath);
            // Only the first selected id is kept here; a selection of several devices still opens
            // the form, and the click handler refuses it.
            deviceList = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
            if (deviceList.Count > 0)
            {
                deviceId = deviceList[0];
            }
            else
            {
                MessageBox.Show(WorkbenchForm.Instance, "Please select a device before accessing Omnibox search feature.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // One slot per row of the first table, so three rows give three names.
            featureNames = new string[ds.Tables[0].Rows.Count];
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                featureNames[i] = ds.Tables[0].Rows[i][1].ToString();
            }
                 
           
            omniTBox.AutoCompleteCustomSource.AddRange(featureNames);
            omniTBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            omniTBox.AutoCompleteSource = AutoCompleteSource.CustomSource;

            // ShowDialog blocks until the form closes, either by the user or by the click handler
            // setting DialogResult after a navigation.
            Omnidlg.ShowDialog();
            Omnidlg.ActiveControl = omniTBox;
        }
        private void omniBtn_Click(object sender, EventArgs e)
        {
            string searchElement = omniTBox.Text;
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string appPath = Path.GetDirectoryName(uri.LocalPath);
            // All plug-in paths below are relative to the parent of the assembly's folder, so an
            // assembly in ...\bin makes the parent of bin the root.
            string garvezoPath = Directory.GetParent(appPath).FullName;

            // Whitespace-only input counts as empty.
            if (String.IsNullOrEmpty(searchElement.Trim()))
            {
                MessageBox.Show(WorkbenchForm.Instance, "Please enter the section or element to be navigated.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Both sides are lowered, so "Network" matches a listed "network".
            bool exist = Array.Exists(featureNames, delegate(string element) { return element.ToLower() == searchElement.ToLower(); });
            if (!exist)
            {
                MessageBox.Show(WorkbenchForm.Instance, "The section entered for navigation search does not exist. Please change the navigation criteria.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;

            }
            if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds.Count > 1)
            {
                MessageBox.Show(WorkbenchForm.Instance, "Please select only one device for omnibox search", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
                
            }
            DataRow dr = WorkbenchForm.Instance.ActiveManagerView.SelectedDeviceRow;
            // Column 2 of the selected row is compared with "Not Connected"; any other value lets
            // the search go on.
            if (dr.ItemArray[2].ToString() == "Not Connected")
            {
                MessageBox.Show(WorkbenchForm.Instance, "The selected device is currently offline. Please use omnibox only for online devices.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Column 12 of the selected row is passed to the support check alongside the id list.
            string devId = dr.ItemArray[12].ToString();

            // checking whether the device supports the omni box feature
            Type opClassTypes = Assembly.LoadFrom(garvezoPath+"\\system\\Device.Base\\Device.Controllers.DeviceController.dll").GetType("Fenvevo.Device.Controllers.DeviceController.Operators.Search.OmniSupportCheck");
            // A null argument array makes CreateInstance use the parameterless constructor.
            Object opClass = System.Activator.CreateInstance(opClassTypes, null);
            System.Reflection.MethodInfo opClassMethod = opClassTypes.GetMethod("GetMultiPropSupported");
            List<int> idList = new List<int>();
            // Single quotes in the typed text are doubled so it stays one literal in the DataTable
            // filter, e.g. it's becomes 'it''s'.
            DataRow[] rows = ds.Tables[0].Select("FeatureName='" + omniTBox.Text.Replace("'", "''") + "'");
            // Column 0 of the first matching row is later matched against parent_id, and column 4
            // picks the check: 0 runs the top-level check; a value such as 7 looks up the row with
            // id 7, and if that row's column 4 is 0 the group under this row is checked, otherwise
            // only this row's column 5.
            int parentID = Convert.ToInt32(rows[0][0]);
            int siblingID = Convert.ToInt32(rows[0][4]); 
            if (siblingID == 0)// is a top level element
            {
                Type topOpClassTypes = Assembly.LoadFrom(garvezoPath+"\\addins\\Device\\Device.NetworkSettings\\Device.NetworkSettings.dll").GetType("Fenvevo.Device.Applications.DeviceNetworkSettings.OmniPublicConditionEval");
                Object topOpClass = System.Activator.CreateInstance(topOpClassTypes, null);
                System.Reflection.MethodInfo topOpClassMethod = topOpClassTypes.GetMethod("OmniTopLevelSettingSupported");
                Object[] topArgs = { omniTBox.Text };

                // True clears GlobalVar; false warns and returns before any feature class is
                // loaded.
                if (Convert.ToBoolean(topOpClassMethod.Invoke(topOpClass, topArgs)))
                {
                    GlobalOmni.GlobalVar = "";
                }
                else
                {
                    MessageBox.Show(WorkbenchForm.Instance, "The property searched is not available for the selected device.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
            else
            {
                // The id is compared as a quoted string, so siblingID 7 gives the filter id='7'.
                DataRow[] rows1 = ds.Tables[0].Select("id='" + siblingID.ToString() + "'");

                if (Convert.ToInt32(rows1[0][4]) == 0) // Is a child node 
                {
                    // Column 5 of every row whose parent_id equals this row's column 0 goes into
                    // idList, so support is asked for the whole group; with no such rows an empty
                    // list is still passed.
                    DataRow[] childNodes = ds.Tables[0].Select("parent_id='" + parentID.ToString() + "'");
                    if (childNodes.Length > 0)
                    {
                        foreach (DataRow node in childNodes)
                        {
                            idList.Add(Convert.ToInt32(node[5]));
                        }
                    }

                    Object[] args = { idList, devId };

                    if (Convert.ToBoolean(opClassMethod.Invoke(opClass, args)))
                    {
                        // On success the typed text itself becomes GlobalVar.
                        GlobalOmni.GlobalVar = omniTBox.Text;
                    }
                    else
                    {
                        MessageBox.Show(WorkbenchForm.Instance, "The property searched is not available for the selected device.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }
                }
                else // is a Parent Node
                {

                    // Only this row's column 5 is checked, and on success GlobalVar takes column 1
                    // of the row found through column 4, not the typed text.
                    idList.Add(Convert.ToInt32(rows[0][5]));

                    Object[] args = { idList, devId };

                    if (Convert.ToBoolean(opClassMethod.Invoke(opClass, args)))
                    {
                        GlobalOmni.GlobalVar = Convert.ToString(rows1[0][1]);
                    }
                    else
                    {
                        MessageBox.Show(WorkbenchForm.Instance, "The property searched is not available for the selected device.", WorkbenchForm.Instance.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }

                }
            }


            // The path is the root plus column 2 exactly as stored, so column 2 must begin with a
            // backslash; column 3 names the type whose Run is called with no arguments on a new
            // instance.
            Type classTypes = Assembly.LoadFrom(garvezoPath+rows[0][2].ToString()).GetType(rows[0][3].ToString());
            MethodInfo info = classTypes.GetMethod("Run");
            Object obj = System.Activator.CreateInstance(classTypes, null);
            info.Invoke(obj, null);
            // Navigated: the search box closes.
            Omnidlg.DialogResult = DialogResult.OK;
        }

        
    }

	/// <summary>
	/// Handles "Send Notification to OEM" from Help menu item
	/// </summary>
	public sealed class OnlineCommand : AbstractKMMenuCommand
	{
		public override void Run()
		{
			try
			{
				string url = "http://" + ResourceService.GetString ("online");
				// Mono hands a bare URL to no browser; there the desktop's opener is asked to.
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					Process.Start ("xdg-open", url);
				}
				else
				{
					// On .NET Framework Process.Start uses the shell by default, which opens the
					// URL in the default browser.
					Process.Start (url);
				}
			}
			catch (Exception e)
			{
				// Any failure to start the browser is swallowed; the user sees nothing, and it is
				// logged only when debug logging is on.
				if (WorkbenchForm.logger.IsDebugEnabled)
				{
					WorkbenchForm.logger.Debug ("OnlineCommand", e);
				}
			}
		}
	}
}
