using System;
using System.ComponentModel;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Versioning;

namespace Fenvevo.Core.Workbench.Gui
{
    /// <summary>
    /// The About box of the Help menu: product name, version and copyright.
    /// </summary>
    public class AboutDialog : Form
    {
        private IContainer components;

        private Label lblProduct;

        private Label lblVersion;

        private Label lblCopyright;

        private Button btnOk;

        public AboutDialog()
        {
            this.InitializeComponent();

            // The product label is appended to the caption loaded from resources, so this must
            // come after InitializeComponent. The label texts below overwrite their resource
            // defaults in the same way.
            this.Text = this.Text + " " + Configuration.ProductLabel;
            this.lblProduct.Text = Configuration.ProductLabel;
            // The about_version string is used as a format string whose {0} receives the version;
            // a string without a placeholder would show no version.
            this.lblVersion.Text = String.Format(ResourceService.GetString("about_version"),
                VersionProvider.AssemblyInformationalVersion);
            this.lblCopyright.Text = ResourceService.GetString("copyright") + " " + ResourceService.GetString("all_rights_reserved");
            // Only OEM builds change the icon; otherwise the one from resources stays.
            if (Configuration.Oem)
            {
                this.Icon = Fenvevo.Core.Workbench.Resources.StringResource.oem;
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutDialog));
            this.lblProduct = new Label();
            this.lblVersion = new Label();
            this.lblCopyright = new Label();
            this.btnOk = new Button();
            base.SuspendLayout();

            //lblProduct
            resources.ApplyResources(this.lblProduct, "lblProduct");
            this.lblProduct.Name = "lblProduct";

            //lblVersion
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";

            //lblCopyright
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.Name = "lblCopyright";

            //btnOk
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;

            //AboutDialog
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblProduct);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutDialog";
            this.ShowInTaskbar = false;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
