namespace UnitRacer.ReportInspector.Views.Common {
    partial class TermSelector {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cbTerm = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbTerm
            // 
            this.cbTerm.DisplayMember = "Text";
            this.cbTerm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTerm.FormattingEnabled = true;
            this.cbTerm.Location = new System.Drawing.Point(0, 0);
            this.cbTerm.Name = "cbTerm";
            this.cbTerm.Size = new System.Drawing.Size(442, 21);
            this.cbTerm.TabIndex = 0;
            this.cbTerm.ValueMember = "Value";
            this.cbTerm.SelectedIndexChanged += new System.EventHandler(this.cbTerm_OnSelectedIndexChanged);
            // 
            // TermSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbTerm);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(0, 21);
            this.Name = "TermSelector";
            this.Size = new System.Drawing.Size(442, 21);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbTerm;

    }
}
