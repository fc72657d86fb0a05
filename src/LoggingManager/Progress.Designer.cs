namespace Fenvevo.Core.LoggingManager
{
    partial class Progress
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.labelLoading = new System.Windows.Forms.Label();
			this.progressBarLoading = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
			this.buttonCancel.FlatAppearance.BorderSize = 0;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = false;
			// 
			// labelLoading
			// 
			resources.ApplyResources(this.labelLoading, "labelLoading");
			this.labelLoading.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.labelLoading.Name = "labelLoading";
			// 
			// progressBarLoading
			// 
			resources.ApplyResources(this.progressBarLoading, "progressBarLoading");
			this.progressBarLoading.ForeColor = System.Drawing.Color.Lime;
			this.progressBarLoading.Name = "progressBarLoading";
			// 
			// SimpleProgress
			// 
			this.Controls.Add(this.labelLoading);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.progressBarLoading);
			this.Name = "SimpleProgress";
			resources.ApplyResources(this, "$this");
			this.Resize += new System.EventHandler(this.SimpleProgress_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.ProgressBar progressBarLoading;
    }
}
