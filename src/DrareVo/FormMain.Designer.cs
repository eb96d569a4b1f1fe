using System.Drawing;
using System.Windows.Forms;

namespace DrareVo
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.toolStrip = new ToolStrip();
            this.menuFile = new ToolStripSplitButton();
            this.menuFileAddString = new ToolStripMenuItem();
            this.menuFileExport = new ToolStripMenuItem();
            this.menuFileBackup = new ToolStripMenuItem();
            this.menuFileSpeech = new ToolStripMenuItem();
            this.menuFileTest = new ToolStripMenuItem();
            this.menuFileAbout = new ToolStripMenuItem();
            this.menuFileExit = new ToolStripMenuItem();
            this.menuFishingYear = new ToolStripLabel();
            this.menuComboBoxFishingYear = new ToolStripComboBox();
            this.menuStatus = new ToolStripLabel();
            this.menuClock = new ToolStripLabel();
            this.tableLayoutPanelMenu = new TableLayoutPanel();
            this.buttonSetString = new Button();
            this.buttonHaulString = new Button();
            this.tabControlLog = new TabControl();
            this.tabPageCatch = new TabPage();
            this.tabPageSetup = new TabPage();
            this.tabPageNotice = new TabPage();
            this.tabPageReport = new TabPage();
            this.tabPageSatellite = new TabPage();
            this.tabPageHelp = new TabPage();
            this.tabControlHaul = new TabControl();
            this.tabPageHaulLocation = new TabPage();
            this.tabPageHaulSet = new TabPage();
            this.tabPageHaulCatchPrawn = new TabPage();
            this.tabPageHaulCatchOther = new TabPage();
            this.tabPageHaulTrap = new TabPage();
            this.tabPageHaulVessel = new TabPage();
            this.grid_01 = new DrareVo.JotGridLog();
            this.grid_02 = new DrareVo.JotGridLog();
            this.grid_03 = new DrareVo.JotGridLog();
            this.grid_04 = new DrareVo.JotGridLog();
            this.grid_05 = new DrareVo.JotGridLog();
            this.grid_06 = new DrareVo.JotGridLog();
            this.grid_07 = new DrareVo.JotGridLog();
            this.grid_08 = new DrareVo.JotGridLog();
            this.grid_09 = new DrareVo.JotGridLog();
            this.grid_10 = new DrareVo.JotGridLog();
            this.grid_11 = new DrareVo.JotGridLog();
            this.grid_12 = new DrareVo.JotGridLog();
            this.grid_13 = new DrareVo.JotGridLog();
            this.grid_14 = new DrareVo.JotGridLog();
            this.grid_15 = new DrareVo.JotGridLog();
            this.tabPageNotice_labelDisclaimer = new Label();
            this.tabPageNotice_comboBoxDate = new ComboBox();
            this.tabPageNotice_buttonGet = new Button();
            this.tabPageNotice_buttonRemove = new Button();
            this.tabPgaeNotice_textNotice = new RichTextBox();
            this.menuReportComboBox = new ComboBox();
            this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            this.labelGlassSpongeReefFishingClosureDisclaimer = new Label();
            this.tabPageHelpWebBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new ToolStripItem[] { this.menuFile, this.menuFishingYear, this.menuComboBoxFishingYear, this.menuStatus, this.menuClock });
            this.toolStrip.Name = "toolStrip";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new ToolStripItem[] { this.menuFileAddString, this.menuFileExport, this.menuFileBackup, this.menuFileSpeech, this.menuFileTest, this.menuFileAbout, this.menuFileExit });
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "File";
            this.menuFile.ButtonClick += new System.EventHandler(this.menuFile_ButtonClick);
            this.menuFileAddString.Name = "menuFileAddString";
            this.menuFileAddString.Text = "Add String";
            this.menuFileAddString.Click += new System.EventHandler(this.menuFileAddString_Click);
            this.menuFileExport.Name = "menuFileExport";
            this.menuFileExport.Text = "Export";
            this.menuFileExport.Click += new System.EventHandler(this.menuFileExport_Click);
            this.menuFileBackup.Name = "menuFileBackup";
            this.menuFileBackup.Text = "Backup";
            this.menuFileBackup.Click += new System.EventHandler(this.menuFileBackup_Click);
            this.menuFileSpeech.Name = "menuFileSpeech";
            this.menuFileSpeech.Text = "Speech Turn On";
            this.menuFileSpeech.Click += new System.EventHandler(this.menuFileSpeech_Click);
            this.menuFileTest.Name = "menuFileTest";
            this.menuFileTest.Text = "Test";
            this.menuFileTest.Click += new System.EventHandler(this.menuFileTest_Click);
            this.menuFileAbout.Name = "menuFileAbout";
            this.menuFileAbout.Text = "About";
            this.menuFileAbout.Click += new System.EventHandler(this.menuFileAbout_Click);
            this.menuFileExit.Name = "menuFileExit";
            this.menuFileExit.Text = "Exit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // menuFishingYear, menuComboBoxFishingYear, menuStatus, menuClock
            // 
            this.menuFishingYear.Name = "menuFishingYear";
            this.menuFishingYear.Text = "Fishing Year";
            this.menuFishingYear.Visible = false;
            this.menuComboBoxFishingYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.menuComboBoxFishingYear.Name = "menuComboBoxFishingYear";
            this.menuComboBoxFishingYear.Visible = false;
            this.menuComboBoxFishingYear.SelectedIndexChanged += new System.EventHandler(this.menuComboBoxFishingYear_SelectedIndexChanged);
            this.menuStatus.Name = "menuStatus";
            this.menuClock.Alignment = ToolStripItemAlignment.Right;
            this.menuClock.Name = "menuClock";
            // 
            // tableLayoutPanelMenu
            // 
            this.tableLayoutPanelMenu.ColumnCount = 2;
            this.tableLayoutPanelMenu.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelMenu.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanelMenu.Controls.Add(this.buttonSetString, 0, 0);
            this.tableLayoutPanelMenu.Controls.Add(this.buttonHaulString, 1, 0);
            this.tableLayoutPanelMenu.Dock = DockStyle.Top;
            this.tableLayoutPanelMenu.Name = "tableLayoutPanelMenu";
            this.tableLayoutPanelMenu.RowCount = 1;
            this.tableLayoutPanelMenu.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMenu.Size = new Size(1200, 50);
            this.buttonSetString.Dock = DockStyle.Fill;
            this.buttonSetString.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.buttonSetString.Name = "buttonSetString";
            this.buttonSetString.Text = "Set String (F5 key)";
            this.buttonSetString.Click += new System.EventHandler(this.buttonSetString_Click);
            this.buttonHaulString.Dock = DockStyle.Fill;
            this.buttonHaulString.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            this.buttonHaulString.Name = "buttonHaulString";
            this.buttonHaulString.Text = "Haul String (F8 key)";
            this.buttonHaulString.Click += new System.EventHandler(this.buttonHaulString_Click);
            // 
            // tabControlLog
            // 
            this.tabControlLog.Controls.AddRange(new Control[] { this.tabPageCatch, this.tabPageSetup, this.tabPageNotice, this.tabPageReport, this.tabPageSatellite, this.tabPageHelp });
            this.tabControlLog.Dock = DockStyle.Fill;
            this.tabControlLog.Name = "tabControlLog";
            this.tabControlLog.Selecting += new TabControlCancelEventHandler(this.tabControlLog_Selecting);
            // 
            // tabPageCatch
            // 
            this.tabPageCatch.Controls.Add(this.tabControlHaul);
            this.tabPageCatch.Controls.Add(this.grid_01);
            this.tabPageCatch.Name = "tabPageCatch";
            this.tabPageCatch.Text = "Log";
            this.grid_01.AllowUserToAddRows = false;
            this.grid_01.AllowUserToDeleteRows = false;
            this.grid_01.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_01_set_date", HeaderText = "Set Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_string", HeaderText = "Set String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_latitude", HeaderText = "Latitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_longitude", HeaderText = "Longitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_sub_area", HeaderText = "Sub-area", ReadOnly = true },
                new DataGridViewCheckBoxColumn { Name = "grid_01_set_assigned", HeaderText = "Assigned", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_comment", HeaderText = "Comment" },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_record_type", HeaderText = "Record Created", ReadOnly = true },
                new DataGridViewButtonColumn { Name = "grid_01_cmd_delete", HeaderText = "Delete", Text = "Delete", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_01_set_id", Visible = false } });
            this.grid_01.Dock = DockStyle.Left;
            this.grid_01.Name = "grid_01";
            this.grid_01.Width = 560;
            // 
            // tabControlHaul
            // 
            this.tabControlHaul.Controls.AddRange(new Control[] { this.tabPageHaulLocation, this.tabPageHaulSet, this.tabPageHaulCatchPrawn, this.tabPageHaulCatchOther, this.tabPageHaulTrap, this.tabPageHaulVessel });
            this.tabControlHaul.Dock = DockStyle.Fill;
            this.tabControlHaul.Name = "tabControlHaul";
            this.tabControlHaul.SelectedIndexChanged += new System.EventHandler(this.tabControlHaul_SelectedIndexChanged);
            this.tabPageHaulLocation.Controls.Add(this.grid_02);
            this.tabPageHaulLocation.Name = "tabPageHaulLocation";
            this.tabPageHaulLocation.Text = "Location";
            this.tabPageHaulSet.Controls.Add(this.grid_03);
            this.tabPageHaulSet.Name = "tabPageHaulSet";
            this.tabPageHaulSet.Text = "Set (Assign)";
            this.tabPageHaulCatchPrawn.Controls.Add(this.grid_04);
            this.tabPageHaulCatchPrawn.Name = "tabPageHaulCatchPrawn";
            this.tabPageHaulCatchPrawn.Text = "Catch (Prawn)";
            this.tabPageHaulCatchOther.Controls.Add(this.grid_05);
            this.tabPageHaulCatchOther.Name = "tabPageHaulCatchOther";
            this.tabPageHaulCatchOther.Text = "Catch (Other)";
            this.tabPageHaulTrap.Controls.Add(this.grid_06);
            this.tabPageHaulTrap.Name = "tabPageHaulTrap";
            this.tabPageHaulTrap.Text = "Trap";
            this.tabPageHaulVessel.Controls.Add(this.grid_07);
            this.tabPageHaulVessel.Name = "tabPageHaulVessel";
            this.tabPageHaulVessel.Text = "Vessel";
            // 
            // grid_02 (Location)
            // 
            this.grid_02.AllowDrop = true;
            this.grid_02.AllowUserToAddRows = false;
            this.grid_02.AllowUserToDeleteRows = false;
            this.grid_02.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_latitude", HeaderText = "Latitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_longitude", HeaderText = "Longitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_sub_area", HeaderText = "Sub-area", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_min_depth", HeaderText = "Depth Minimum (fathoms)" },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_max_depth", HeaderText = "Depth Maximum (fathoms)" },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_num_traps", HeaderText = "No. of Traps" },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_soak_time", HeaderText = "Soak Time (hours)" },
                new DataGridViewTextBoxColumn { Name = "grid_02_haul_id", Visible = false } });
            this.grid_02.Dock = DockStyle.Fill;
            this.grid_02.Name = "grid_02";
            // 
            // grid_03 (Set (Assign))
            // 
            this.grid_03.AllowDrop = true;
            this.grid_03.AllowUserToAddRows = false;
            this.grid_03.AllowUserToDeleteRows = false;
            this.grid_03.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_set_date", HeaderText = "Set Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_set_string", HeaderText = "Set String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_set_latitude", HeaderText = "Set Latitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_set_longitude", HeaderText = "Set Longitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_remark", HeaderText = "Comment" },
                new DataGridViewButtonColumn { Name = "grid_03_cmd_clear_set", HeaderText = "Clear Set", Text = "Clear Set", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_id", Visible = false },
                new DataGridViewTextBoxColumn { Name = "grid_03_haul_set_id", Visible = false } });
            this.grid_03.Dock = DockStyle.Fill;
            this.grid_03.Name = "grid_03";
            // 
            // grid_04 (Catch (Prawn))
            // 
            this.grid_04.AllowDrop = true;
            this.grid_04.AllowUserToAddRows = false;
            this.grid_04.AllowUserToDeleteRows = false;
            this.grid_04.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewComboBoxColumn { Name = "grid_04_haul_wgt_unit_catch", HeaderText = "Catch Weight Unit" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_pr", HeaderText = "Mixed Whole Prawn" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_med_pr", HeaderText = "Freezer Boats Medium 34-42/KG" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_lg_pr", HeaderText = "Freezer Boats Large 25-24/KG" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_xl_pr", HeaderText = "Freezer Boats X-Large 19-24/KG" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_jum_pr", HeaderText = "Freezer Boats Jumbo 15-18/KG" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_wgt_sjm_pr", HeaderText = "Freezer Boats S-Jumbo < 15/KG" },
                new DataGridViewTextBoxColumn { Name = "grid_04_haul_id", Visible = false } });
            this.grid_04.Dock = DockStyle.Fill;
            this.grid_04.Name = "grid_04";
            // 
            // grid_05 (Catch (Other))
            // 
            this.grid_05.AllowDrop = true;
            this.grid_05.AllowUserToAddRows = false;
            this.grid_05.AllowUserToDeleteRows = false;
            this.grid_05.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_wgt_coonstripe", HeaderText = "Dock Shrimp (coonstripe)" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_wgt_humpback", HeaderText = "Humpback Shrimp (king)" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_oct_num_rel", HeaderText = "Octopus Released (number)" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_oct_wgt_rel", HeaderText = "Octopus Released (weight)" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_oct_num_kpt", HeaderText = "Octopus Kept (number)" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_oct_wgt_kpt", HeaderText = "Octopus Kept (weight)" },
                new DataGridViewComboBoxColumn { Name = "grid_05_haul_wgt_unit_octopus", HeaderText = "Octopus Weight" },
                new DataGridViewTextBoxColumn { Name = "grid_05_haul_id", Visible = false } });
            this.grid_05.Dock = DockStyle.Fill;
            this.grid_05.Name = "grid_05";
            // 
            // grid_06 (Trap)
            // 
            this.grid_06.AllowDrop = true;
            this.grid_06.AllowUserToAddRows = false;
            this.grid_06.AllowUserToDeleteRows = false;
            this.grid_06.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_tunnel_1", HeaderText = "Tunnel 1" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_tunnel_2", HeaderText = "Tunnel 2" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_tunnel_3", HeaderText = "Tunnel 3" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_traps_1", HeaderText = "Traps 1" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_traps_2", HeaderText = "Traps 2" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_num_traps_3", HeaderText = "Traps 3" },
                new DataGridViewComboBoxColumn { Name = "grid_06_haul_trap_type_1", HeaderText = "Type 1" },
                new DataGridViewComboBoxColumn { Name = "grid_06_haul_trap_type_2", HeaderText = "Type 2" },
                new DataGridViewComboBoxColumn { Name = "grid_06_haul_trap_type_3", HeaderText = "Type 3" },
                new DataGridViewTextBoxColumn { Name = "grid_06_haul_id", Visible = false } });
            this.grid_06.Dock = DockStyle.Fill;
            this.grid_06.Name = "grid_06";
            // 
            // grid_07 (Vessel)
            // 
            this.grid_07.AllowDrop = true;
            this.grid_07.AllowUserToAddRows = false;
            this.grid_07.AllowUserToDeleteRows = false;
            this.grid_07.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_date", HeaderText = "Haul Date (24 hour)", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_string", HeaderText = "Haul String", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_vn", HeaderText = "V.R.N." },
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_fin", HeaderText = "F.I.N." },
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_record_type", HeaderText = "Record Created", ReadOnly = true },
                new DataGridViewButtonColumn { Name = "grid_07_cmd_delete", HeaderText = "Delete", Text = "Delete", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_07_haul_id", Visible = false } });
            this.grid_07.Dock = DockStyle.Fill;
            this.grid_07.Name = "grid_07";
            // 
            // tabPageSetup
            // 
            this.tabPageSetup.Controls.Add(this.grid_13);
            this.tabPageSetup.Controls.Add(this.grid_10);
            this.tabPageSetup.Controls.Add(this.grid_09);
            this.tabPageSetup.Controls.Add(this.grid_08);
            this.tabPageSetup.Name = "tabPageSetup";
            this.tabPageSetup.Text = "Setting";
            this.tabPageSetup.Enter += new System.EventHandler(this.tabPageSetup_Enter);
            this.tabPageSetup.Leave += new System.EventHandler(this.tabPage_Leave);
            this.grid_08.AllowUserToAddRows = false;
            this.grid_08.AllowUserToDeleteRows = false;
            this.grid_08.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_08_default_vrn", HeaderText = "V.R.N." },
                new DataGridViewTextBoxColumn { Name = "grid_08_default_fin", HeaderText = "F.I.N." },
                new DataGridViewComboBoxColumn { Name = "grid_08_default_weight_unit_catch", HeaderText = "Catch Weight" },
                new DataGridViewComboBoxColumn { Name = "grid_08_default_weight_unit_octopus", HeaderText = "Octopus Weight" },
                new DataGridViewComboBoxColumn { Name = "grid_08_default_time_zone", HeaderText = "Time Zone" },
                new DataGridViewComboBoxColumn { Name = "grid_08_default_lat_long_format", HeaderText = "Lat/Long Format" } });
            this.grid_08.Dock = DockStyle.Top;
            this.grid_08.Height = 75;
            this.grid_08.Name = "grid_08";
            this.grid_09.AllowUserToAddRows = false;
            this.grid_09.AllowUserToDeleteRows = false;
            this.grid_09.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_09_default_soak_time", HeaderText = "Soak Time" },
                new DataGridViewTextBoxColumn { Name = "grid_09_default_min_depth", HeaderText = "Depth Minimum" },
                new DataGridViewTextBoxColumn { Name = "grid_09_default_max_depth", HeaderText = "Depth Maximum" },
                new DataGridViewTextBoxColumn { Name = "grid_09_default_num_traps", HeaderText = "Traps per String" } });
            this.grid_09.Dock = DockStyle.Top;
            this.grid_09.Height = 75;
            this.grid_09.Name = "grid_09";
            this.grid_10.AllowUserToAddRows = false;
            this.grid_10.AllowUserToDeleteRows = false;
            this.grid_10.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_tunnel_1", HeaderText = "Tunnel 1" },
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_tunnel_2", HeaderText = "Tunnel 2" },
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_tunnel_3", HeaderText = "Tunnel 3" },
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_traps_1", HeaderText = "Traps 1" },
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_traps_2", HeaderText = "Traps 2" },
                new DataGridViewTextBoxColumn { Name = "grid_10_default_num_traps_3", HeaderText = "Traps 3" },
                new DataGridViewComboBoxColumn { Name = "grid_10_default_trap_type_1", HeaderText = "Trap Type 1" },
                new DataGridViewComboBoxColumn { Name = "grid_10_default_trap_type_2", HeaderText = "Trap Type 2" },
                new DataGridViewComboBoxColumn { Name = "grid_10_default_trap_type_3", HeaderText = "Trap Type 3" } });
            this.grid_10.Dock = DockStyle.Top;
            this.grid_10.Height = 75;
            this.grid_10.Name = "grid_10";
            // 
            // grid_13 (Trap Type Table)
            // 
            this.grid_13.AllowUserToAddRows = false;
            this.grid_13.AllowUserToDeleteRows = false;
            this.grid_13.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_code", HeaderText = "Code" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_name", HeaderText = "Name" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_type", HeaderText = "Type" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_rings", HeaderText = "Rings" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_frame", HeaderText = "Frame" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_mesh", HeaderText = "Mesh" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_bottom_ring_diameter", HeaderText = "Bottom Ring Diameter" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_top_ring_diameter", HeaderText = "Top Ring Diameter" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_height", HeaderText = "Height" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_length", HeaderText = "Length" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_width", HeaderText = "Width" },
                new DataGridViewTextBoxColumn { Name = "grid_13_trap_tunnels", HeaderText = "Tunnels" } });
            this.grid_13.Dock = DockStyle.Fill;
            this.grid_13.Name = "grid_13";
            this.grid_13.ReadOnly = true;
            // 
            // tabPageNotice
            // 
            this.tabPageNotice.Controls.Add(this.tabPageNotice_labelDisclaimer);
            this.tabPageNotice.Controls.Add(this.tabPageNotice_comboBoxDate);
            this.tabPageNotice.Controls.Add(this.tabPageNotice_buttonGet);
            this.tabPageNotice.Controls.Add(this.tabPageNotice_buttonRemove);
            this.tabPageNotice.Controls.Add(this.tabPgaeNotice_textNotice);
            this.tabPageNotice.Name = "tabPageNotice";
            this.tabPageNotice.Text = "Notice";
            this.tabPageNotice.Enter += new System.EventHandler(this.tabPageNotice_Enter);
            this.tabPageNotice.Leave += new System.EventHandler(this.tabPage_Leave);
            this.tabPageNotice_labelDisclaimer.Location = new Point(8, 8);
            this.tabPageNotice_labelDisclaimer.Name = "tabPageNotice_labelDisclaimer";
            this.tabPageNotice_labelDisclaimer.Size = new Size(680, 64);
            this.tabPageNotice_comboBoxDate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.tabPageNotice_comboBoxDate.Location = new Point(8, 80);
            this.tabPageNotice_comboBoxDate.Name = "tabPageNotice_comboBoxDate";
            this.tabPageNotice_comboBoxDate.Size = new Size(200, 21);
            this.tabPageNotice_comboBoxDate.SelectedIndexChanged += new System.EventHandler(this.tabPageNotice_ComboBoxDate_SelectedIndexChanged);
            this.tabPageNotice_buttonGet.Location = new Point(220, 78);
            this.tabPageNotice_buttonGet.Name = "tabPageNotice_buttonGet";
            this.tabPageNotice_buttonGet.Size = new Size(150, 25);
            this.tabPageNotice_buttonGet.Text = "Check for new notice";
            this.tabPageNotice_buttonGet.Click += new System.EventHandler(this.tabPageNotice_buttonGet_Click);
            this.tabPageNotice_buttonRemove.Location = new Point(380, 78);
            this.tabPageNotice_buttonRemove.Name = "tabPageNotice_buttonRemove";
            this.tabPageNotice_buttonRemove.Size = new Size(150, 25);
            this.tabPageNotice_buttonRemove.Text = "Remove notice";
            this.tabPageNotice_buttonRemove.Click += new System.EventHandler(this.tabPageNotice_buttonRemove_Click);
            this.tabPgaeNotice_textNotice.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabPgaeNotice_textNotice.Location = new Point(8, 112);
            this.tabPgaeNotice_textNotice.Name = "tabPgaeNotice_textNotice";
            this.tabPgaeNotice_textNotice.ReadOnly = true;
            this.tabPgaeNotice_textNotice.Size = new Size(1172, 480);
            // 
            // tabPageReport
            // 
            this.tabPageReport.Controls.Add(this.reportViewer);
            this.tabPageReport.Controls.Add(this.menuReportComboBox);
            this.tabPageReport.Name = "tabPageReport";
            this.tabPageReport.Text = "Report";
            this.menuReportComboBox.Dock = DockStyle.Top;
            this.menuReportComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.menuReportComboBox.Items.AddRange(new object[] { "Prawn Log" });
            this.menuReportComboBox.Name = "menuReportComboBox";
            this.menuReportComboBox.SelectedIndexChanged += new System.EventHandler(this.menuReportComboBox_SelectedIndexChanged);
            this.reportViewer.Dock = DockStyle.Fill;
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.Load += new System.EventHandler(this.reportViewer_Load);
            this.reportViewer.ReportRefresh += new System.ComponentModel.CancelEventHandler(this.reportViewer_ReportRefresh);
            // 
            // tabPageSatellite
            // 
            this.tabPageSatellite.Controls.Add(this.labelGlassSpongeReefFishingClosureDisclaimer);
            this.tabPageSatellite.Controls.Add(this.grid_15);
            this.tabPageSatellite.Controls.Add(this.grid_14);
            this.tabPageSatellite.Controls.Add(this.grid_12);
            this.tabPageSatellite.Controls.Add(this.grid_11);
            this.tabPageSatellite.Name = "tabPageSatellite";
            this.tabPageSatellite.Text = "Satellite";
            this.tabPageSatellite.Enter += new System.EventHandler(this.tabPageSatellite_Enter);
            this.tabPageSatellite.Leave += new System.EventHandler(this.tabPage_Leave);
            this.grid_11.AllowUserToAddRows = false;
            this.grid_11.AllowUserToDeleteRows = false;
            this.grid_11.AutoGenerateColumns = false;
            this.grid_11.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewButtonColumn { Name = "grid_11_cmd_connect", HeaderText = "Status", Text = "Status", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_11_satellite_status_power", HeaderText = "External Power", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_11_satellite_status_gps", HeaderText = "GPS", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_11_satellite_status_satellite", HeaderText = "Satellite", ReadOnly = true } });
            this.grid_11.Dock = DockStyle.Top;
            this.grid_11.Height = 75;
            this.grid_11.Name = "grid_11";
            this.grid_12.AllowUserToAddRows = false;
            this.grid_12.AllowUserToDeleteRows = false;
            this.grid_12.AutoGenerateColumns = false;
            this.grid_12.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewButtonColumn { Name = "grid_12_cmd_gps", HeaderText = "GPS Position", Text = "GPS Position", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_date", HeaderText = "GPS UTC Date", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_latitude", HeaderText = "GPS Latitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_longitude", HeaderText = "GPS Longitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_satellite_count", HeaderText = "GPS Satellites", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_sub_area", HeaderText = "GPS Sub-area", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_12_satellite_gps_geofence", HeaderText = "Glass Sponge Reef Closure", ReadOnly = true } });
            this.grid_12.Dock = DockStyle.Top;
            this.grid_12.Height = 75;
            this.grid_12.Name = "grid_12";
            this.grid_14.AllowUserToAddRows = false;
            this.grid_14.AllowUserToDeleteRows = false;
            this.grid_14.AutoGenerateColumns = false;
            this.grid_14.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewButtonColumn { Name = "grid_14_cmd_sample", HeaderText = "Sample", Text = "Sample", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_14_satellite_sample_authorization", HeaderText = "Authorization Code" },
                new DataGridViewTextBoxColumn { Name = "grid_14_satellite_sample_date", HeaderText = "Sample UTC Date", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_14_satellite_sample_latitude", HeaderText = "Sample Latitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_14_satellite_sample_longitude", HeaderText = "Sample Longitude", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_14_satellite_sample_sub_area", HeaderText = "Sample Sub-area", ReadOnly = true } });
            this.grid_14.Dock = DockStyle.Top;
            this.grid_14.Height = 75;
            this.grid_14.Name = "grid_14";
            this.grid_15.AllowUserToAddRows = false;
            this.grid_15.AllowUserToDeleteRows = false;
            this.grid_15.AutoGenerateColumns = false;
            this.grid_15.Columns.AddRange(new DataGridViewColumn[] {
                new DataGridViewButtonColumn { Name = "grid_15_cmd_version", HeaderText = "Version", Text = "Version", UseColumnTextForButtonValue = true },
                new DataGridViewTextBoxColumn { Name = "grid_15_satellite_version_model", HeaderText = "Model", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_15_satellite_version_major", HeaderText = "Major", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_15_satellite_version_minor", HeaderText = "Minor", ReadOnly = true },
                new DataGridViewTextBoxColumn { Name = "grid_15_satellite_version_internal", HeaderText = "Internal", ReadOnly = true } });
            this.grid_15.Dock = DockStyle.Top;
            this.grid_15.Height = 75;
            this.grid_15.Name = "grid_15";
            this.labelGlassSpongeReefFishingClosureDisclaimer.Dock = DockStyle.Fill;
            this.labelGlassSpongeReefFishingClosureDisclaimer.Name = "labelGlassSpongeReefFishingClosureDisclaimer";
            // 
            // tabPageHelp
            // 
            this.tabPageHelp.Controls.Add(this.tabPageHelpWebBrowser);
            this.tabPageHelp.Name = "tabPageHelp";
            this.tabPageHelp.Text = "Help";
            this.tabPageHelpWebBrowser.Dock = DockStyle.Fill;
            this.tabPageHelpWebBrowser.Name = "tabPageHelpWebBrowser";
            // 
            // FormMain
            // 
            this.ClientSize = new Size(1200, 720);
            this.Controls.Add(this.tabControlLog);
            this.Controls.Add(this.tableLayoutPanelMenu);
            this.Controls.Add(this.toolStrip);
            this.KeyPreview = true;
            this.Name = "FormMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DrareVo";
            this.Activated += new System.EventHandler(this.FormMain_Activated);
            this.Deactivate += new System.EventHandler(this.FormMain_Deactivate);
            this.FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.KeyUp += new KeyEventHandler(this.FormMain_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ToolStrip toolStrip;
        private ToolStripSplitButton menuFile;
        private ToolStripMenuItem menuFileAddString;
        private ToolStripMenuItem menuFileExport;
        private ToolStripMenuItem menuFileBackup;
        private ToolStripMenuItem menuFileSpeech;
        private ToolStripMenuItem menuFileTest;
        private ToolStripMenuItem menuFileAbout;
        private ToolStripMenuItem menuFileExit;
        private ToolStripLabel menuFishingYear;
        private ToolStripComboBox menuComboBoxFishingYear;
        private ToolStripLabel menuStatus;
        private ToolStripLabel menuClock;
        private TableLayoutPanel tableLayoutPanelMenu;
        private Button buttonSetString;
        private Button buttonHaulString;
        private TabControl tabControlLog;
        private TabPage tabPageCatch;
        private TabPage tabPageSetup;
        private TabPage tabPageNotice;
        private TabPage tabPageReport;
        private TabPage tabPageSatellite;
        private TabPage tabPageHelp;
        private TabControl tabControlHaul;
        private TabPage tabPageHaulLocation;
        private TabPage tabPageHaulSet;
        private TabPage tabPageHaulCatchPrawn;
        private TabPage tabPageHaulCatchOther;
        private TabPage tabPageHaulTrap;
        private TabPage tabPageHaulVessel;
        private DrareVo.JotGridLog grid_01;
        private DrareVo.JotGridLog grid_02;
        private DrareVo.JotGridLog grid_03;
        private DrareVo.JotGridLog grid_04;
        private DrareVo.JotGridLog grid_05;
        private DrareVo.JotGridLog grid_06;
        private DrareVo.JotGridLog grid_07;
        private DrareVo.JotGridLog grid_08;
        private DrareVo.JotGridLog grid_09;
        private DrareVo.JotGridLog grid_10;
        private DrareVo.JotGridLog grid_11;
        private DrareVo.JotGridLog grid_12;
        private DrareVo.JotGridLog grid_13;
        private DrareVo.JotGridLog grid_14;
        private DrareVo.JotGridLog grid_15;
        private Label tabPageNotice_labelDisclaimer;
        private ComboBox tabPageNotice_comboBoxDate;
        private Button tabPageNotice_buttonGet;
        private Button tabPageNotice_buttonRemove;
        private RichTextBox tabPgaeNotice_textNotice;
        private ComboBox menuReportComboBox;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer;
        private Label labelGlassSpongeReefFishingClosureDisclaimer;
        private WebBrowser tabPageHelpWebBrowser;
    }
}
