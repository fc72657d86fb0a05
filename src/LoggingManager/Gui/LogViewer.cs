/*
 * Shows audit log records in a read-only grid that can be sorted, searched, refreshed and
 * exported. When the form is shown, PrepareUiControls builds the grid columns and the search field
 * list on the UI thread, then a thread-pool work item calls Run, which posts LoadData back to the
 * grid's thread. LoadData turns each Operation from LoggingMngr into a UIAuditRecord in the shared
 * _bindingSource, a SortableBindingList that lets the grid sort by column. Typing in the search
 * box binds a filtered copy of that list, and empty text rebinds the full list. Export also starts
 * on the thread pool and uses Invoke to show the save dialog and write _logRecords on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Reflection;

using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Main.Resources;
using Fenvevo.Core.Workbench;
using KConfig = Fenvevo.Core.Services.Configuration.Configuration;

namespace Fenvevo.Core.LoggingManager.Gui
{
	public partial class LogVewer : Form
	{
		/// <summary>
		/// Every message from this dialog goes to the logger named "fenvevo.log".
		/// </summary>
		private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger("fenvevo.log");

		/// <summary>
		/// Raw records from the last LoadData. ExportData writes these, so an export holds every
		/// loaded record, not only the rows a search leaves visible.
		/// </summary>
		private List<Operation> _logRecords;

		/// <summary>
		/// Each value here must match a case in ApplySearching's switch and has a resource key
		/// "res_" plus its lowercased name, such as "res_userloginname".
		/// </summary>
		private readonly List<string> _filterFields = new List<string> { "OperationType", "UserLoginName", "Result" };

		/// <summary>
		/// The full, unfiltered list. The same instance is reused on each reload, which clears and
		/// refills it, so the grid keeps pointing at it.
		/// </summary>
		private readonly SortableBindingList<UIAuditRecord> _bindingSource = new SortableBindingList<UIAuditRecord>();

		public LogVewer()
		{
			this.InitializeComponent();

			// InitializeComponent runs first so the resource icon it sets can be replaced by the
			// OEM icon.
			if (KConfig.Oem)
			{
				this.Icon = StringResource.oem;
			}
		}

		/// <summary>
		/// Called only from thread-pool work items. Loading is posted to the grid's thread with
		/// BeginInvoke, so the "Finished" entry is logged before LoadData has run. Exceptions are
		/// only logged, not shown to the user.
		/// </summary>
		private void Run()
		{
			try
			{
				_logger.Debug("LogVewer.Run(): Started");

				if (this.dataGridViewAuditLog.InvokeRequired)
				{
					this.dataGridViewAuditLog.BeginInvoke(new EventHandler(delegate
					{
						_logger.Debug("LogVewer.Run(): try to load data");

						this.LoadData();

						_logger.Debug("LogVewer.Run(): load data is finished");
					}), this, null);
				}
				_logger.Debug("LogVewer.Run(): Finished");
			}
			catch (Exception exception)
			{
				_logger.Error("LogVewer.Run(): exception: ", exception);
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. Invoke blocks that thread while the save dialog and the
		/// export run on the UI thread, which owns the dialog and the progress control.
		/// </summary>
		private void ExportData()
		{
			this.Invoke(new EventHandler(delegate
			{
				if (this.exportFileDialog.ShowDialog().Equals(DialogResult.OK))
				{
					// The exporter receives the progress control, so progress is shown in the
					// dialog's own panel.
					LogExporter exporter = new LogExporter(this.exportFileDialog.FileName, _logRecords, this.progress);
					try
					{
						exporter.ExportRecords();
					}
					catch (Exception exception)
					{
						// Nothing was exported: the reason is shown.
						if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
						{
							// Right-to-left UI cultures get a right-aligned, RTL-reading message
							// box, and other cultures get the plain one.
							MessageBox.Show(this, exception.Message, ResourceService.GetString("res_export"), MessageBoxButtons.OK,
											MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
						}
						else
						{
							MessageBox.Show(this, exception.Message, ResourceService.GetString("res_export"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}), this, null);
		}

		#region -- Auxiliary methods --

		/// <summary>
		/// Load data and fill grid view
		/// </summary>
		private void LoadData()
		{
			_logger.Debug("LogVewer.LoadData(): Start loading audit logs");

			// Replaces any earlier load, so a refresh always starts from the current stored
			// records.
			_logRecords = LoggingMngr.GetAllRecords();

			progress.SetLoadingStyle(ProgressLoadingStyle.ProgressDefined);
			// The maximum is the record count, and positions run from 0 to Count - 1. For 3
			// records the bar is set to 0, 1 and 2.
			progress.SetProgressMax(_logRecords.Count);

			_logger.DebugFormat("LogVewer.LoadData(): {0} audit log records have been loaded", _logRecords.Count);
			int progressRow = 0;

			_bindingSource.Clear();

			foreach (Operation row in _logRecords)
			{
				UIAuditRecord record = null;

				// The case is chosen by the runtime type's simple name, so only LaunchOperation
				// and AuthOperation are mapped here.
				switch (row.GetType().Name)
				{
					case "LaunchOperation":
						LaunchOperation launchOperation = row as LaunchOperation;
						string localPassword = string.Empty;

						if (launchOperation != null)
						{
							localPassword = launchOperation.IsLocalPasswordUsed ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no");
						}

						string operationType = KConfig.Oem ? ResourceService.GetString("res_launch_oem_operation") : ResourceService.GetString("res_launch_operation");

						// The result text is looked up by "res_" plus the lowercased Result, so a
						// Result that prints as Failed looks up res_failed.
						record = new UIAuditRecord(row.OperationID,
												   operationType,
												   row.DateAndTime,
												   launchOperation.RunningPeriod,
												   row.UserLoginName,
												   ResourceService.GetString(string.Format("res_{0}", row.Result.ToString().ToLower())),
												   localPassword);
						break;
					case "AuthOperation":
						string isLocalPasswordEnabled = string.Empty;
						string isLocalPasswordChanged = string.Empty;

						AuthOperation authOperation = row as AuthOperation;
						if (authOperation != null)
						{
							isLocalPasswordEnabled = authOperation.IsLocalPasswordEnabled ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no");
						}

						if (authOperation != null)
						{
							isLocalPasswordChanged = authOperation.IsLocalPasswordChanged ? ResourceService.GetString("res_yes") : ResourceService.GetString("res_no");
						}

						// Auth operations use the second constructor, which leaves RunningPeriod
						// and IsLocalPasswordUsed null.
						record = new UIAuditRecord(row.OperationID,
												   ResourceService.GetString("res_modify_operation"),
												   row.DateAndTime,
												   row.UserLoginName,
												   ResourceService.GetString(string.Format("res_{0}", row.Result.ToString().ToLower())),
												   isLocalPasswordEnabled,
												   isLocalPasswordChanged);
						break;
				}
				_bindingSource.Add(record);
				progress.SetProgressPosition(progressRow);
				progressRow += 1;
			}

			// Assigned after the loop, so the grid binds once to the filled list and not to each
			// item as it is added.
			this.dataGridViewAuditLog.DataSource = _bindingSource;

			// NoProgress follows the defined-progress phase that was set before the loop.
			progress.SetLoadingStyle(ProgressLoadingStyle.NoProgress);

			this.UpdateSelectedRowsText();

			_logger.Debug("LogVewer.LoadData(): Finish loading audit logs");
		}

		private void PrepareUiControls()
		{
			// Init controls captions
			//
			this.dataGridViewAuditLog.AutoGenerateColumns = false;
			// Columns are defined by hand here. This has to happen before LoadData sets
			// DataSource, otherwise the grid would generate a column for every property.
			this.dataGridViewAuditLog.AutoSize = true;

			// UIAuditRecord has ten public properties, so eight columns are added.
			var properties = typeof(UIAuditRecord).GetProperties(BindingFlags.Instance | BindingFlags.Public);
			// consider the columns OperationID and RunningTime
			int columnCount = properties.Length - 2;
			// Integer division spreads the grid width evenly, so Math.Round has nothing left to
			// round. A grid 805 pixels wide gives 805 / 8 = 100 pixels per column.
			int colWidth = (int) Math.Round((double) (this.dataGridViewAuditLog.Width/columnCount));

			foreach (var auditParam in properties)
			{
				if (auditParam.Name == "OperationID" || auditParam.Name == "RunningTime")
				{
					continue;
				}

				var column = new DataGridViewTextBoxColumn();
				column.Width = colWidth;
				column.DataPropertyName = auditParam.Name;
				// The column name is the localized text found under "res_" plus the lowercased
				// property name.
				column.Name = ResourceService.GetString("res_" + auditParam.Name.ToLowerInvariant());
				this.dataGridViewAuditLog.Columns.Add(column);
			}

			this.toolStripButtonExport.Text = ResourceService.GetString("res_export");
			tsbRefresh.Text = ResourceService.GetString("res_refresh");

			// Prepare search controls
			//
			toolStripButtonSearch.Text = ResourceService.GetString("res_search");
			tsSearchText.ToolTipText = ResourceService.GetString("res_search_text");
			// Mono sizes a tool strip text box to its text, so an empty box would have no width.
			tsSearchText.TextBox.MinimumSize = new Size(150, 0);

			tsSearchField.ComboBox.Items.Clear();
			// The first item, "All", matches no named case in ApplySearching and falls to the
			// default branch, which searches every field.
			tsSearchField.ComboBox.Items.Add(new LocalizedItem("All", ResourceService.GetString("res_searchable_fields")));
			// Setting SelectedIndex raises SelectedIndexChanged, so ApplySearching runs once while
			// the search text is still empty.
			tsSearchField.ComboBox.SelectedIndex = 0;

			// The combo box is widened to fit its longest localized item plus 20 pixels of room
			// for the drop-down arrow.
			int maxWidth = TextRenderer.MeasureText(tsSearchField.ComboBox.SelectedItem.ToString(), tsSearchField.ComboBox.Font).Width + 20;
			foreach (string field in _filterFields)
			{
				LocalizedItem li = new LocalizedItem(field, ResourceService.GetString("res_" + field.ToLower()));
				tsSearchField.ComboBox.Items.Add(li);
				int nextWidth = TextRenderer.MeasureText(li.ToString(), tsSearchField.ComboBox.Font).Width + 20;
				if (nextWidth > maxWidth)
				{
					maxWidth = nextWidth;
				}
			}

			// DisplayMember and ValueMember name the fields of LocalizedItem. ToString also
			// returns DisplayName, and the width measurement above relies on that.
			tsSearchField.ComboBox.DisplayMember = "DisplayName";
			tsSearchField.ComboBox.ValueMember = "Value";
			tsSearchField.ComboBox.Size = new Size(maxWidth, tsSearchField.ComboBox.Size.Height);
		}

		/// <summary>
		/// Shown
		/// </summary>
		private void LogViewerShown(object sender, EventArgs e)
		{
			_logger.Debug("LogVewer.LogViewerShown(): LogVewer form displayed");

			// The columns are built before loading is queued, because LoadData binds the data
			// source that those columns read.
			this.PrepareUiControls();

			ThreadPool.QueueUserWorkItem(x =>
			{
				this.Run();
			});
		}

		/// <summary>
		/// Selection change event
		/// </summary>
		private void DataGridViewAuditLogSelectionChanged(object sender, EventArgs e)
		{
			this.UpdateSelectedRowsText();
		}

		/// <summary>
		/// Closing
		/// </summary>
		private void LogViewerFormClosing(object sender, FormClosingEventArgs e)
		{
			_logger.Debug("LogVewer.LogViewerFormClosing(): LogVewer form stated closing");

			// The progress control is disposed while the form closes. An export or load still
			// running would then be using a disposed control.
			this.progress.Dispose();

			_logger.Debug("LogVewer.LogViewerFormClosing(): LogVewer form closed");
		}

		/// <summary>
		/// Refresh
		/// </summary>
		private void TsbRefreshClick(object sender, EventArgs e)
		{
			// Clearing the text goes through ApplySearching, which puts the full list back before
			// the reload is queued.
			tsSearchText.Clear();

			ThreadPool.QueueUserWorkItem(x =>
			{
				this.Run();
			});
		}

		/// <summary>
		/// Clear search
		/// </summary>
		private void ToolStripButtonSearchClick(object sender, EventArgs e)
		{
			(sender as ToolStripButton).Enabled = false;
			// Clearing the text raises TextChanged, and ApplySearching then restores the full
			// list.
			tsSearchText.Clear();
		}

		/// <summary>
		/// Search Criteria
		/// </summary>
		private void TsSearchTextTextChanged(object sender, EventArgs e)
		{
			this.ApplySearching();
		}

		/// <summary>
		/// Search Field
		/// </summary>
		private void TsSearchFieldSelectedIndexChanged(object sender, EventArgs e)
		{
			this.ApplySearching();
		}

		/// <summary>
		/// Provides F1 help function and provides help on the dialog fields.
		/// </summary>
		private void AuditLogReportsDlgHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			this.Help();
		}

		/// <summary>
		/// Make help
		/// </summary>
		private void Help()
		{
			// The help file type chooses between the new and the old topic title for this form's
			// type name.
			if (WorkbenchForm.Instance.IsHelpFileENorJA)
			{
				System.Windows.Forms.Help.ShowHelp(new Form(),
							  WorkbenchForm.Instance.HelpFilePath,
							  HelpNavigator.Topic,
							  HelpTopicTitles.GetNewTopicTitle(this.GetType().Name));
			}
			else
			{
				System.Windows.Forms.Help.ShowHelp(new Form(),
							  WorkbenchForm.Instance.HelpFilePath,
							  HelpNavigator.Topic,
							  HelpTopicTitles.GetOldTopicTitle(this.GetType().Name));
			}
		}

		private void ApplySearching()
		{
			// The assignment enables the search button only when there is text, and the same value
			// chooses the branch.
			if (toolStripButtonSearch.Enabled = !string.IsNullOrEmpty(tsSearchText.Text))
			{
				// The filter copies _bindingSource in its current order, including any column sort
				// already applied.
				var rawRecords = new List<UIAuditRecord>(this._bindingSource);
				var searchParameter = tsSearchField.ComboBox.SelectedItem as LocalizedItem;
				// Matching is a case-insensitive substring test. For example, "Adm" becomes "adm"
				// and matches the login name "Admin".
				string searchText = this.tsSearchText.Text.ToLower();
				List<UIAuditRecord> records;

				switch (searchParameter.Value)
				{
					case "OperationType":
						records = (from r in rawRecords where r.OperationType.ToLower().Contains(searchText) select r).ToList();
						break;
					case "UserLoginName":
						records = (from r in rawRecords where r.UserLoginName.ToLower().Contains(searchText) select r).ToList();
						break;
					case "Result":
						records = (from r in rawRecords where r.Result.ToString().ToLower().Contains(searchText) select r).ToList();
						break;
					default:
						records = (from r in rawRecords where (r.OperationType.ToLower().Contains(searchText)
																|| r.UserLoginName.ToLower().Contains(searchText)
																|| r.Result.ToString().ToLower().Contains(searchText))
														  select r).ToList();
						break;
				}
				// The filtered rows are bound through a new BindingSource over a plain List,
				// separate from _bindingSource, so filtering never removes anything from the full
				// list.
				BindingSource source = new BindingSource();
				source.DataSource = records;
				this.dataGridViewAuditLog.DataSource = source;
				this.dataGridViewAuditLog.Update();
			}
			else
			{
				toolStripButtonSearch.Enabled = false;
				// Rebinding the full list undoes any filter, including one left by an earlier
				// search.
				this.dataGridViewAuditLog.DataSource = _bindingSource;
				this.dataGridViewAuditLog.Update();
			}
			this.UpdateSelectedRowsText();
		}

		private void UpdateSelectedRowsText()
		{
			// Both counts use "N0" in the UI culture, so 1234 rows show as "1,234" under en-US.
			// The resource string supplies the wording around the selected count and the total
			// count.
			this.labelSelectedCounter.Text = string.Format(ResourceService.GetString("res_selected_records"),
													 this.dataGridViewAuditLog.SelectedRows.Count.ToString("N0", System.Threading.Thread.CurrentThread.CurrentUICulture),
													 this.dataGridViewAuditLog.Rows.Count.ToString("N0", System.Threading.Thread.CurrentThread.CurrentUICulture));
		}

		private void ToolStripButtonExportClick(object sender, EventArgs e)
		{
			// Export is started on the thread pool, and ExportData marshals its UI work back with
			// Invoke.
			ThreadPool.QueueUserWorkItem(x =>
			{
				this.ExportData();
			});
		}

		#region -- Nested Types --

		/// <summary>
		/// Item shown in the search field combo box. Value is the key ApplySearching matches, and
		/// DisplayName is the localized text.
		/// </summary>
		public sealed class LocalizedItem
		{
			public string DisplayName;
			public string Value;

			public LocalizedItem(string value, string displayName)
			{
				this.Value = value;
				this.DisplayName = displayName;
			}

			public override string ToString()
			{
				return this.DisplayName;
			}
		}

		#endregion

		#endregion
	}

	/// <summary>
	/// Audit record shown in the grid.
	/// </summary>
	public sealed class UIAuditRecord
	{
		public Guid OperationID { get; set; }
		public string OperationType { get; set; }
		public DateTime DateAndTime { get; set; }
		public string UserLoginName { get; set; }
		public string Result { get; set; }
		/// <summary>
		/// Neither constructor sets this property, and PrepareUiControls skips it and OperationID,
		/// so they never become grid columns.
		/// </summary>
		public DateTime? RunningTime { get; set; }
		public string RunningPeriod { get; set; }
		public string IsLocalPasswordUsed { get; set; }
		public string IsLocalPasswordEnabled { get; set; }
		public string IsLocalPasswordChanged { get; set; }

		public UIAuditRecord(Guid operationId,
						   string operationType,
						   DateTime dateAndTime,
						   TimeSpan runningPeriod,
						   string userLoginName,
						   string result,
						   string isLocalPasswordUsed)
		{
			this.OperationID = operationId;
			this.OperationType = operationType;
			this.DateAndTime = dateAndTime;
			// A zero period becomes empty text. Any other period is formatted as
			// days.hours:minutes:seconds, so 1 day, 2 h, 3 min and 4 s gives "01.02:03:04".
			this.RunningPeriod = runningPeriod.Equals(TimeSpan.Zero) ? string.Empty : string.Format("{0:dd\\.hh\\:mm\\:ss}", runningPeriod);
			this.UserLoginName = userLoginName;
			this.Result = result;
			this.IsLocalPasswordUsed = isLocalPasswordUsed;
		}

		/// <summary>
		/// Constructor for authentication records. It leaves RunningPeriod and IsLocalPasswordUsed
		/// unset.
		/// </summary>
		public UIAuditRecord(Guid operationId,
						   string operationType,
						   DateTime dateAndTime,
						   string userLoginName,
						   string result,
						   string isLocalPasswordEnabled,
						   string isLocalPasswordChanged)
		{
			this.OperationID = operationId;
			this.OperationType = operationType;
			this.DateAndTime = dateAndTime;
			this.UserLoginName = userLoginName;
			this.Result = result;
			this.IsLocalPasswordEnabled = isLocalPasswordEnabled;
			this.IsLocalPasswordChanged = isLocalPasswordChanged;
		}
	}

	/// <summary>
	/// Represents a sortable binding list
	/// </summary>
	public sealed class SortableBindingList<T> : BindingList<T> where T : class
	{
		private bool _isSorted;
		private ListSortDirection _sortDirection;
		private PropertyDescriptor _sortProperty;

		protected override bool SupportsSortingCore => true;

		protected override bool IsSortedCore => _isSorted;

		protected override ListSortDirection SortDirectionCore => _sortDirection;

		protected override PropertyDescriptor SortPropertyCore => _sortProperty;

		#region -- Constructors --

		public SortableBindingList()
		{
		}

		public SortableBindingList(IList<T> list) : base(list)
		{
		}

		#endregion

		#region -- Auxiliary Methods --

		protected override void RemoveSortCore()
		{
			_isSorted = false;
			_sortDirection = ListSortDirection.Ascending;
			_sortProperty = null;
		}

		protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
		{
			_sortProperty = prop;
			_sortDirection = direction;
			// The sort only happens when the backing store is a List<T>. Otherwise the method
			// returns without marking the list as sorted.
			if (!(this.Items is List<T> items))
			{
				return;
			}
			// The sort reorders the backing list in place without raising an event for each item.
			// The single Reset event below then tells the grid to redraw every row.
			items.Sort(Compare);
			_isSorted = true;
			//fire an event that the list has been changed.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		private int Compare(T lhs, T rhs)
		{
			// OnComparison gives the ascending order, and negating its result reverses it for a
			// descending sort.
			int result = OnComparison(lhs, rhs);
			//invert if descending
			if (_sortDirection == ListSortDirection.Descending)
				result = -result;

			return result;
		}

		private int OnComparison(T lhs, T rhs)
		{
			object lhsValue = lhs == null ? null : _sortProperty.GetValue(lhs);
			object rhsValue = rhs == null ? null : _sortProperty.GetValue(rhs);
			// Null values sort before non-null ones in ascending order, and two nulls compare as
			// equal.
			if (lhsValue == null)
			{
				return (rhsValue == null) ? 0 : -1; //nulls are equal
			}
			if (rhsValue == null)
			{
				return 1; //first has value, second doesn't
			}
			if (lhsValue is IComparable)
			{
				// Convert date string to DateTime for comparing
				//
				if (_sortProperty.Name.Equals("fExpiration"))
				{
					// For this property both values are parsed as dates. Text that does not parse
					// becomes DateTime.MinValue and sorts first.
					DateTime.TryParse(lhsValue.ToString(), out var value0);
					DateTime.TryParse(rhsValue.ToString(), out var value1);
					return value0.CompareTo(value1);
				}
				return ((IComparable)lhsValue).CompareTo(rhsValue);
			}
			if (lhsValue.Equals(rhsValue))
			{
				return 0; //both are the same
			}
			// Values that are neither comparable nor equal fall back to an ordinal comparison of
			// their ToString text.
			return lhsValue.ToString().CompareTo(rhsValue.ToString());
		}

		#endregion
	}
}
