/*
 * Main MDI window that opens measured data from files or from a device into graph child windows.
 * It carries the shared menus for saving, printing, copying, cursor mode and device control. The
 * constructor taking a command gets the data, device and setting-form factories from it, and hands
 * the data factory this window for progress display. Opening data goes through a target choice and
 * an optional setting dialog, then ends in an existing graph window or a new maximized one. Graph
 * menus are switched on and off as children activate, and every child is cast to GraphForm.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;


namespace GraphLib
{
    public class ParentFormBase : Form, ProgressiveCommandExecuter
    {
        protected MainMenu mainMenu;
        protected MenuItem fileMenu;
        protected MenuItem fileOpenMenu;
        protected MenuItem windowMenu;
        protected MenuItem graphMenu;
        protected MenuItem cursorMenu;


        protected MenuItem cursorHairMenu;
        protected MenuItem cursorDataMenu;
        protected MenuItem graphShowMenu;
        protected MenuItem cursorNoneMenu;

        protected MenuItem fileSaveMenu;
        protected MenuItem filePrintMenu;
        protected MenuItem menuItem13;
        protected MenuItem menuItem14;

        protected MenuItem fileDeviceOpenMenu;
        protected MenuItem deviceRemoteMenu;
        private System.ComponentModel.IContainer components;
        private PrintDialog printDialog;
        private PrintDocument printDocument;
        protected MenuItem filePageSetupMenu;
        private PageSetupDialog pageSetupDialog;
        protected MenuItem filePrintPreviewMenu;
        private PrintPreviewDialog printPreviewDialog;
        protected MenuItem fileCopyToClipBoardMenu;
        protected MenuItem menuItem2;
        protected SaveFileDialog saveFileDialog;
        protected OpenFileDialog openFileDialog;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem deviceMenu;
        /// <summary>
        /// Cursor mode given to each new graph window and pushed to all open ones when it changes;
        /// it starts at the enum's default value.
        /// </summary>
        private CursorMode cursorMode;
        /// <summary>
        /// Reads files and devices into MeasuredData; set only by the constructor taking a command.
        /// </summary>
        protected MeasuredDataFactory dataFactory;
        protected DeviceFactory deviceFactory;
        protected StatusStrip statusStrip;

        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;
        /// <summary>
        /// Builds the graph setting dialogs used by openAndShowSetting.
        /// </summary>
        protected SettingFormFactory settingFormFactory;
        /// <summary>
        /// Items switched off while a progressive command runs, so they cannot be clicked while
        /// DoEvents lets the window handle input.
        /// </summary>
        protected MenuItem[] deviceMenuItems;
        private MenuItem helpMenu;
        private MenuItem helpAboutMenu;
        protected MenuItem deviceConnectionMenu;
        /// <summary>
        /// Items enabled only while a graph window is active.
        /// </summary>
        protected MenuItem[] graphMenuItems;
        /// <summary>
        /// Connection chosen last, reused by device open and the remote console until another is
        /// chosen; a failed read keeps it.
        /// </summary>
        protected DeviceSetting currentDeviceSetting;
        /// <summary>
        /// Builds only the controls; the menu arrays and factories stay unset, so opening files or
        /// reading a device needs the other constructor.
        /// </summary>
        public ParentFormBase()
        {
            InitializeComponent();
        }

        public ParentFormBase(Command initCommand)
        {
            InitializeComponent();
            this.MdiChildActivate += new EventHandler(ParentFormBase_MdiChildActivate);
            // Built after InitializeComponent because they hold the menu items it creates.
            this.deviceMenuItems = new MenuItem[] { deviceConnectionMenu, fileDeviceOpenMenu, deviceRemoteMenu };
            this.graphMenuItems = new MenuItem[] { filePrintMenu, filePrintPreviewMenu, fileCopyToClipBoardMenu, fileSaveMenu,graphShowMenu };

           // Printing and preview default to landscape pages.
           printDocument.DefaultPageSettings.Landscape=true;
           printDocument.DefaultPageSettings.Margins=new Margins();

            // The result is a table keyed by name; each cast expects its key to hold the matching
            // type, and a missing key yields null.
            Hashtable ret = initCommand.execute();
            this.dataFactory = (MeasuredDataFactory)ret["dataFactory"];
            // Gives the factory this window, whose executeProgrssiveCommand shows the progress bar
            // and status text.
            dataFactory.Executer = this;
            this.deviceFactory = (DeviceFactory)ret["deviceFactory"];
            this.settingFormFactory = (SettingFormFactory)ret["settingFormFactory"];
            // Menu texts set in InitializeComponent are keys such as file_open; they are handed
            // with the loaded language table to this command.
            new SetMenuLanguageCommand(this.Menu.MenuItems, (Hashtable)ret["languageSetting"]).execute();
            
      
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParentFormBase));
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.fileMenu = new System.Windows.Forms.MenuItem();
            this.fileOpenMenu = new System.Windows.Forms.MenuItem();
            this.fileDeviceOpenMenu = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.fileSaveMenu = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.filePageSetupMenu = new System.Windows.Forms.MenuItem();
            this.filePrintPreviewMenu = new System.Windows.Forms.MenuItem();
            this.filePrintMenu = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.fileCopyToClipBoardMenu = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.deviceMenu = new System.Windows.Forms.MenuItem();
            this.deviceRemoteMenu = new System.Windows.Forms.MenuItem();
            this.deviceConnectionMenu = new System.Windows.Forms.MenuItem();
            this.graphMenu = new System.Windows.Forms.MenuItem();
            this.graphShowMenu = new System.Windows.Forms.MenuItem();
            this.cursorMenu = new System.Windows.Forms.MenuItem();
            this.cursorNoneMenu = new System.Windows.Forms.MenuItem();
            this.cursorHairMenu = new System.Windows.Forms.MenuItem();
            this.cursorDataMenu = new System.Windows.Forms.MenuItem();
            this.windowMenu = new System.Windows.Forms.MenuItem();
            this.helpMenu = new System.Windows.Forms.MenuItem();
            this.helpAboutMenu = new System.Windows.Forms.MenuItem();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenu,
            this.deviceMenu,
            this.graphMenu,
            this.cursorMenu,
            this.windowMenu,
            this.helpMenu});
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileOpenMenu,
            this.fileDeviceOpenMenu,
            this.menuItem3,
            this.fileSaveMenu,
            this.menuItem4,
            this.filePageSetupMenu,
            this.filePrintPreviewMenu,
            this.filePrintMenu,
            this.menuItem13,
            this.fileCopyToClipBoardMenu,
            this.menuItem2,
            this.menuItem14});
            this.fileMenu.Text = "file";
            // 
            // fileOpenMenu
            // 
            this.fileOpenMenu.Index = 0;
            this.fileOpenMenu.Text = "file_open";
            this.fileOpenMenu.Click += new EventHandler(this.fileOpenMenu_Click);
            // 
            // fileDeviceOpenMenu
            // 
            this.fileDeviceOpenMenu.Index = 1;
            this.fileDeviceOpenMenu.Text = "file_device_open";
            this.fileDeviceOpenMenu.Click += new System.EventHandler(this.fileDeviceOpenMenu_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            // 
            // fileSaveMenu
            // 
            this.fileSaveMenu.Enabled = false;
            this.fileSaveMenu.Index = 3;
            this.fileSaveMenu.Text = "file_save";
            this.fileSaveMenu.Click += new System.EventHandler(this.fileSaveMenu_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            // 
            // filePageSetupMenu
            // 
            this.filePageSetupMenu.Index = 5;
            this.filePageSetupMenu.Text = "file_page_setup";
            this.filePageSetupMenu.Click += new System.EventHandler(this.filePageSetupMenu_Click);
            // 
            // filePrintPreviewMenu
            // 
            this.filePrintPreviewMenu.Enabled = false;
            this.filePrintPreviewMenu.Index = 6;
            this.filePrintPreviewMenu.Text = "file_print_preview";
            this.filePrintPreviewMenu.Click += new System.EventHandler(this.filePrintPreviewMenu_Click);
            // 
            // filePrintMenu
            // 
            this.filePrintMenu.Enabled = false;
            this.filePrintMenu.Index = 7;
            this.filePrintMenu.Text = "file_print";
            this.filePrintMenu.Click += new System.EventHandler(this.filePrintMenu_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 8;
            this.menuItem13.Text = "-";
            // 
            // fileCopyToClipBoardMenu
            // 
            this.fileCopyToClipBoardMenu.Enabled = false;
            this.fileCopyToClipBoardMenu.Index = 9;
            this.fileCopyToClipBoardMenu.Text = "file_copy_to_clipboard";
            this.fileCopyToClipBoardMenu.Click += new System.EventHandler(this.fileCopyToClipBoard_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 10;
            this.menuItem2.Text = "-";
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 11;
            this.menuItem14.Text = "file_exit";
            this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
            // 
            // deviceMenu
            // 
            this.deviceMenu.Index = 1;
            this.deviceMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.deviceRemoteMenu,
            this.deviceConnectionMenu});
            this.deviceMenu.Text = "device";
            // 
            // deviceRemoteMenu
            // 
            this.deviceRemoteMenu.Index = 0;
            this.deviceRemoteMenu.Text = "device_remote";
            this.deviceRemoteMenu.Click += new System.EventHandler(this.deviceRemoteMenu_Click);
            // 
            // deviceConnectionMenu
            // 
            this.deviceConnectionMenu.Index = 1;
            this.deviceConnectionMenu.Text = "device_connection";
            this.deviceConnectionMenu.Click += new System.EventHandler(this.deviceConnectionMenu_Click);
            // 
            // graphMenu
            // 
            this.graphMenu.Index = 2;
            this.graphMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.graphShowMenu});
            this.graphMenu.Text = "graph";
            // 
            // graphShowMenu
            // 
            this.graphShowMenu.Enabled = false;
            this.graphShowMenu.Index = 0;
            this.graphShowMenu.Text = "graph_show";
            this.graphShowMenu.Click += new System.EventHandler(this.graphShowMenu_Click);
            // 
            // cursorMenu
            // 
            this.cursorMenu.Index = 3;
            this.cursorMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.cursorNoneMenu,
            this.cursorHairMenu,
            this.cursorDataMenu});
            this.cursorMenu.Text = "cursor";
            // 
            // cursorNoneMenu
            // 
            this.cursorNoneMenu.Checked = true;
            this.cursorNoneMenu.Index = 0;
            this.cursorNoneMenu.Text = "cursor_none";
            this.cursorNoneMenu.Click += new System.EventHandler(this.cursorNoneMenu_Click);
            // 
            // cursorHairMenu
            // 
            this.cursorHairMenu.Index = 1;
            this.cursorHairMenu.Text = "cursor_hair";
            this.cursorHairMenu.Click += new System.EventHandler(this.cursorHairMenu_Click);
            // 
            // cursorDataMenu
            // 
            this.cursorDataMenu.Index = 2;
            this.cursorDataMenu.Text = "cursor_data";
            this.cursorDataMenu.Click += new System.EventHandler(this.cursorDataMenu_Click);
            // 
            // windowMenu
            // 
            this.windowMenu.Index = 4;
            this.windowMenu.MdiList = true;
            this.windowMenu.Text = "window";
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 5;
            this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.helpAboutMenu});
            this.helpMenu.Text = "help";
            // 
            // helpAboutMenu
            // 
            this.helpAboutMenu.Index = 0;
            this.helpAboutMenu.Text = "help_about";
            this.helpAboutMenu.Click += new System.EventHandler(this.helpAboutMenu_Click);
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // 
            // printDocument
            // 
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // pageSetupDialog
            // 
            this.pageSetupDialog.Document = this.printDocument;
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Document = this.printDocument;
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.Visible = false;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "csv";
            this.saveFileDialog.Filter = "CSV files (*.csv)|*.csv|All files|*.*";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Data files (*.dat)|*.dat|All files|*.*";
            // 
            // statusStrip
            // 
            this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 401);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(664, 22);
            this.statusStrip.TabIndex = 1;
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(649, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Visible = false;
            // 
            // ParentFormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(664, 423);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu;
            this.Name = "ParentFormBase";
            this.Text = "FRA Data Display Software";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.MdiChildActivate += new System.EventHandler(this.ParentFormBase_MdiChildActivate);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// With no graph window open there is nothing to choose, so the setting dialog runs with a
        /// null target and ends in a new window. Otherwise the chooser picks the target and whether
        /// the setting dialog is shown, and cancelling it drops the data.
        /// </summary>
        private void open(MeasuredData measuredData)
        {
            GraphForm target = null;
            bool isCancel = false;
            bool showSetting = true;
            if (MdiChildren.Length > 0)
            {
                using (TargetSelectForm form = new TargetSelectForm(MdiChildren))
                {
                    if (form.ShowDialog(this) != DialogResult.Cancel)
                    {
                        target = form.Target;
                    }
                    else
                    {
                        isCancel = true;
                    }
                    showSetting = form.ShowSetting;
                }
            }

            if (!isCancel)
            {
                if (showSetting)
                {
                    openAndShowSetting(target, measuredData);
                }
                else
                {
                    // Appends the data to the chosen window without the setting dialog.
                    open(target, measuredData);
                }
            }
        }

        /// <summary>
        /// A null measuredData, as from the graph show menu, edits the target's current data;
        /// otherwise the new data are appended to the target's for the dialog. The dialog's data,
        /// settings and axes replace the target's only on OK.
        /// </summary>
        private void openAndShowSetting(GraphForm target, MeasuredData measuredData)
        {
            GraphSettingFormInterface form;
            if (target != null)
            {
                GraphSetting initGraphSetting = target.GraphSetting;
                AxisSet initAxisSet = target.AxisSet;
                form = settingFormFactory.createGraphSettingForm(measuredData == null ? target.MeasuredData : Utility.concatArray<MeasuredData>(target.MeasuredData, measuredData), initGraphSetting, initAxisSet);
            }
            else
            {
                form = settingFormFactory.createGraphSettingForm(measuredData);
            }
            if (form.ShowDialog() == DialogResult.OK)
            {
                GraphSetting graphSetting = form.GraphSetting;
                AxisSet axisSet = form.AxisSet;
                MeasuredData[] datas = form.Data;
                if (target != null)
                {
                    target.GraphSetting = graphSetting;
                    target.AxisSet = axisSet;
                    target.MeasuredData = datas;
                    // The data cursor is relocated because the target's data have just been
                    // replaced.
                    target.ReLocateDataCursor(new System.Drawing.Point(0, 0));
                    // Invalidate(true) repaints the child controls as well.
                    target.Invalidate(true);
                    target.Activate();
                    checkGraph(target);
                    return;
                }



                // Reached only with no target: the new window takes the current cursor mode.
                GraphForm graphForm = new GraphForm(datas, graphSetting, axisSet,this.cursorMode);
                graphForm.MdiParent = this;
                graphForm.Show();
                // Maximized once shown: Mono copies the menu bar for a maximized child, and the
                // copy must be taken after activation has enabled the graph menus.
                graphForm.WindowState = FormWindowState.Maximized;
                checkGraph(graphForm);

            }

        }

        /// <summary>
        /// The target's settings and axes stay as they were; only its data grow.
        /// </summary>
        private void open(GraphForm target, MeasuredData measuredData)
        {
            target.MeasuredData = Utility.concatArray<MeasuredData>(target.MeasuredData, measuredData);
            target.Invalidate(true);
        }





        /// <summary>
        /// A FormatException shows its own message; any other failure while reading or opening gets
        /// one generic message.
        /// </summary>
        private void fileOpenMenu_Click(object sender, System.EventArgs e)
        {

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    MeasuredData measuredData = dataFactory.fromFile(openFileDialog.FileName);
                    open(measuredData);
                }
                catch (FormatException ex)
                {
                    Utility.showErrorMessage(ex.Message);
                }
                catch (Exception)
                {
                    Utility.showErrorMessage("Failed to read file.");
                }
            }

        }

        /// <summary>
        /// Asks for a connection only when none is stored; cancelling that dialog ends here without
        /// reading.
        /// </summary>
        private void fileDeviceOpenMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
               


                if (this.currentDeviceSetting == null)
                {
                    using (DeviceConnectionForm dialog = new DeviceConnectionForm())
                    {
                        if (dialog.ShowDialog(this) == DialogResult.OK)
                        {
                            this.currentDeviceSetting = dialog.GetDeviceSetting();

                        }
                        else
                        {
                            return;
                        }
                    }
                }
                    // Any failure from here on, including a failed read, shows one generic message
                    // and keeps the stored setting. The device is closed once its data are shown.
                    using (DeviceInterface device = DeviceFactoryBase.OpenDevice(this.currentDeviceSetting))

                  
                    {
                        MeasuredData measuredData = this.dataFactory.fromDevice(device,this.currentDeviceSetting,0);
                        this.open(measuredData);
                    }
                


            }            
            catch (Exception exception)
            {
                
                Utility.showErrorMessage("Failed to open device.");
                Console.WriteLine(exception.StackTrace);
            }
           
        }



        /// <summary>
        /// ActiveMdiChild is null once the last window closes, which switches all graph menus off;
        /// the cast throws for any child that is not a GraphForm.
        /// </summary>
        private void ParentFormBase_MdiChildActivate(object sender, System.EventArgs e)
        {
            GraphForm activeGraph = (GraphForm)this.ActiveMdiChild;

            bool hasActiveGraph = activeGraph != null;
            foreach (MenuItem menuItem in this.graphMenuItems)
            {
                menuItem.Enabled = hasActiveGraph;
            }

            
            if (hasActiveGraph)
            {
                // Save then depends on whether the graph has active data, overriding the blanket
                // enable above.
                checkGraph(activeGraph);
            }
        }

        /// <summary>
        /// Reopens the setting dialog on the active graph's own data.
        /// </summary>
        private void graphShowMenu_Click(object sender, System.EventArgs e)
        {
            Form childForm = this.ActiveMdiChild;
            if (childForm != null)
            {
                openAndShowSetting((GraphForm)childForm, null);
                return;
            }
            Utility.showErrorMessage("Graph is not selected.");
        }

        /// <summary>
        /// Closing the MDI parent also closes its child windows.
        /// </summary>
        private void menuItem14_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Save needs active data, since fileSaveMenu_Click writes ActiveData.
        /// </summary>
        private void checkGraph(GraphForm graphForm)
        {
            fileSaveMenu.Enabled = graphForm.ActiveData != null;
        }

        private void cursorNoneMenu_Click(object sender, System.EventArgs e)
        {
            this.CursorMode = GraphLib.CursorMode.None;
        }

        private void cursorHairMenu_Click(object sender, System.EventArgs e)
        {
            this.CursorMode = GraphLib.CursorMode.Hair;
        }

        private void cursorDataMenu_Click(object sender, System.EventArgs e)
        {
            this.CursorMode = GraphLib.CursorMode.Data;
        }

        /// <summary>
        /// Stores the mode for graph windows opened later, applies it to each open window with a
        /// repaint, and checks the matching menu item while clearing the others.
        /// </summary>
        private CursorMode CursorMode
        {
            set
            {
                cursorMode = value;
                foreach (Form form in this.MdiChildren)
                {
                    GraphForm graphForm = (GraphForm)form;
                    graphForm.CursorMode = cursorMode;
                    graphForm.Invalidate();
                }
                this.cursorNoneMenu.Checked = (cursorMode == GraphLib.CursorMode.None);
                this.cursorHairMenu.Checked = (cursorMode == GraphLib.CursorMode.Hair);
                this.cursorDataMenu.Checked = (cursorMode == GraphLib.CursorMode.Data);
            }
        }

        /// <summary>
        /// The print dialog shares printDocument, so pages come from printDocument_PrintPage; any
        /// failure shows one generic message.
        /// </summary>
        private void filePrintMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (printDialog.ShowDialog(this) == DialogResult.OK)
                {
                    printDocument.Print();
                }
            }
            catch
            {
                Utility.showErrorMessage("Failed to print a graph.");
            }

        }

        /// <summary>
        /// Draws whichever graph is active at print time, in pixel units; with none active the page
        /// stays empty.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            GraphForm graphForm = (GraphForm)ActiveMdiChild;
            if (graphForm != null)
            {
                e.Graphics.PageUnit = GraphicsUnit.Pixel;
                graphForm.draw(e.Graphics, null,true);
            }
        }

        /// <summary>
        /// Page setup edits printDocument's settings, which preview and printing then use.
        /// </summary>
        private void filePageSetupMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
                pageSetupDialog.ShowDialog(this);
            }
            catch(Exception ex)
            {
                Utility.showErrorMessage(ex.Message);
            }

        }

        /// <summary>
        /// The preview renders through the same printDocument, so it shows the active graph as
        /// printing would.
        /// </summary>
        private void filePrintPreviewMenu_Click(object sender, System.EventArgs e)
        {
            try
            {
                printPreviewDialog.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Utility.showErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Passing true gives the clipboard its own copy that outlives this program, and the bitmap
        /// is disposed right after.
        /// </summary>
        private void fileCopyToClipBoard_Click(object sender, System.EventArgs e)
        {
            GraphForm graphForm = (GraphForm)ActiveMdiChild;
            if (graphForm != null)
            {
                using (Bitmap bitmap = graphForm.getBitmap())
                {
                    Clipboard.SetDataObject(bitmap, true);
                }
            }
        }

        /// <summary>
        /// Cancelling keeps the previous connection.
        /// </summary>
        private void deviceConnectionMenu_Click(object sender, System.EventArgs e)
        {
            using (DeviceConnectionForm dialog = new DeviceConnectionForm())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.currentDeviceSetting = dialog.GetDeviceSetting();

                }           
            }

        }
        /// <summary>
        /// A console to the device of the current connection, asked for first when there is
        /// none; the device is closed with the console.
        /// </summary>
        private void deviceRemoteMenu_Click(object sender, System.EventArgs e)
        {
            if (this.currentDeviceSetting == null)
            {
                deviceConnectionMenu_Click(sender, e);
            }
            // Checked again because the connection dialog may have been cancelled.
            if (this.currentDeviceSetting == null)
            {
                return;
            }
            DeviceInterface device;
            try
            {
                device = DeviceFactoryBase.OpenDevice(this.currentDeviceSetting);
            }
            catch (Exception)
            {
                Utility.showErrorMessage("Failed to open device.");
                return;
            }
            // Both the console window and the device are disposed once the modal console closes.
            using (device)
            using (Form dialog = new Form())
            {
                DeviceControlPanel panel = new DeviceControlPanel();
                panel.Controller = new DeviceInterfaceController(device);
                panel.Dock = DockStyle.Fill;
                dialog.Text = this.currentDeviceSetting.Name;
                // Sized to the panel's own size before the panel is docked to fill the window.
                dialog.ClientSize = panel.Size;
                dialog.Controls.Add(panel);
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Writes the active data of the active graph as CSV, headed by its graph type.
        /// </summary>
        private void fileSaveMenu_Click(object sender, System.EventArgs e)
        {
            GraphForm graphForm = (GraphForm)ActiveMdiChild;
            // Short-circuit order means the save dialog appears only when there is data to write.
            if (graphForm != null && graphForm.ActiveData != null && saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // File.Create overwrites an existing file; the stream is closed before any
                    // error message is shown.
                    using (System.IO.FileStream stream = System.IO.File.Create(saveFileDialog.FileName))
                    {
                        graphForm.ActiveData.writeToStream(stream, graphForm.ActiveData.AxisSet);
                    }
                }
                catch (Exception)
                {
                    Utility.showErrorMessage("Failed to write file.");
                }
            }
        }

        #region ProgressiveCommandExecuter メンバ

        /// <summary>
        /// Device menus are switched off, and the progress bar is reset and shown, before the
        /// command runs. DoEvents lets them repaint before the blocking work. The finally block
        /// hides them and re-enables the menus even when the command throws.
        /// </summary>
        public T executeProgrssiveCommand<T>(ProgressiveCommand<T> command)
        {
            try
            {
                foreach (MenuItem menuItem in deviceMenuItems)
                {
                    menuItem.Enabled = false;
                }
                this.progressBar.Value = progressBar.Minimum;
                this.progressBar.Visible = true;
                this.statusLabel.Visible = true;
                Application.DoEvents();
                // Subscribed before execute so that every progress report of the run reaches the
                // bar.
                command.Progress += new ProgressEventHandler(command_Progress);
                return command.execute();
            }
            finally
            {
                this.progressBar.Visible = false;
                this.statusLabel.Visible = false;
                foreach (MenuItem menuItem in deviceMenuItems)
                {
                    menuItem.Enabled = true;
                }
            }
        }

        protected void command_Progress(object sender, ProgressEventArgs e)
        {
            // Interpolates linearly between Minimum and Maximum: with 0 and 100, degree 0.37 gives
            // 37. A degree outside 0 to 1 gives a Value out of range, which the progress bar
            // rejects with an exception.
            this.progressBar.Value = (int)(progressBar.Minimum * (1 - e.degree) + progressBar.Maximum * (e.degree));
            this.statusLabel.Text = e.status;
            // Lets the bar and label repaint while the command keeps the UI thread busy.
            Application.DoEvents();
        }

        #endregion

        private void helpAboutMenu_Click(object sender, EventArgs e)
        {
            // Shown modally and disposed when it closes.
            using (AboutBox aboutBox = new AboutBox())
            {
                aboutBox.ShowDialog();
            }

        }



}
}
