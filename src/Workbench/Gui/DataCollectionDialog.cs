/*
 * Shows a modal consent form with yes and no radio buttons for data collection, and reads and
 * writes the flag on DataCollectionCtrl.Instance. The constructor builds the controls, then copies
 * the current flag into both the pending choice and the radio buttons. Clicking a radio button
 * only changes the pending choice. btnOk_Click writes that choice back through Save and then
 * closes, so closing the form any other way leaves the flag unchanged.
 */
using Fenvevo.Core.Services.DataCollection;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fenvevo.Core.Workbench.Gui
{
    public class DataCollectionDialog : Form
    {
        private IContainer components;

        private Button btnOk;

        private Panel pnlDescription;

        private Label lblDescription1;

        private Panel pnlPrivacyPolicy;

        private Panel pnlButtons;

        private Panel pnlRadio;

        private RadioButton radioNo;

        private RadioButton radioYes;

        private TextBox rtxtPrivacyPolicy;

        private Label lblDescription2;

        private Label lblDescription3;

        private DataCollectionCtrl dcontroller;

        /// <summary>
        /// Holds the pending choice, which only Save copies to the controller.
        /// </summary>
        private bool telemetry;

        public DataCollectionDialog()
        {
            this.InitializeComponent();
            // Must run after InitializeComponent, because that method creates the radio buttons
            // set here.
            this.ConfigureCurrentSettings();

            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataCollectionDialog));
            // Loads the icon from this form's resources under the key oem.
            this.Icon = (Icon)resources.GetObject("oem");
        }

        private void ConfigureCurrentSettings()
        {
            this.dcontroller = DataCollectionCtrl.Instance;
            this.telemetry = this.dcontroller.DataCollectionFlag;
            this.radioYes.Checked = this.dcontroller.DataCollectionFlag;
            this.radioNo.Checked = !this.dcontroller.DataCollectionFlag;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Save();
            this.Close();
        }

        private void radioYes_Click(object sender, EventArgs e)
        {
            this.telemetry = true;
        }

        private void radioNo_Click(object sender, EventArgs e)
        {
            this.telemetry = false;
        }

        private void Save()
        {
            this.dcontroller.DataCollectionFlag = this.telemetry;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataCollectionDialog));
            this.btnOk = new Button();
            this.pnlDescription = new Panel();
            this.lblDescription3 = new Label();
            this.lblDescription2 = new Label();
            this.lblDescription1 = new Label();
            this.pnlPrivacyPolicy = new Panel();
            this.rtxtPrivacyPolicy = new TextBox();
            this.pnlButtons = new Panel();
            this.pnlRadio = new Panel();
            this.radioNo = new RadioButton();
            this.radioYes = new RadioButton();
            this.pnlDescription.SuspendLayout();
            this.pnlPrivacyPolicy.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pnlRadio.SuspendLayout();
            base.SuspendLayout();

            //btnOk
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);

            //pnlDescription
            this.pnlDescription.Controls.Add(this.lblDescription3);
            this.pnlDescription.Controls.Add(this.lblDescription2);
            this.pnlDescription.Controls.Add(this.lblDescription1);
            resources.ApplyResources(this.pnlDescription, "pnlDescription");
            this.pnlDescription.Name = "pnlDescription";

            //lblDescription3
            resources.ApplyResources(this.lblDescription3, "lblDescription3");
            this.lblDescription3.Name = "lblDescription3";

            //lblDescription2
            resources.ApplyResources(this.lblDescription2, "lblDescription2");
            this.lblDescription2.Name = "lblDescription2";

            //lblDescription1
            resources.ApplyResources(this.lblDescription1, "lblDescription1");
            this.lblDescription1.Name = "lblDescription1";

            //pnlPrivacyPolicy
            this.pnlPrivacyPolicy.Controls.Add(this.rtxtPrivacyPolicy);
            resources.ApplyResources(this.pnlPrivacyPolicy, "pnlPrivacyPolicy");
            this.pnlPrivacyPolicy.Name = "pnlPrivacyPolicy";

            //rtxtPrivacyPolicy
            resources.ApplyResources(this.rtxtPrivacyPolicy, "rtxtPrivacyPolicy");
            this.rtxtPrivacyPolicy.BackColor = SystemColors.Control;
            this.rtxtPrivacyPolicy.BorderStyle = BorderStyle.FixedSingle;
            this.rtxtPrivacyPolicy.ForeColor = SystemColors.WindowText;
            this.rtxtPrivacyPolicy.Name = "rtxtPrivacyPolicy";
            this.rtxtPrivacyPolicy.ReadOnly = true;

            //pnlButtons
            this.pnlButtons.Controls.Add(this.btnOk);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";

            //pnlRadio
            this.pnlRadio.Controls.Add(this.radioNo);
            this.pnlRadio.Controls.Add(this.radioYes);
            resources.ApplyResources(this.pnlRadio, "pnlRadio");
            this.pnlRadio.Name = "pnlRadio";

            //radioNo
            resources.ApplyResources(this.radioNo, "radioNo");
            this.radioNo.Name = "radioNo";
            this.radioNo.TabStop = true;
            this.radioNo.UseVisualStyleBackColor = true;
            this.radioNo.Click += new EventHandler(this.radioNo_Click);

            //radioYes
            resources.ApplyResources(this.radioYes, "radioYes");
            this.radioYes.Name = "radioYes";
            this.radioYes.TabStop = true;
            this.radioYes.UseVisualStyleBackColor = true;
            this.radioYes.Click += new EventHandler(this.radioYes_Click);

            //DataCollectionDialog
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlRadio);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlPrivacyPolicy);
            this.Controls.Add(this.pnlDescription);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DataCollectionDialog";
            this.pnlDescription.ResumeLayout(false);
            this.pnlPrivacyPolicy.ResumeLayout(false);
            this.pnlPrivacyPolicy.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlRadio.ResumeLayout(false);
            this.pnlRadio.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
