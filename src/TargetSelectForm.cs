/*
 * A modal picker that lists the open graph forms under a leading "(New graph)" entry and
 * preselects the active one. The caller reads Target, which is null for the first entry or when
 * nothing is selected. It also reads ShowSetting, which is true only when the Setting button
 * closed the dialog.
 */
using System;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// GraphViewFormで表示するグラフを選択するためのダイアログ
    /// </summary>
    /// <remarks>
    /// <para>
    /// このダイアログは、フォームの生成時に、引数に渡されたフォームの一覧を表示する。
    /// ユーザーは表示するグラフをリストから選択し、選択したグラフが返る。
    /// </para>
    /// </remarks>
    public class TargetSelectForm : Form
    {
        #region << デザイナ >>
        /// <summary>
        /// 必要なデザイナ変数。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ListBox targetList;
        private Button okButton;
        private Button cancelButton;
        private Button showSettingButton;
        /// <summary>
        /// Set only by the Setting button, which also carries DialogResult.OK.
        /// </summary>
        private bool showSetting;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region フォーム デザイナ で生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TargetSelectForm));
            this.targetList = new System.Windows.Forms.ListBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.showSettingButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // targetList
            // 
            this.targetList.ItemHeight = 12;
            this.targetList.Location = new System.Drawing.Point(12, 12);
            this.targetList.Name = "targetList";
            this.targetList.Size = new System.Drawing.Size(145, 100);
            this.targetList.TabIndex = 0;
            this.targetList.SelectedIndexChanged += new System.EventHandler(this.targetList_SelectedIndexChanged);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(163, 30);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(78, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(163, 87);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(78, 25);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // showSettingButton
            // 
            this.showSettingButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.showSettingButton.Location = new System.Drawing.Point(163, 59);
            this.showSettingButton.Name = "showSettingButton";
            this.showSettingButton.Size = new System.Drawing.Size(78, 22);
            this.showSettingButton.TabIndex = 3;
            this.showSettingButton.Text = "Setting";
            this.showSettingButton.UseVisualStyleBackColor = true;
            this.showSettingButton.Click += new System.EventHandler(this.showSettingButton_Click);
            // 
            // TargetSelectForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(245, 124);
            this.Controls.Add(this.showSettingButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.targetList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TargetSelectForm";
            this.Text = "Target select";
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        public TargetSelectForm(Form[] gforms)
        {
            InitializeComponent();

            targetList.Items.Add("(New graph)");
            foreach (Form f in gforms)
            {
                // Every form passed in must be a GraphForm, or this cast throws.
                GraphForm gf = (GraphForm)f;
                targetList.Items.Add(gf);
                if (gf.IsActive)
                {
                    // Selecting the active form raises SelectedIndexChanged, which enables OK.
                    targetList.SelectedItem = gf;
                }
            }
            showSetting = false;

        }

        public GraphForm Target
        {
            get
            {
                if (targetList.SelectedItem is GraphForm)
                {
                    return (GraphForm)targetList.SelectedItem;
                }
                else return null;
            }
        }
        
        public bool ShowSetting
        {
            get {
                return showSetting;
            }
        }

        #region << イベントハンドラ >>
        /// <summary>
        /// Index 0 is the "(New graph)" entry, so OK is disabled for it. With no selection (index
        /// -1), OK stays enabled and Target is null.
        /// </summary>
        private void targetList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 関係ないところを選択すると、決定ボタンが効かないようにする。
            if (targetList.SelectedIndex == 0)
            {
                this.okButton.Enabled = false;
            }
            else
            {
                this.okButton.Enabled = true;
            }

        }

        private void showSettingButton_Click(object sender, EventArgs e)
        {
            showSetting = true;
            this.Close();

        }
        #endregion
    }
}
