namespace UnitRacer.ReportInspector.Views.Common
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Resources=ReportInspector.Properties.Resources;

    partial class MultiTermSelectorItem
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer
            components;

        private System.Windows.Forms.TableLayoutPanel table;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.Button btnAction;
        private TermSelector termSelector;
        private System.Windows.Forms.CheckBox cbTransform;
        private System.Windows.Forms.ToolTip toolTip;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiTermSelectorItem));
            table = new System.Windows.Forms.TableLayoutPanel();
            btnColor = new System.Windows.Forms.Button();
            cbTransform = new System.Windows.Forms.CheckBox();
            termSelector = new TermSelector();
            btnAction = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(this.components);
            table.SuspendLayout();
            SuspendLayout();
            // 
            // table
            // 
            table.ColumnCount = 4;
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            table.Controls.Add(this.btnColor, 0, 0);
            table.Controls.Add(this.cbTransform, 1, 0);
            table.Controls.Add(this.termSelector, 2, 0);
            table.Controls.Add(this.btnAction, 3, 0);
            table.Dock = System.Windows.Forms.DockStyle.Fill;
            table.Location = new System.Drawing.Point(0, 0);
            table.Name = "table";
            table.RowCount = 1;
            table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            table.Size = new System.Drawing.Size(488, 29);
            table.TabIndex = 0;
            // 
            // btnColor
            // 
            btnColor.BackColor = Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            btnColor.Location = new Point(3, 4);
            btnColor.Margin = new Padding(3, 4, 3, 3);
            btnColor.MaximumSize = new Size(20, 22);
            btnColor.MinimumSize = new Size(20, 22);
            btnColor.Name = "btnColor";
            btnColor.Size = new Size(20, 22);
            btnColor.TabIndex = 1;
            btnColor.UseVisualStyleBackColor = false;
            btnColor.Click += new System.EventHandler(btnColor_OnClick);
            // 
            // cbTransform
            // 
            cbTransform.Appearance = Appearance.Button;
            cbTransform.AutoSize = true;
            cbTransform.BackgroundImage = Resources.Transform;
            cbTransform.BackgroundImageLayout = ImageLayout.Center;
            cbTransform.Location = new Point(29, 4);
            cbTransform.Margin = new Padding(3, 4, 3, 3);
            cbTransform.MaximumSize = new Size(20, 22);
            cbTransform.MinimumSize = new Size(20, 22);
            cbTransform.Name = "cbTransform";
            cbTransform.Size = new Size(20, 22);
            cbTransform.TabIndex = 2;
            cbTransform.UseVisualStyleBackColor = true;
            cbTransform.CheckedChanged += new System.EventHandler(cbTransform_OnCheckedChanged);
            // 
            // termSelector
            // 
            termSelector.Dock = DockStyle.Fill;
            termSelector.Location = new Point(52, 4);
            termSelector.Margin = new Padding(0, 4, 0, 0);
            termSelector.MinimumSize = new Size(0, 21);
            termSelector.Name = "termSelector";
            termSelector.SelectedTerm = null;
            termSelector.Size = new Size(410, 25);
            termSelector.TabIndex = 3;
            termSelector.Terms = new Reporting.Xml.Serialization.FormulaElements.FunctorTermElement[0];
            termSelector.SelectedTermChanged += new System.EventHandler(termSelector_OnSelectedTermChanged);
            // 
            // btnAction
            // 
            btnAction.BackgroundImage = Resources.PlusGrayed;
            btnAction.BackgroundImageLayout = ImageLayout.Center;
            btnAction.FlatAppearance.BorderSize = 0;
            btnAction.FlatStyle = FlatStyle.Flat;
            btnAction.Location = new Point(465, 4);
            btnAction.Margin = new Padding(3, 4, 3, 3);
            btnAction.MaximumSize = new Size(20, 22);
            btnAction.MinimumSize = new Size(20, 22);
            btnAction.Name = "btnAction";
            btnAction.Size = new Size(20, 22);
            btnAction.TabIndex = 4;
            btnAction.UseVisualStyleBackColor = true;
            btnAction.Click += new System.EventHandler(btnAction_OnClick);
            // 
            // MultiTermSelectorItem
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(table);
            Name = "MultiTermSelectorItem";
            Size = new System.Drawing.Size(488, 29);
            table.ResumeLayout(false);
            table.PerformLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
