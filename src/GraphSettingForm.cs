/*
 * A modal dialog for choosing a graph's data, graph kind, title and gain units, used for both new
 * and edited graphs. The constructor preselects the controls from an existing setting and axis
 * set. Nothing is written back until the caller reads Data, AxisSet and GraphSetting, each of
 * which builds fresh objects from the current controls. OK first applies the operation mode chosen
 * in the data panel, then closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GraphLib
{
    /// <summary>
    /// Sets a graph up: its data sets (DataSettingPanel), graph type, title and units. The
    /// AxisSet, GraphSetting and Data are built from the controls when they are read.
    /// </summary>
    public class GraphSettingForm : Form, GraphSettingFormInterface
    {
        /// <summary>
        /// Made in the constructor rather than InitializeComponent, because it needs the data.
        /// </summary>
        private DataSettingPanel dataSettingPanel;
        private Label labelGraphType;
        private ComboBox comboBoxGraphType;
        private Label labelTitle;
        private TextBox textBoxTitle;
        private CheckBox checkBoxImpedance;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The graph's setting when editing, null for a new graph.
        /// </summary>
        private GraphSetting initGraphSetting;

        /// <summary>
        /// A null setting and axis set make a new graph with plain defaults.
        /// </summary>
        public GraphSettingForm(MeasuredData[] data, GraphSetting setting, AxisSet axisSet)
        {
            InitializeComponent();
            this.initGraphSetting = setting;

            this.dataSettingPanel = new DataSettingPanel(data);
            // Placed on the left; the designer's controls start at x = 440 to leave room for it.
            this.dataSettingPanel.Location = new Point(12, 12);
            this.Controls.Add(this.dataSettingPanel);

            // Template axis sets offered as graph kinds; the combo box shows each one's ToString.
            comboBoxGraphType.Items.AddRange(new AxisSet[] {
                new AxisSetFGP(), new AxisSetFGdBP(), new AxisSetFAB(),
                new AxisSetPGdB(), new AxisSetAB(), new AxisSetAminusB() });
            comboBoxGraphType.SelectedIndex = 0;
            if (axisSet != null)
            {
                // Compared with Equals. If nothing matches, the first kind stays selected; if
                // several match, the last one wins.
                for (int i = 0; i < comboBoxGraphType.Items.Count; i++)
                {
                    if (comboBoxGraphType.Items[i].Equals(axisSet))
                    {
                        comboBoxGraphType.SelectedIndex = i;
                    }
                }
            }
            if (setting != null)
            {
                textBoxTitle.Text = setting.Title;
                // Checked means impedance units, the opposite of IsUnitGain.
                checkBoxImpedance.Checked = !setting.IsUnitGain;
            }
        }

        public MeasuredData[] Data
        {
            get { return dataSettingPanel.Data; }
        }

        /// <summary>
        /// Real axes of the chosen kind, with fonts and ranges from the data, so they can be drawn.
        /// </summary>
        public AxisSet AxisSet
        {
            get
            {
                AxisSet kind = (AxisSet)comboBoxGraphType.SelectedItem;
                MeasuredData[] data = Data;
                // Each read builds new axes; a kind without one of the axes yields null for it
                // through makeAxis.
                return new GraphSettingAxisSet(kind,
                    makeAxis(Axis.AxisType.Horizon, kind.Horizontal, data),
                    makeAxis(Axis.AxisType.Vertical1, kind.Vertical1, data),
                    makeAxis(Axis.AxisType.Vertical2, kind.Vertical2, data));
            }
        }

        /// <summary>
        /// When editing, the graph's other settings carry over; a new graph gets a white area of
        /// 250 x 170 mm, sans-serif fonts and every show flag on.
        /// </summary>
        public GraphSetting GraphSetting
        {
            get
            {
                // Title and unit choice always come from the controls; the rest comes from the
                // edited setting or from defaults.
                GraphSetting s = initGraphSetting;
                if (s == null)
                {
                    return new GraphSetting(textBoxTitle.Text, Color.White, 250, 170,
                        makeFont(9), makeFont(9), makeFont(9), makeFont(14), makeFont(8),
                        new GraphSetting.ShowSetting(), !checkBoxImpedance.Checked);
                }
                return new GraphSetting(textBoxTitle.Text, s.Color, s.Width, s.Height,
                    s.FileNameFont, s.DataTitleFont, s.DateFont, s.TitleFont, s.OtherFont,
                    s.getShowSetting(), !checkBoxImpedance.Checked);
            }
        }

        private static FontSetting makeFont(float size)
        {
            return new FontSetting(new Font(FontFamily.GenericSansSerif, size), Color.Black);
        }

        private static Axis makeAxis(Axis.AxisType type, Axis kindAxis, MeasuredData[] data)
        {
            // A kind lacking this axis gives null, so that slot stays empty in the new set.
            if (kindAxis == null)
            {
                return null;
            }
            AxisSetting setting = new AxisSetting(true, 1, Color.Black, 1, Color.LightGray, true, true, true,
                3f, 3f, makeFont(9), makeFont(9), "0.###");
            // A new Scale of the template's type, made through its parameterless constructor, so
            // the template's scale instance is not shared.
            Scale scale = (Scale)Activator.CreateInstance(kindAxis.Scale.GetType());
            // Starts with an empty label and limits of 0 and 0; the data are handed over on the
            // next line.
            Axis axis = new Axis(type, kindAxis.DataType, null, "", scale, 0, 0, setting);
            axis.Data = data;
            return axis;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Applied before closing, so Data read afterwards reflects the chosen operation mode;
            // Cancel closes without applying it.
            dataSettingPanel.applyOperationMode();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.labelGraphType = new System.Windows.Forms.Label();
            this.comboBoxGraphType = new System.Windows.Forms.ComboBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.checkBoxImpedance = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelGraphType
            // 
            this.labelGraphType.AutoSize = true;
            this.labelGraphType.Location = new System.Drawing.Point(440, 20);
            this.labelGraphType.Name = "labelGraphType";
            this.labelGraphType.Size = new System.Drawing.Size(62, 12);
            this.labelGraphType.TabIndex = 0;
            this.labelGraphType.Text = "Graph type";
            // 
            // comboBoxGraphType
            // 
            this.comboBoxGraphType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGraphType.Location = new System.Drawing.Point(440, 38);
            this.comboBoxGraphType.Name = "comboBoxGraphType";
            this.comboBoxGraphType.Size = new System.Drawing.Size(200, 20);
            this.comboBoxGraphType.TabIndex = 1;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(440, 74);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(28, 12);
            this.labelTitle.TabIndex = 2;
            this.labelTitle.Text = "Title";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(440, 92);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(200, 19);
            this.textBoxTitle.TabIndex = 3;
            // 
            // checkBoxImpedance
            // 
            this.checkBoxImpedance.AutoSize = true;
            this.checkBoxImpedance.Location = new System.Drawing.Point(440, 128);
            this.checkBoxImpedance.Name = "checkBoxImpedance";
            this.checkBoxImpedance.Size = new System.Drawing.Size(110, 16);
            this.checkBoxImpedance.TabIndex = 4;
            this.checkBoxImpedance.Text = "Impedance units";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(484, 356);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(565, 356);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // GraphSettingForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(656, 392);
            this.Controls.Add(this.labelGraphType);
            this.Controls.Add(this.comboBoxGraphType);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.checkBoxImpedance);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graph settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// An axis set of real axes that keeps the name and CSV header of the kind it was made from.
    /// </summary>
    public class GraphSettingAxisSet : AxisSet
    {
        /// <summary>
        /// The template this set was made from; it supplies only the name and the header.
        /// </summary>
        private AxisSet kind;

        public GraphSettingAxisSet(AxisSet kind, Axis horizontal, Axis vertical1, Axis vertical2)
            : base(horizontal, vertical1, vertical2)
        {
            this.kind = kind;
        }

        public override string ToString()
        {
            return kind.ToString();
        }

        /// <summary>
        /// Keeps the template's CSV header for export.
        /// </summary>
        public override string headerString
        {
            get { return kind.headerString; }
        }
    }
}
