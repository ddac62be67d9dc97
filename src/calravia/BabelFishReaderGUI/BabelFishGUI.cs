/*
 * Loads an interchange MHZ file through babelfishreader, decides which of its objects are shown,
 * and presents them either in a hierarchical grid (objects, then key configurations, then key
 * parameters) or in a tile list, with a bus tree and optional gateway selection in a docked side
 * panel. The constructor stores the paths and sets up language, logger, icons, designer layout,
 * theme, captions and filter controls, parses the XML filter file, and calls LoadBabelFishReader.
 * LoadBabelFishReader fills _objectList, _linkedBuses and the bus tree. It then calls
 * SetVisibleAndHiddenObjects, then FillGrid, which goes through GetListForGrid and
 * CreateDataSource. Filters (_objectFilter), groupings (_groups), _viewMode and
 * _viewForbiddenObjects are state shared by these steps, and every change to them ends in another
 * FillGrid. Dragging selected rows or tiles writes their data to an XML file in the
 * dragged-objects folder and starts a copy drag whose payload names that file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using calravia.common.babelfishreader.core;
using calravia.common.babelfishreader.parse;
using calravia.common.Exceptions;
using calravia.common.Logging;
using calravia.common.ResManager;
using calravia.common.utils;
using DevComponents.DotNetBar;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.StatusBar;
using Janus.Windows.UI.Tab;
using Object = calravia.common.babelfishreader.parse.Object;

namespace calravia.BabelFishReaderGUI
{
    /// <summary>
    /// Main form of the reader, exposed to COM callers
    /// </summary>
    [ComVisible(true)]
    public class BabelFishGUI : Office2007Form
    {
        #region Designer

        /// <summary>
        /// Owns the timer and the command and panel managers created with it; Dispose releases them
        /// together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hierarchical grid bound to OBJECTSTABLE; its first child table and that table's first
        /// child come from the KCONF and KPAR relations built in CreateDataSource.
        /// </summary>
        private Janus.Windows.GridEX.GridEX gridEX1;
        /// <summary>
        /// Its only panel shows the clock text written by timer1_Tick.
        /// </summary>
        private Janus.Windows.UI.StatusBar.UIStatusBar uiStatusBar1;
        /// <summary>
        /// Enabled at design time with a 1000 ms interval, so the status bar clock updates once a
        /// second from construction on.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Holds the command definitions and the three command bars; command clicks arrive per bar
        /// in the three CommandClick handlers, which switch on the command Key.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommandManager uiCommandManager;
        private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
        /// <summary>
        /// Command defined on the manager; the instance actually placed on the actions bar is
        /// Open1, and state and caption changes act on the bar instances.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand Open;
        private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
        private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
        private Janus.Windows.UI.CommandBars.UICommand CardView;
        private Janus.Windows.UI.CommandBars.UICommand ViewHidden;
        private Janus.Windows.UI.CommandBars.UICommand SelectGateway2;
        private Janus.Windows.UI.CommandBars.UICommand GUIVersion;
        private Janus.Windows.UI.CommandBars.UICommand CoreVersion;
        private Janus.Windows.UI.CommandBars.UICommand Pin;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBarFilters;
        /// <summary>
        /// Instances with the suffix 1 are the ones placed on the filters bar; the constructor gets
        /// the text box and combo boxes from the NameTextBox1, DescTextBox1, KeyConfCombo1 and
        /// KeyValueCombo1 instances.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand NameLabel1;
        private Janus.Windows.UI.CommandBars.UICommand NameTextBox1;
        private Janus.Windows.UI.CommandBars.UICommand DescriptionLabel1;
        private Janus.Windows.UI.CommandBars.UICommand DescTextBox1;
        private Janus.Windows.UI.CommandBars.UICommand Separator1;
        private Janus.Windows.UI.CommandBars.UICommand ConfLabel1;
        private Janus.Windows.UI.CommandBars.UICommand KeyConfCombo1;
        private Janus.Windows.UI.CommandBars.UICommand KeyValueCombo1;
        /// <summary>
        /// Manager-level definitions that set the command type (label, text box, combo box) used by
        /// the same-keyed instances on the filters bar.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand NameLabel;
        private Janus.Windows.UI.CommandBars.UICommand NameTextBox;
        private Janus.Windows.UI.CommandBars.UICommand DescriptionLabel;
        private Janus.Windows.UI.CommandBars.UICommand DescTextBox;
        private Janus.Windows.UI.CommandBars.UICommand ConfLabel;
        private Janus.Windows.UI.CommandBars.UICommand KeyConfCombo;
        private Janus.Windows.UI.CommandBars.UICommand KeyValueCombo;
        private Janus.Windows.UI.CommandBars.UICommand Separator2;
        private Janus.Windows.UI.CommandBars.UICommand FilterButton1;
        private Janus.Windows.UI.CommandBars.UICommand ResetFiltersButton1;
        private Janus.Windows.UI.CommandBars.UICommand FilterButton;
        private Janus.Windows.UI.CommandBars.UICommand ResetFiltersButton;
        private Janus.Windows.UI.CommandBars.UICommand ResetNameFilterButton;
        private Janus.Windows.UI.CommandBars.UICommand ResetDescFilterButton;
        private Janus.Windows.UI.CommandBars.UICommand ResetConfFilterButton;
        /// <summary>
        /// Hosts both gridEX1 and listView filled to the same area; only the one matching _viewMode
        /// is made visible.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Left docked panel holding uiTab1; SelectGateway turns off its auto-hide so the gateway
        /// tab stays open while a choice is pending.
        /// </summary>
        private Janus.Windows.UI.Dock.UIPanel uiPanel0;
        private Janus.Windows.UI.Dock.UIPanelInnerContainer uiPanel0Container;
        /// <summary>
        /// Two pages: gateway selection and bus tree; code switches between them through
        /// SelectedTab.
        /// </summary>
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageSelectGateway;
        private Janus.Windows.UI.Tab.UITabPage uiTabPageBus;
        private Janus.Windows.UI.Dock.UIPanelManager uiPanelManager1;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxGroups;
        private Janus.Windows.EditControls.UIButton btnGroups;
        private Janus.Windows.EditControls.UIButton btnRooms;
        private Janus.Windows.EditControls.UIButton btnSystems;
        private Janus.Windows.EditControls.UIButton btnBuses;
        private Janus.Windows.EditControls.UIGroupBox uiGroupBoxSelectGateway;
        /// <summary>
        /// Rebuilt by GenerateBusTreeView; node Name values are bus IDs below the root, and
        /// AddChildNodes parses them back to integers.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewBus;
        /// <summary>
        /// Its click completes gateway selection using the value of the item chosen in
        /// cbSelGateway.
        /// </summary>
        private Janus.Windows.EditControls.UIButton btnSelezionaGateway;
        /// <summary>
        /// Filled by SelectGateway with one item per gateway object, each carrying the ObjectId as
        /// its value and its own icon index.
        /// </summary>
        private Janus.Windows.EditControls.UIComboBox cbSelGateway;
        private Janus.Windows.UI.CommandBars.UICommand sortNameAsc;
        private Janus.Windows.UI.CommandBars.UICommand sortNameDesc;
        private Janus.Windows.UI.CommandBars.UICommand sortDescAsc;
        private Janus.Windows.UI.CommandBars.UICommand sortDescDesc;
        private Janus.Windows.UI.CommandBars.UICommand lblNameSort;
        private Janus.Windows.UI.CommandBars.UICommand lblDescSort;
        private Janus.Windows.EditControls.UIButton btnKeyObject;
        /// <summary>
        /// Tile view filled by FillListView from the same DataSet as the grid; each item Tag is a
        /// ListViewTag used when dragging.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ListViewEx listView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelGroups;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSelectGateway;
        private Janus.Windows.UI.CommandBars.UICommand Version;
        private Janus.Windows.UI.CommandBars.UICommand View;
        /// <summary>
        /// The check states of ListView1 and GridView1 are set by SetGridViewMode to mirror
        /// _viewMode.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand ListView1;
        private Janus.Windows.UI.CommandBars.UICommand GridView1;
        private Janus.Windows.UI.CommandBars.UICommand Separator3;
        /// <summary>
        /// Check state mirrors _viewForbiddenObjects; SetVisibleAndHiddenObjects disables it when
        /// nothing is hidden.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand ViewHidden1;
        private Janus.Windows.UI.CommandBars.UICommand ListView2;
        private Janus.Windows.UI.CommandBars.UICommand GridView;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBarGroups;
        private Janus.Windows.UI.CommandBars.UICommand LinkedBus1;
        private Janus.Windows.UI.CommandBars.UICommand Systems1;
        private Janus.Windows.UI.CommandBars.UICommand Rooms1;
        private Janus.Windows.UI.CommandBars.UICommand Groups1;
        private Janus.Windows.UI.CommandBars.UICommand ObjectName1;
        private Janus.Windows.UI.CommandBars.UICommand LinkedBus;
        private Janus.Windows.UI.CommandBars.UICommand Systems;
        private Janus.Windows.UI.CommandBars.UICommand Rooms;
        private Janus.Windows.UI.CommandBars.UICommand Groups;
        private Janus.Windows.UI.CommandBars.UICommand ObjectName;
        private Janus.Windows.UI.CommandBars.UICommandBar uiCommandBarActions;
        private Janus.Windows.UI.CommandBars.UICommand Open1;
        private Janus.Windows.UI.CommandBars.UICommand View1;
        private Janus.Windows.UI.CommandBars.UICommand SelectGateway1;
        private Janus.Windows.UI.CommandBars.UICommand Version1;
        /// <summary>
        /// Toggle whose checked state sets TopMost; SetTopMost acts only while this instance is
        /// enabled.
        /// </summary>
        private Janus.Windows.UI.CommandBars.UICommand Pin1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBusTreeView;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Texts starting with $ are placeholders replaced by ChangeCaptions, the
        /// Tag values of several controls are overwritten by InitializeTags, and the grid and list
        /// event handlers wired here are the entry points for sorting, expanding, bus navigation
        /// and dragging.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Janus.Windows.UI.StatusBar.UIStatusBarPanel uiStatusBarPanel1 = new Janus.Windows.UI.StatusBar.UIStatusBarPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BabelFishGUI));
            this.gridEX1 = new Janus.Windows.GridEX.GridEX();
            this.uiStatusBar1 = new Janus.Windows.UI.StatusBar.UIStatusBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.uiCommandManager = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.uiCommandBarActions = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.Open1 = new Janus.Windows.UI.CommandBars.UICommand("Open");
            this.View1 = new Janus.Windows.UI.CommandBars.UICommand("View");
            this.SelectGateway1 = new Janus.Windows.UI.CommandBars.UICommand("SelectGateway");
            this.Version1 = new Janus.Windows.UI.CommandBars.UICommand("Version");
            this.Pin1 = new Janus.Windows.UI.CommandBars.UICommand("Pin");
            this.uiCommandBarFilters = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.NameLabel1 = new Janus.Windows.UI.CommandBars.UICommand("NameLabel");
            this.NameTextBox1 = new Janus.Windows.UI.CommandBars.UICommand("NameTextBox");
            this.DescriptionLabel1 = new Janus.Windows.UI.CommandBars.UICommand("DescriptionLabel");
            this.DescTextBox1 = new Janus.Windows.UI.CommandBars.UICommand("DescTextBox");
            this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.ConfLabel1 = new Janus.Windows.UI.CommandBars.UICommand("ConfLabel");
            this.KeyConfCombo1 = new Janus.Windows.UI.CommandBars.UICommand("KeyConfCombo");
            this.KeyValueCombo1 = new Janus.Windows.UI.CommandBars.UICommand("KeyValueCombo");
            this.Separator2 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.FilterButton1 = new Janus.Windows.UI.CommandBars.UICommand("FilterButton");
            this.ResetFiltersButton1 = new Janus.Windows.UI.CommandBars.UICommand("ResetFiltersButton");
            this.uiCommandBarGroups = new Janus.Windows.UI.CommandBars.UICommandBar();
            this.LinkedBus1 = new Janus.Windows.UI.CommandBars.UICommand("LinkedBus");
            this.Systems1 = new Janus.Windows.UI.CommandBars.UICommand("Systems");
            this.Rooms1 = new Janus.Windows.UI.CommandBars.UICommand("Rooms");
            this.Groups1 = new Janus.Windows.UI.CommandBars.UICommand("Groups");
            this.ObjectName1 = new Janus.Windows.UI.CommandBars.UICommand("ObjectName");
            this.Open = new Janus.Windows.UI.CommandBars.UICommand("Open");
            this.CardView = new Janus.Windows.UI.CommandBars.UICommand("CardView");
            this.ViewHidden = new Janus.Windows.UI.CommandBars.UICommand("ViewHidden");
            this.SelectGateway2 = new Janus.Windows.UI.CommandBars.UICommand("SelectGateway");
            this.GUIVersion = new Janus.Windows.UI.CommandBars.UICommand("GUIVersion");
            this.CoreVersion = new Janus.Windows.UI.CommandBars.UICommand("CoreVersion");
            this.Pin = new Janus.Windows.UI.CommandBars.UICommand("Pin");
            this.NameLabel = new Janus.Windows.UI.CommandBars.UICommand("NameLabel");
            this.NameTextBox = new Janus.Windows.UI.CommandBars.UICommand("NameTextBox");
            this.DescriptionLabel = new Janus.Windows.UI.CommandBars.UICommand("DescriptionLabel");
            this.DescTextBox = new Janus.Windows.UI.CommandBars.UICommand("DescTextBox");
            this.ConfLabel = new Janus.Windows.UI.CommandBars.UICommand("ConfLabel");
            this.KeyConfCombo = new Janus.Windows.UI.CommandBars.UICommand("KeyConfCombo");
            this.KeyValueCombo = new Janus.Windows.UI.CommandBars.UICommand("KeyValueCombo");
            this.FilterButton = new Janus.Windows.UI.CommandBars.UICommand("FilterButton");
            this.ResetFiltersButton = new Janus.Windows.UI.CommandBars.UICommand("ResetFiltersButton");
            this.ResetNameFilterButton = new Janus.Windows.UI.CommandBars.UICommand("ResetNameFilterButton");
            this.ResetDescFilterButton = new Janus.Windows.UI.CommandBars.UICommand("ResetDescFilterButton");
            this.ResetConfFilterButton = new Janus.Windows.UI.CommandBars.UICommand("ResetConfFilterButton");
            this.sortNameAsc = new Janus.Windows.UI.CommandBars.UICommand("sortNameAsc");
            this.sortNameDesc = new Janus.Windows.UI.CommandBars.UICommand("sortNameDesc");
            this.sortDescAsc = new Janus.Windows.UI.CommandBars.UICommand("sortDescAsc");
            this.sortDescDesc = new Janus.Windows.UI.CommandBars.UICommand("sortDescDesc");
            this.lblNameSort = new Janus.Windows.UI.CommandBars.UICommand("lblNameSort");
            this.lblDescSort = new Janus.Windows.UI.CommandBars.UICommand("lblDescSort");
            this.Version = new Janus.Windows.UI.CommandBars.UICommand("Version");
            this.View = new Janus.Windows.UI.CommandBars.UICommand("View");
            this.ListView1 = new Janus.Windows.UI.CommandBars.UICommand("ListView");
            this.GridView1 = new Janus.Windows.UI.CommandBars.UICommand("GridView");
            this.Separator3 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
            this.ViewHidden1 = new Janus.Windows.UI.CommandBars.UICommand("ViewHidden");
            this.ListView2 = new Janus.Windows.UI.CommandBars.UICommand("ListView");
            this.GridView = new Janus.Windows.UI.CommandBars.UICommand("GridView");
            this.LinkedBus = new Janus.Windows.UI.CommandBars.UICommand("LinkedBus");
            this.Systems = new Janus.Windows.UI.CommandBars.UICommand("Systems");
            this.Rooms = new Janus.Windows.UI.CommandBars.UICommand("Rooms");
            this.Groups = new Janus.Windows.UI.CommandBars.UICommand("Groups");
            this.ObjectName = new Janus.Windows.UI.CommandBars.UICommand("ObjectName");
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listView = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.uiPanelManager1 = new Janus.Windows.UI.Dock.UIPanelManager(this.components);
            this.uiPanel0 = new Janus.Windows.UI.Dock.UIPanel();
            this.uiPanel0Container = new Janus.Windows.UI.Dock.UIPanelInnerContainer();
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPageSelectGateway = new Janus.Windows.UI.Tab.UITabPage();
            this.tableLayoutPanelSelectGateway = new System.Windows.Forms.TableLayoutPanel();
            this.uiGroupBoxSelectGateway = new Janus.Windows.EditControls.UIGroupBox();
            this.btnSelezionaGateway = new Janus.Windows.EditControls.UIButton();
            this.cbSelGateway = new Janus.Windows.EditControls.UIComboBox();
            this.uiTabPageBus = new Janus.Windows.UI.Tab.UITabPage();
            this.tableLayoutPanelBusTreeView = new System.Windows.Forms.TableLayoutPanel();
            this.treeViewBus = new System.Windows.Forms.TreeView();
            this.tableLayoutPanelGroups = new System.Windows.Forms.TableLayoutPanel();
            this.uiGroupBoxGroups = new Janus.Windows.EditControls.UIGroupBox();
            this.btnKeyObject = new Janus.Windows.EditControls.UIButton();
            this.btnGroups = new Janus.Windows.EditControls.UIButton();
            this.btnRooms = new Janus.Windows.EditControls.UIButton();
            this.btnSystems = new Janus.Windows.EditControls.UIButton();
            this.btnBuses = new Janus.Windows.EditControls.UIButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.TopRebar1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel0)).BeginInit();
            this.uiPanel0.SuspendLayout();
            this.uiPanel0Container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.uiTabPageSelectGateway.SuspendLayout();
            this.tableLayoutPanelSelectGateway.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxSelectGateway)).BeginInit();
            this.uiGroupBoxSelectGateway.SuspendLayout();
            this.uiTabPageBus.SuspendLayout();
            this.tableLayoutPanelBusTreeView.SuspendLayout();
            this.tableLayoutPanelGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxGroups)).BeginInit();
            this.uiGroupBoxGroups.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridEX1
            // 
            this.gridEX1.AllowColumnDrag = false;
            this.gridEX1.AllowDrop = true;
            this.gridEX1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            this.gridEX1.BackColor = System.Drawing.Color.FromArgb(195, 218, 249);
            this.gridEX1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
            this.gridEX1.CardCaptionFormatStyle.BackColor = System.Drawing.Color.FromArgb(195, 247, 242);
            this.gridEX1.CardColumnHeaderFormatStyle.BackColor = System.Drawing.Color.White;
            this.gridEX1.CardSpacing = 5;
            this.gridEX1.CardViewGridlines = Janus.Windows.GridEX.CardViewGridlines.FieldsOnly;
            this.gridEX1.ColumnAutoSizeMode = Janus.Windows.GridEX.ColumnAutoSizeMode.AllCellsAndHeader;
            this.gridEX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEX1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridEX1.GroupByBoxVisible = false;
            this.gridEX1.Hierarchical = true;
            this.gridEX1.Location = new System.Drawing.Point(0, 0);
            this.gridEX1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridEX1.Name = "gridEX1";
            this.gridEX1.Office2007ColorScheme = Janus.Windows.GridEX.Office2007ColorScheme.Blue;
            this.gridEX1.ScrollBarWidth = 17;
            this.gridEX1.SelectionMode = Janus.Windows.GridEX.SelectionMode.MultipleSelection;
            this.gridEX1.Size = new System.Drawing.Size(553, 457);
            this.gridEX1.TabIndex = 0;
            this.gridEX1.TabStop = false;
            this.gridEX1.Tag = "";
            this.gridEX1.TreeLineColor = System.Drawing.Color.FromArgb(128, 255, 128);
            this.gridEX1.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2007;
            this.gridEX1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridEX1_MouseUp);
            this.gridEX1.RowDoubleClick += new Janus.Windows.GridEX.RowActionEventHandler(this.gridEX1_RowDoubleClick);
            this.gridEX1.SortKeysChanged += new System.EventHandler(this.gridEX1_SortKeysChanged);
            this.gridEX1.RowDrag += new Janus.Windows.GridEX.RowDragEventHandler(this.row_dragged);
            // 
            // uiStatusBar1
            // 
            this.uiStatusBar1.Location = new System.Drawing.Point(0, 541);
            this.uiStatusBar1.Name = "uiStatusBar1";
            this.uiStatusBar1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            uiStatusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            uiStatusBarPanel1.BorderColor = System.Drawing.Color.Empty;
            uiStatusBarPanel1.Key = "";
            uiStatusBarPanel1.ProgressBarValue = 0;
            uiStatusBarPanel1.Width = 10;
            this.uiStatusBar1.Panels.AddRange(new Janus.Windows.UI.StatusBar.UIStatusBarPanel[] {
            uiStatusBarPanel1});
            this.uiStatusBar1.Size = new System.Drawing.Size(774, 25);
            this.uiStatusBar1.TabIndex = 1;
            this.uiStatusBar1.Tag = "";
            this.uiStatusBar1.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // uiCommandManager
            // 
            this.uiCommandManager.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandManager.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandManager.AllowMerge = false;
            this.uiCommandManager.BottomRebar = this.BottomRebar1;
            this.uiCommandManager.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBarActions,
            this.uiCommandBarFilters,
            this.uiCommandBarGroups});
            this.uiCommandManager.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Open,
            this.CardView,
            this.ViewHidden,
            this.SelectGateway2,
            this.GUIVersion,
            this.CoreVersion,
            this.Pin,
            this.NameLabel,
            this.NameTextBox,
            this.DescriptionLabel,
            this.DescTextBox,
            this.ConfLabel,
            this.KeyConfCombo,
            this.KeyValueCombo,
            this.FilterButton,
            this.ResetFiltersButton,
            this.ResetNameFilterButton,
            this.ResetDescFilterButton,
            this.ResetConfFilterButton,
            this.sortNameAsc,
            this.sortNameDesc,
            this.sortDescAsc,
            this.sortDescDesc,
            this.lblNameSort,
            this.lblDescSort,
            this.Version,
            this.View,
            this.ListView2,
            this.GridView,
            this.LinkedBus,
            this.Systems,
            this.Rooms,
            this.Groups,
            this.ObjectName});
            this.uiCommandManager.CommandsStateStyles.DisabledFormatStyle.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.uiCommandManager.ContainerControl = this;
            this.uiCommandManager.Id = new System.Guid("1b40518b-86e5-488c-9106-a49b3322011f");
            this.uiCommandManager.LeftRebar = this.LeftRebar1;
            this.uiCommandManager.LockCommandBars = true;
            this.uiCommandManager.MenuAnimation = Janus.Windows.UI.DropDownAnimation.System;
            this.uiCommandManager.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiCommandManager.RightRebar = this.RightRebar1;
            this.uiCommandManager.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandManager.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandManager.ShowQuickCustomizeMenu = false;
            this.uiCommandManager.Tag = null;
            this.uiCommandManager.TopRebar = this.TopRebar1;
            this.uiCommandManager.VisualStyle = Janus.Windows.UI.VisualStyle.Office2003;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.uiCommandManager;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 541);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(918, 0);
            // 
            // uiCommandBarActions
            // 
            this.uiCommandBarActions.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.Animation = Janus.Windows.UI.DropDownAnimation.System;
            this.uiCommandBarActions.CommandManager = this.uiCommandManager;
            this.uiCommandBarActions.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Open1,
            this.View1,
            this.SelectGateway1,
            this.Version1,
            this.Pin1});
            this.uiCommandBarActions.FullRow = true;
            this.uiCommandBarActions.Key = "uiCommandBarActions";
            this.uiCommandBarActions.Location = new System.Drawing.Point(0, 0);
            this.uiCommandBarActions.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarActions.Name = "uiCommandBarActions";
            this.uiCommandBarActions.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.uiCommandBarActions.RowIndex = 0;
            this.uiCommandBarActions.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.ShowToolTips = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarActions.Size = new System.Drawing.Size(774, 28);
            this.uiCommandBarActions.Tag = "";
            this.uiCommandBarActions.Text = "CommandBar1";
            this.uiCommandBarActions.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.uiCommandBarActions.Wrappable = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarActions.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.uiCommandBarActions_CommandClick);
            // 
            // Open1
            // 
            this.Open1.Key = "Open";
            this.Open1.Name = "Open1";
            this.Open1.Text = "$Open";
            // 
            // View1
            // 
            this.View1.Key = "View";
            this.View1.Name = "View1";
            this.View1.Text = "$View";
            // 
            // SelectGateway1
            // 
            this.SelectGateway1.Key = "SelectGateway";
            this.SelectGateway1.Name = "SelectGateway1";
            this.SelectGateway1.Text = "$Select Gateway";
            // 
            // Version1
            // 
            this.Version1.Key = "Version";
            this.Version1.Name = "Version1";
            this.Version1.Text = "$Version";
            // 
            // Pin1
            // 
            this.Pin1.Alignment = Janus.Windows.UI.CommandBars.CommandAlignment.Far;
            this.Pin1.Key = "Pin";
            this.Pin1.Name = "Pin1";
            // 
            // uiCommandBarFilters
            // 
            this.uiCommandBarFilters.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.Animation = Janus.Windows.UI.DropDownAnimation.System;
            this.uiCommandBarFilters.CommandManager = this.uiCommandManager;
            this.uiCommandBarFilters.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.NameLabel1,
            this.NameTextBox1,
            this.DescriptionLabel1,
            this.DescTextBox1,
            this.Separator1,
            this.ConfLabel1,
            this.KeyConfCombo1,
            this.KeyValueCombo1,
            this.Separator2,
            this.FilterButton1,
            this.ResetFiltersButton1});
            this.uiCommandBarFilters.FullRow = true;
            this.uiCommandBarFilters.Key = "uiCommandBarFilters";
            this.uiCommandBarFilters.Location = new System.Drawing.Point(0, 28);
            this.uiCommandBarFilters.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarFilters.Name = "uiCommandBarFilters";
            this.uiCommandBarFilters.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.uiCommandBarFilters.RowIndex = 1;
            this.uiCommandBarFilters.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.ShowToolTips = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarFilters.Size = new System.Drawing.Size(774, 28);
            this.uiCommandBarFilters.Tag = "";
            this.uiCommandBarFilters.Text = "uiCommandBarFilters";
            this.uiCommandBarFilters.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.uiCommandBarFilters.Wrappable = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarFilters.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.uiCommandBarFilters_CommandClick);
            // 
            // NameLabel1
            // 
            this.NameLabel1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.NameLabel1.ControlWidth = 100;
            this.NameLabel1.Enabled = Janus.Windows.UI.InheritableBoolean.True;
            this.NameLabel1.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.NameLabel1.Key = "NameLabel";
            this.NameLabel1.Name = "NameLabel1";
            this.NameLabel1.Text = "$Name Label";
            // 
            // NameTextBox1
            // 
            this.NameTextBox1.ControlValue = "";
            this.NameTextBox1.Key = "NameTextBox";
            this.NameTextBox1.Name = "NameTextBox1";
            // 
            // DescriptionLabel1
            // 
            this.DescriptionLabel1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.DescriptionLabel1.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.DescriptionLabel1.Key = "DescriptionLabel";
            this.DescriptionLabel1.Name = "DescriptionLabel1";
            this.DescriptionLabel1.Text = "$Description Label";
            // 
            // DescTextBox1
            // 
            this.DescTextBox1.ControlValue = "";
            this.DescTextBox1.Key = "DescTextBox";
            this.DescTextBox1.Name = "DescTextBox1";
            // 
            // Separator1
            // 
            this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator1.Key = "Separator";
            this.Separator1.Name = "Separator1";
            // 
            // ConfLabel1
            // 
            this.ConfLabel1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.ConfLabel1.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.ConfLabel1.Key = "ConfLabel";
            this.ConfLabel1.Name = "ConfLabel1";
            this.ConfLabel1.Text = "$Configuration Label";
            // 
            // KeyConfCombo1
            // 
            this.KeyConfCombo1.Key = "KeyConfCombo";
            this.KeyConfCombo1.Name = "KeyConfCombo1";
            // 
            // KeyValueCombo1
            // 
            this.KeyValueCombo1.Key = "KeyValueCombo";
            this.KeyValueCombo1.Name = "KeyValueCombo1";
            // 
            // Separator2
            // 
            this.Separator2.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator2.Key = "Separator";
            this.Separator2.Name = "Separator2";
            // 
            // FilterButton1
            // 
            this.FilterButton1.Key = "FilterButton";
            this.FilterButton1.Name = "FilterButton1";
            // 
            // ResetFiltersButton1
            // 
            this.ResetFiltersButton1.Key = "ResetFiltersButton";
            this.ResetFiltersButton1.Name = "ResetFiltersButton1";
            // 
            // uiCommandBarGroups
            // 
            this.uiCommandBarGroups.AllowClose = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.AllowCustomize = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.AllowMerge = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.CommandManager = this.uiCommandManager;
            this.uiCommandBarGroups.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.LinkedBus1,
            this.Systems1,
            this.Rooms1,
            this.Groups1,
            this.ObjectName1});
            this.uiCommandBarGroups.FullRow = true;
            this.uiCommandBarGroups.Key = "CommandBarGroups";
            this.uiCommandBarGroups.Location = new System.Drawing.Point(0, 56);
            this.uiCommandBarGroups.LockCommandBar = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarGroups.Name = "uiCommandBarGroups";
            this.uiCommandBarGroups.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.uiCommandBarGroups.RowIndex = 2;
            this.uiCommandBarGroups.ShowAddRemoveButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.ShowCustomizeButton = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.ShowToolTips = Janus.Windows.UI.InheritableBoolean.True;
            this.uiCommandBarGroups.Size = new System.Drawing.Size(774, 28);
            this.uiCommandBarGroups.Tag = "";
            this.uiCommandBarGroups.Text = "CommandBarGroups";
            this.uiCommandBarGroups.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.uiCommandBarGroups.Wrappable = Janus.Windows.UI.InheritableBoolean.False;
            this.uiCommandBarGroups.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.uiCommandBarGroups_CommandClick);
            // 
            // LinkedBus1
            // 
            this.LinkedBus1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.LinkedBus1.Key = "LinkedBus";
            this.LinkedBus1.Name = "LinkedBus1";
            this.LinkedBus1.Text = "$LinkedBus";
            // 
            // Systems1
            // 
            this.Systems1.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.Systems1.Key = "Systems";
            this.Systems1.Name = "Systems1";
            this.Systems1.Text = "$Systems";
            // 
            // Rooms1
            // 
            this.Rooms1.Key = "Rooms";
            this.Rooms1.Name = "Rooms1";
            this.Rooms1.Text = "$Rooms";
            // 
            // Groups1
            // 
            this.Groups1.Key = "Groups";
            this.Groups1.Name = "Groups1";
            this.Groups1.Text = "$Groups";
            // 
            // ObjectName1
            // 
            this.ObjectName1.Image = ((System.Drawing.Image)(resources.GetObject("ObjectName1.Image")));
            this.ObjectName1.Key = "ObjectName";
            this.ObjectName1.Name = "ObjectName1";
            this.ObjectName1.Text = "$ObjectName";
            // 
            // Open
            // 
            this.Open.Image = ((System.Drawing.Image)(resources.GetObject("Open.Image")));
            this.Open.Key = "Open";
            this.Open.Name = "Open";
            this.Open.Text = "Open";
            // 
            // CardView
            // 
            this.CardView.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.CardView.Image = ((System.Drawing.Image)(resources.GetObject("CardView.Image")));
            this.CardView.Key = "CardView";
            this.CardView.Name = "CardView";
            this.CardView.Text = "Grid/Card";
            // 
            // ViewHidden
            // 
            this.ViewHidden.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.ViewHidden.Image = ((System.Drawing.Image)(resources.GetObject("ViewHidden.Image")));
            this.ViewHidden.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.ViewHidden.Key = "ViewHidden";
            this.ViewHidden.Name = "ViewHidden";
            this.ViewHidden.Text = "View Hidden";
            // 
            // SelectGateway2
            // 
            this.SelectGateway2.Image = ((System.Drawing.Image)(resources.GetObject("SelectGateway2.Image")));
            this.SelectGateway2.Key = "SelectGateway";
            this.SelectGateway2.Name = "SelectGateway2";
            this.SelectGateway2.Text = "Select Gateway";
            // 
            // GUIVersion
            // 
            this.GUIVersion.Image = ((System.Drawing.Image)(resources.GetObject("GUIVersion.Image")));
            this.GUIVersion.Key = "GUIVersion";
            this.GUIVersion.Name = "GUIVersion";
            this.GUIVersion.Text = "GUI Version";
            // 
            // CoreVersion
            // 
            this.CoreVersion.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.CoreVersion.Image = ((System.Drawing.Image)(resources.GetObject("CoreVersion.Image")));
            this.CoreVersion.Key = "CoreVersion";
            this.CoreVersion.Name = "CoreVersion";
            this.CoreVersion.Text = "Core Version";
            // 
            // Pin
            // 
            this.Pin.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.Pin.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.Pin.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.Pin.Image = ((System.Drawing.Image)(resources.GetObject("Pin.Image")));
            this.Pin.Key = "Pin";
            this.Pin.Name = "Pin";
            // 
            // NameLabel
            // 
            this.NameLabel.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.NameLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Label;
            this.NameLabel.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.NameLabel.Key = "NameLabel";
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Text = "Name Label";
            // 
            // NameTextBox
            // 
            this.NameTextBox.CommandType = Janus.Windows.UI.CommandBars.CommandType.TextBoxCommand;
            this.NameTextBox.ControlValue = "";
            this.NameTextBox.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.NameTextBox.Key = "NameTextBox";
            this.NameTextBox.Name = "NameTextBox";
            // 
            // DescriptionLabel
            // 
            this.DescriptionLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Label;
            this.DescriptionLabel.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.DescriptionLabel.Key = "DescriptionLabel";
            this.DescriptionLabel.Name = "DescriptionLabel";
            this.DescriptionLabel.Text = "Description Label";
            // 
            // DescTextBox
            // 
            this.DescTextBox.CommandType = Janus.Windows.UI.CommandBars.CommandType.TextBoxCommand;
            this.DescTextBox.ControlValue = "";
            this.DescTextBox.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.DescTextBox.Key = "DescTextBox";
            this.DescTextBox.Name = "DescTextBox";
            // 
            // ConfLabel
            // 
            this.ConfLabel.CommandType = Janus.Windows.UI.CommandBars.CommandType.Label;
            this.ConfLabel.IsEditableControl = Janus.Windows.UI.InheritableBoolean.False;
            this.ConfLabel.Key = "ConfLabel";
            this.ConfLabel.Name = "ConfLabel";
            this.ConfLabel.Text = "Configuration Label";
            // 
            // KeyConfCombo
            // 
            this.KeyConfCombo.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.KeyConfCombo.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.KeyConfCombo.Key = "KeyConfCombo";
            this.KeyConfCombo.Name = "KeyConfCombo";
            // 
            // KeyValueCombo
            // 
            this.KeyValueCombo.CommandType = Janus.Windows.UI.CommandBars.CommandType.ComboBoxCommand;
            this.KeyValueCombo.IsEditableControl = Janus.Windows.UI.InheritableBoolean.True;
            this.KeyValueCombo.Key = "KeyValueCombo";
            this.KeyValueCombo.Name = "KeyValueCombo";
            // 
            // FilterButton
            // 
            this.FilterButton.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.FilterButton.Image = ((System.Drawing.Image)(resources.GetObject("FilterButton.Image")));
            this.FilterButton.Key = "FilterButton";
            this.FilterButton.Name = "FilterButton";
            // 
            // ResetFiltersButton
            // 
            this.ResetFiltersButton.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Image;
            this.ResetFiltersButton.Image = ((System.Drawing.Image)(resources.GetObject("ResetFiltersButton.Image")));
            this.ResetFiltersButton.Key = "ResetFiltersButton";
            this.ResetFiltersButton.Name = "ResetFiltersButton";
            // 
            // ResetNameFilterButton
            // 
            this.ResetNameFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("ResetNameFilterButton.Image")));
            this.ResetNameFilterButton.Key = "ResetNameFilterButton";
            this.ResetNameFilterButton.Name = "ResetNameFilterButton";
            // 
            // ResetDescFilterButton
            // 
            this.ResetDescFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("ResetDescFilterButton.Image")));
            this.ResetDescFilterButton.Key = "ResetDescFilterButton";
            this.ResetDescFilterButton.Name = "ResetDescFilterButton";
            // 
            // ResetConfFilterButton
            // 
            this.ResetConfFilterButton.Image = ((System.Drawing.Image)(resources.GetObject("ResetConfFilterButton.Image")));
            this.ResetConfFilterButton.Key = "ResetConfFilterButton";
            this.ResetConfFilterButton.Name = "ResetConfFilterButton";
            // 
            // sortNameAsc
            // 
            this.sortNameAsc.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.sortNameAsc.Image = ((System.Drawing.Image)(resources.GetObject("sortNameAsc.Image")));
            this.sortNameAsc.Key = "sortNameAsc";
            this.sortNameAsc.Name = "sortNameAsc";
            // 
            // sortNameDesc
            // 
            this.sortNameDesc.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.sortNameDesc.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.sortNameDesc.Image = ((System.Drawing.Image)(resources.GetObject("sortNameDesc.Image")));
            this.sortNameDesc.Key = "sortNameDesc";
            this.sortNameDesc.Name = "sortNameDesc";
            // 
            // sortDescAsc
            // 
            this.sortDescAsc.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.sortDescAsc.Image = ((System.Drawing.Image)(resources.GetObject("sortDescAsc.Image")));
            this.sortDescAsc.Key = "sortDescAsc";
            this.sortDescAsc.Name = "sortDescAsc";
            // 
            // sortDescDesc
            // 
            this.sortDescDesc.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.sortDescDesc.Image = ((System.Drawing.Image)(resources.GetObject("sortDescDesc.Image")));
            this.sortDescDesc.Key = "sortDescDesc";
            this.sortDescDesc.Name = "sortDescDesc";
            // 
            // lblNameSort
            // 
            this.lblNameSort.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.lblNameSort.CommandType = Janus.Windows.UI.CommandBars.CommandType.Label;
            this.lblNameSort.Key = "lblNameSort";
            this.lblNameSort.Name = "lblNameSort";
            this.lblNameSort.Text = "Name Sort";
            // 
            // lblDescSort
            // 
            this.lblDescSort.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.TextImage;
            this.lblDescSort.CommandType = Janus.Windows.UI.CommandBars.CommandType.Label;
            this.lblDescSort.Key = "lblDescSort";
            this.lblDescSort.Name = "lblDescSort";
            this.lblDescSort.Text = "Description Sort";
            // 
            // Version
            // 
            this.Version.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.Version.Image = ((System.Drawing.Image)(resources.GetObject("Version.Image")));
            this.Version.Key = "Version";
            this.Version.Name = "Version";
            this.Version.Text = "Version";
            // 
            // View
            // 
            this.View.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.ListView1,
            this.GridView1,
            this.Separator3,
            this.ViewHidden1});
            this.View.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.View.Image = ((System.Drawing.Image)(resources.GetObject("View.Image")));
            this.View.Key = "View";
            this.View.Name = "View";
            this.View.Text = "View";
            // 
            // ListView1
            // 
            this.ListView1.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.ListView1.Key = "ListView";
            this.ListView1.Name = "ListView1";
            this.ListView1.Text = "$ListView";
            // 
            // GridView1
            // 
            this.GridView1.Key = "GridView";
            this.GridView1.Name = "GridView1";
            this.GridView1.Text = "$GridView";
            // 
            // Separator3
            // 
            this.Separator3.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
            this.Separator3.Key = "Separator";
            this.Separator3.Name = "Separator3";
            // 
            // ViewHidden1
            // 
            this.ViewHidden1.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.ViewHidden1.Key = "ViewHidden";
            this.ViewHidden1.Name = "ViewHidden1";
            this.ViewHidden1.Text = "$View Hidden";
            // 
            // ListView2
            // 
            this.ListView2.Key = "ListView";
            this.ListView2.Name = "ListView2";
            this.ListView2.Text = "ListView";
            // 
            // GridView
            // 
            this.GridView.Key = "GridView";
            this.GridView.Name = "GridView";
            this.GridView.Text = "GridView";
            // 
            // LinkedBus
            // 
            this.LinkedBus.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.LinkedBus.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.LinkedBus.Image = ((System.Drawing.Image)(resources.GetObject("LinkedBus.Image")));
            this.LinkedBus.Key = "LinkedBus";
            this.LinkedBus.Name = "LinkedBus";
            this.LinkedBus.Text = "LinkedBus";
            // 
            // Systems
            // 
            this.Systems.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.Systems.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.Systems.Image = ((System.Drawing.Image)(resources.GetObject("Systems.Image")));
            this.Systems.Key = "Systems";
            this.Systems.Name = "Systems";
            this.Systems.Text = "Systems";
            // 
            // Rooms
            // 
            this.Rooms.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.Rooms.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.Rooms.Image = ((System.Drawing.Image)(resources.GetObject("Rooms.Image")));
            this.Rooms.Key = "Rooms";
            this.Rooms.Name = "Rooms";
            this.Rooms.Text = "Rooms";
            // 
            // Groups
            // 
            this.Groups.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.Groups.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.Groups.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.Groups.Image = ((System.Drawing.Image)(resources.GetObject("Groups.Image")));
            this.Groups.Key = "Groups";
            this.Groups.Name = "Groups";
            this.Groups.Text = "Groups";
            // 
            // ObjectName
            // 
            this.ObjectName.Checked = Janus.Windows.UI.InheritableBoolean.False;
            this.ObjectName.CommandStyle = Janus.Windows.UI.CommandBars.CommandStyle.Text;
            this.ObjectName.CommandType = Janus.Windows.UI.CommandBars.CommandType.ToggleButton;
            this.ObjectName.Key = "ObjectName";
            this.ObjectName.Name = "ObjectName";
            this.ObjectName.Text = "ObjectName";
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.uiCommandManager;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 86);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 680);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.uiCommandManager;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(918, 86);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 455);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandBars.AddRange(new Janus.Windows.UI.CommandBars.UICommandBar[] {
            this.uiCommandBarFilters,
            this.uiCommandBarGroups,
            this.uiCommandBarActions});
            this.TopRebar1.CommandManager = this.uiCommandManager;
            this.TopRebar1.Controls.Add(this.uiCommandBarFilters);
            this.TopRebar1.Controls.Add(this.uiCommandBarGroups);
            this.TopRebar1.Controls.Add(this.uiCommandBarActions);
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(774, 84);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.gridEX1);
            this.panel1.Controls.Add(this.listView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(221, 84);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(553, 457);
            this.panel1.TabIndex = 0;
            this.panel1.Tag = "";
            // 
            // listView
            // 
            this.listView.BackColor = System.Drawing.Color.FromArgb(195, 218, 249);
            this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(553, 457);
            this.listView.TabIndex = 1;
            this.listView.TabStop = false;
            this.listView.Tag = "";
            this.listView.TileSize = new System.Drawing.Size(200, 45);
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Tile;
            this.listView.Visible = false;
            this.listView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
            // 
            // uiPanelManager1
            // 
            this.uiPanelManager1.AllowPanelDrag = false;
            this.uiPanelManager1.AllowPanelDrop = false;
            this.uiPanelManager1.ContainerControl = this;
            this.uiPanelManager1.DockingStyleMode = Janus.Windows.UI.Dock.DockingStyleMode.Default;
            this.uiPanelManager1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiPanelManager1.PanelPadding.Bottom = 0;
            this.uiPanelManager1.PanelPadding.Left = 0;
            this.uiPanelManager1.PanelPadding.Right = 0;
            this.uiPanelManager1.PanelPadding.Top = 0;
            this.uiPanelManager1.SplitterSize = 1;
            this.uiPanelManager1.Tag = null;
            this.uiPanelManager1.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            this.uiPanel0.Id = new System.Guid("2cf9576f-ce8b-4e4b-bb7d-595d4bd3d648");
            this.uiPanelManager1.Panels.Add(this.uiPanel0);
            // 
            // Design Time Panel Info:
            // 
            this.uiPanelManager1.BeginPanelInfo();
            this.uiPanelManager1.AddDockPanelInfo(new System.Guid("2cf9576f-ce8b-4e4b-bb7d-595d4bd3d648"), Janus.Windows.UI.Dock.PanelDockStyle.Left, new System.Drawing.Size(221, 457), true);
            this.uiPanelManager1.AddFloatingPanelInfo(new System.Guid("2cf9576f-ce8b-4e4b-bb7d-595d4bd3d648"), new System.Drawing.Point(-40, 576), new System.Drawing.Size(200, 200), false);
            this.uiPanelManager1.EndPanelInfo();
            // 
            // uiPanel0
            // 
            this.uiPanel0.AllowPanelDrag = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanel0.AllowPanelDrop = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanel0.AllowResize = Janus.Windows.UI.InheritableBoolean.True;
            this.uiPanel0.AutoHideButtonVisible = Janus.Windows.UI.InheritableBoolean.True;
            this.uiPanel0.AutoHideTabDisplay = Janus.Windows.UI.Dock.TabDisplayMode.ImageAndText;
            this.uiPanel0.CaptionDisplayMode = Janus.Windows.UI.Dock.PanelCaptionDisplayMode.Text;
            this.uiPanel0.CaptionDoubleClickAction = Janus.Windows.UI.Dock.CaptionDoubleClickAction.None;
            this.uiPanel0.CaptionFormatStyle.BackColor = System.Drawing.Color.LightGray;
            this.uiPanel0.CaptionHeight = 25;
            this.uiPanel0.CloseButtonVisible = Janus.Windows.UI.InheritableBoolean.False;
            this.uiPanel0.FloatingLocation = new System.Drawing.Point(-40, 576);
            this.uiPanel0.Image = ((System.Drawing.Image)(resources.GetObject("uiPanel0.Image")));
            this.uiPanel0.InnerContainer = this.uiPanel0Container;
            this.uiPanel0.Location = new System.Drawing.Point(0, 84);
            this.uiPanel0.MinimumSize = new System.Drawing.Size(210, -1);
            this.uiPanel0.Name = "uiPanel0";
            this.uiPanel0.Size = new System.Drawing.Size(221, 457);
            this.uiPanel0.TabIndex = 4;
            this.uiPanel0.TabStop = false;
            this.uiPanel0.Tag = "";
            // 
            // uiPanel0Container
            // 
            this.uiPanel0Container.Controls.Add(this.uiTab1);
            this.uiPanel0Container.Location = new System.Drawing.Point(1, 25);
            this.uiPanel0Container.Name = "uiPanel0Container";
            this.uiPanel0Container.Size = new System.Drawing.Size(218, 431);
            this.uiPanel0Container.TabIndex = 0;
            // 
            // uiTab1
            // 
            this.uiTab1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTab1.Location = new System.Drawing.Point(0, 0);
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.uiTab1.Size = new System.Drawing.Size(218, 431);
            this.uiTab1.TabIndex = 0;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPageSelectGateway,
            this.uiTabPageBus});
            this.uiTab1.TabStop = false;
            this.uiTab1.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
            this.uiTab1.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.Office2007;
            // 
            // uiTabPageSelectGateway
            // 
            this.uiTabPageSelectGateway.Controls.Add(this.tableLayoutPanelSelectGateway);
            this.uiTabPageSelectGateway.Enabled = false;
            this.uiTabPageSelectGateway.Image = ((System.Drawing.Image)(resources.GetObject("uiTabPageSelectGateway.Image")));
            this.uiTabPageSelectGateway.Location = new System.Drawing.Point(1, 1);
            this.uiTabPageSelectGateway.Name = "uiTabPageSelectGateway";
            this.uiTabPageSelectGateway.Size = new System.Drawing.Size(216, 407);
            this.uiTabPageSelectGateway.Text = "$Gateway";
            // 
            // tableLayoutPanelSelectGateway
            // 
            this.tableLayoutPanelSelectGateway.BackColor = System.Drawing.Color.FromArgb(195, 218, 249);
            this.tableLayoutPanelSelectGateway.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelSelectGateway.ColumnCount = 1;
            this.tableLayoutPanelSelectGateway.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSelectGateway.Controls.Add(this.uiGroupBoxSelectGateway, 0, 0);
            this.tableLayoutPanelSelectGateway.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelSelectGateway.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelSelectGateway.Name = "tableLayoutPanelSelectGateway";
            this.tableLayoutPanelSelectGateway.RowCount = 1;
            this.tableLayoutPanelSelectGateway.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelSelectGateway.Size = new System.Drawing.Size(216, 407);
            this.tableLayoutPanelSelectGateway.TabIndex = 1;
            this.tableLayoutPanelSelectGateway.Tag = "";
            // 
            // uiGroupBoxSelectGateway
            // 
            this.uiGroupBoxSelectGateway.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiGroupBoxSelectGateway.BackColor = System.Drawing.Color.Transparent;
            this.uiGroupBoxSelectGateway.BorderColor = System.Drawing.Color.DarkGray;
            this.uiGroupBoxSelectGateway.Controls.Add(this.btnSelezionaGateway);
            this.uiGroupBoxSelectGateway.Controls.Add(this.cbSelGateway);
            this.uiGroupBoxSelectGateway.Location = new System.Drawing.Point(15, 133);
            this.uiGroupBoxSelectGateway.Name = "uiGroupBoxSelectGateway";
            this.uiGroupBoxSelectGateway.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.uiGroupBoxSelectGateway.Size = new System.Drawing.Size(185, 140);
            this.uiGroupBoxSelectGateway.TabIndex = 0;
            this.uiGroupBoxSelectGateway.Tag = "";
            this.uiGroupBoxSelectGateway.Text = "$SelectGateway";
            this.uiGroupBoxSelectGateway.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // btnSelezionaGateway
            // 
            this.btnSelezionaGateway.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSelezionaGateway.Location = new System.Drawing.Point(25, 83);
            this.btnSelezionaGateway.Name = "btnSelezionaGateway";
            this.btnSelezionaGateway.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.btnSelezionaGateway.Size = new System.Drawing.Size(137, 35);
            this.btnSelezionaGateway.TabIndex = 1;
            this.btnSelezionaGateway.Tag = "";
            this.btnSelezionaGateway.Text = "$Select Gateway";
            this.btnSelezionaGateway.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            this.btnSelezionaGateway.Click += new System.EventHandler(this.btnSelezionaGateway_Click);
            // 
            // cbSelGateway
            // 
            this.cbSelGateway.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbSelGateway.Location = new System.Drawing.Point(25, 42);
            this.cbSelGateway.Name = "cbSelGateway";
            this.cbSelGateway.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.cbSelGateway.Size = new System.Drawing.Size(137, 20);
            this.cbSelGateway.TabIndex = 0;
            this.cbSelGateway.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // uiTabPageBus
            // 
            this.uiTabPageBus.Controls.Add(this.tableLayoutPanelBusTreeView);
            this.uiTabPageBus.Image = ((System.Drawing.Image)(resources.GetObject("uiTabPageBus.Image")));
            this.uiTabPageBus.Location = new System.Drawing.Point(1, 1);
            this.uiTabPageBus.Name = "uiTabPageBus";
            this.uiTabPageBus.Size = new System.Drawing.Size(216, 409);
            this.uiTabPageBus.Text = "$Bus";
            // 
            // tableLayoutPanelBusTreeView
            // 
            this.tableLayoutPanelBusTreeView.BackColor = System.Drawing.Color.FromArgb(195, 218, 249);
            this.tableLayoutPanelBusTreeView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelBusTreeView.ColumnCount = 1;
            this.tableLayoutPanelBusTreeView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBusTreeView.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelBusTreeView.Controls.Add(this.treeViewBus, 0, 0);
            this.tableLayoutPanelBusTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBusTreeView.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelBusTreeView.Name = "tableLayoutPanelBusTreeView";
            this.tableLayoutPanelBusTreeView.RowCount = 1;
            this.tableLayoutPanelBusTreeView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBusTreeView.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelBusTreeView.Size = new System.Drawing.Size(216, 409);
            this.tableLayoutPanelBusTreeView.TabIndex = 1;
            // 
            // treeViewBus
            // 
            this.treeViewBus.BackColor = System.Drawing.Color.FromArgb(195, 218, 249);
            this.treeViewBus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewBus.Location = new System.Drawing.Point(3, 3);
            this.treeViewBus.Name = "treeViewBus";
            this.treeViewBus.Size = new System.Drawing.Size(210, 403);
            this.treeViewBus.TabIndex = 0;
            this.treeViewBus.Tag = "";
            // 
            // tableLayoutPanelGroups
            // 
            this.tableLayoutPanelGroups.ColumnCount = 1;
            this.tableLayoutPanelGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelGroups.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanelGroups.Controls.Add(this.uiGroupBoxGroups, 0, 0);
            this.tableLayoutPanelGroups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelGroups.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelGroups.Name = "tableLayoutPanelGroups";
            this.tableLayoutPanelGroups.RowCount = 1;
            this.tableLayoutPanelGroups.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanelGroups.Size = new System.Drawing.Size(216, 603);
            this.tableLayoutPanelGroups.TabIndex = 1;
            // 
            // uiGroupBoxGroups
            // 
            this.uiGroupBoxGroups.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiGroupBoxGroups.BackColor = System.Drawing.Color.Transparent;
            this.uiGroupBoxGroups.Controls.Add(this.btnKeyObject);
            this.uiGroupBoxGroups.Controls.Add(this.btnGroups);
            this.uiGroupBoxGroups.Controls.Add(this.btnRooms);
            this.uiGroupBoxGroups.Controls.Add(this.btnSystems);
            this.uiGroupBoxGroups.Controls.Add(this.btnBuses);
            this.uiGroupBoxGroups.Location = new System.Drawing.Point(11, 165);
            this.uiGroupBoxGroups.Name = "uiGroupBoxGroups";
            this.uiGroupBoxGroups.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.uiGroupBoxGroups.Size = new System.Drawing.Size(194, 273);
            this.uiGroupBoxGroups.TabIndex = 0;
            this.uiGroupBoxGroups.Tag = "standardForm/groupBox";
            this.uiGroupBoxGroups.Text = "$Groups";
            this.uiGroupBoxGroups.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2007;
            // 
            // btnKeyObject
            // 
            this.btnKeyObject.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnKeyObject.Location = new System.Drawing.Point(24, 201);
            this.btnKeyObject.Name = "btnKeyObject";
            this.btnKeyObject.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnKeyObject.Size = new System.Drawing.Size(147, 35);
            this.btnKeyObject.TabIndex = 4;
            this.btnKeyObject.Tag = "standardForm/buttons";
            this.btnKeyObject.Text = "$Key Obj Desc";
            this.btnKeyObject.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // btnGroups
            // 
            this.btnGroups.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnGroups.Location = new System.Drawing.Point(24, 160);
            this.btnGroups.Name = "btnGroups";
            this.btnGroups.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnGroups.Size = new System.Drawing.Size(147, 35);
            this.btnGroups.TabIndex = 3;
            this.btnGroups.Tag = "standardForm/buttons";
            this.btnGroups.Text = "$Groups";
            this.btnGroups.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // btnRooms
            // 
            this.btnRooms.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnRooms.Location = new System.Drawing.Point(24, 119);
            this.btnRooms.Name = "btnRooms";
            this.btnRooms.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnRooms.Size = new System.Drawing.Size(147, 35);
            this.btnRooms.TabIndex = 2;
            this.btnRooms.Tag = "standardForm/buttons";
            this.btnRooms.Text = "$Rooms";
            this.btnRooms.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // btnSystems
            // 
            this.btnSystems.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSystems.Location = new System.Drawing.Point(24, 78);
            this.btnSystems.Name = "btnSystems";
            this.btnSystems.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnSystems.Size = new System.Drawing.Size(147, 35);
            this.btnSystems.TabIndex = 1;
            this.btnSystems.Tag = "standardForm/buttons";
            this.btnSystems.Text = "$Systems";
            this.btnSystems.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // btnBuses
            // 
            this.btnBuses.Location = new System.Drawing.Point(24, 37);
            this.btnBuses.Name = "btnBuses";
            this.btnBuses.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnBuses.Size = new System.Drawing.Size(147, 35);
            this.btnBuses.TabIndex = 0;
            this.btnBuses.Tag = "standardForm/buttons";
            this.btnBuses.Text = "$Linked Buses";
            this.btnBuses.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // BabelFishGUI
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(774, 566);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.uiPanel0);
            this.Controls.Add(this.uiStatusBar1);
            this.Controls.Add(this.TopRebar1);
            this.DoubleBuffered = false;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(670, 600);
            this.Name = _applicationName;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Tag = "standardForm/mainOffice2007Form";
            this.Text = "$BabelFishGUI";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BabelFishGUI_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiCommandBarGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.TopRebar1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiPanelManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uiPanel0)).EndInit();
            this.uiPanel0.ResumeLayout(false);
            this.uiPanel0Container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.uiTabPageSelectGateway.ResumeLayout(false);
            this.tableLayoutPanelSelectGateway.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxSelectGateway)).EndInit();
            this.uiGroupBoxSelectGateway.ResumeLayout(false);
            this.uiTabPageBus.ResumeLayout(false);
            this.tableLayoutPanelBusTreeView.ResumeLayout(false);
            this.tableLayoutPanelGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uiGroupBoxGroups)).EndInit();
            this.uiGroupBoxGroups.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Variables

        /// <summary>
        /// Application Name
        /// </summary>
        private const string _applicationName = "BabelFishGUI";
        /// <summary>
        /// Backing delegate for FormGUIClosedEvent; BabelFishGUI_FormClosed invokes it before any
        /// cleanup.
        /// </summary>
        private BabelfishFormClosedEventHandler _formClosedHandler;
        /// <summary>
        /// Handles the GUI theme (font, color, background)
        /// </summary>
        private BTTemplate.BTThemeParser Tp;

        /// <summary>
        /// Font used on listview's title
        /// </summary>
        private Font _listViewTitleFont;


        /// <summary>
        /// Font used on listview's text
        /// </summary>
        private Font _listViewTextFont;

        /// <summary>
        /// The current GUI Mode (A Grid View Mode)
        /// </summary>
        private ViewMode _viewMode;

        /// <summary>
        /// The Babelfish Reader that allow user to open a mhz 
        /// </summary>
        private babelfishreader _br = null;

        /// <summary>
        /// Property that enable and disable the Open button
        /// </summary>
        private bool _disableOpenButton = false;

        /// <summary>
        /// The log manager 
        /// </summary>
        private Logger _BFGUILog;

        /// <summary>
        /// The properties that have to be shown on grid
        /// </summary>
        private List<PropertyVisualization> _visibleProperties;

        /// <summary>
        /// The keyconf properties that have to be shown on grid
        /// </summary>
        private List<PropertyVisualization> _KeyConfGridvisibleProperties;

        /// <summary>
        /// The keypar properties that have to be shown on grid
        /// </summary>
        private List<PropertyVisualization> _KeyParGridvisibleProperties;

        /// <summary>
        /// Path of the temporary directory
        /// </summary>
        private string _tempPath;

        /// <summary>
        /// Path of the MHZ File
        /// </summary>
        private string _interchangeMHZPath;

        /// <summary>
        /// Path of the log File
        /// </summary>
        private string _logFilePath;

        /// <summary>
        /// Path of the Icon Zip File
        /// </summary>
        private string _iconZipFile;

        /// <summary>
        /// Path of the Icon's folder
        /// </summary>
        private string _iconPath;

        /// <summary>
        /// Path of the theme folder
        /// </summary>
        private string _templateTempFolder;

        /// <summary>
        /// Path of the Filter XML File
        /// </summary>
        private string _xmlFiltersFile;

        /// <summary>
        /// Language string (IT_RO versione)
        /// </summary>
        private string _lang;

        /// <summary>
        /// Log Level
        /// </summary>
        private int _logLevel;

        /// <summary>
        /// Boolean value that indicates the possibility to see hidden objects
        /// </summary>
        private bool _viewForbiddenObjects = false;

        /// <summary>
        /// The path where the Dragged File will be saved
        /// </summary>
        private string _draggedObjectFilePath;

        /// <summary>
        /// The list of the possible modes (set of enable/disable element)
        /// </summary>
        private List<GUIObjectState> _objectsState;

        /// <summary>
        /// Boolean value that indicates if it is a Gateway Selection mode
        /// </summary>
        private bool _isGatewayPreSelected = false;

        /// <summary>
        /// The list of Gateway objects
        /// </summary>
        private List<Object> _gatewayObjects;

        /// <summary>
        /// The list of child objects from the Selected Gateway
        /// </summary>
        private List<Object> _gatewayChildObjects;

        /// <summary>
        /// The current Gateway Object
        /// </summary>
        private Object _gatewayObject;

        /// <summary>
        /// The list of Gateway key objects 
        /// </summary>
        private List<GatewayConfiguration> _gatewayKeyObjects;

        /// <summary>
        /// Boolean value that indicates if the Gateway Selection Mode it is
        /// </summary>
        private bool _stepGatewayMode;

        /// <summary>
        /// List of all objects
        /// </summary>
        private List<Object> _objectList = null;

        /// <summary>
        /// List of visible objects
        /// </summary>
        private List<Object> _visibleObjects = null;

        /// <summary>
        /// List of hidden objects
        /// </summary>
        private List<Object> _hiddenObjects = null;

        /// <summary>
        /// List of allowable key objects
        /// </summary>
        private List<string> _allowedKeyObjects;

        /// <summary>
        /// List of forbidden key objects
        /// </summary>
        private List<string> _forbiddenKeyObjects;

        /// <summary>
        /// Key object to grid icon file name, relative to _iconPath, read from the enabled grid
        /// entry of the icons XML; GetIconPath falls back to _allowedDefaultIcon when a key is
        /// absent.
        /// </summary>
        private Hashtable _allowedIcons;

        /// <summary>
        /// Key object to grid icon file name for objects shown as forbidden (not in the visible
        /// list).
        /// </summary>
        private Hashtable _forbiddenIcons;

        /// <summary>
        /// Key object to large icon file name for the enabled state, used for list view tiles and
        /// the gateway combo.
        /// </summary>
        private Hashtable _allowedBigIcons;

        /// <summary>
        /// Key object to large icon file name for the forbidden state.
        /// </summary>
        private Hashtable _forbiddenBigIcons;

        /// <summary>
        /// Fallback file names read from the icons XML defaultObject node, one per combination of
        /// state and size.
        /// </summary>
        private string _allowedDefaultIcon, _forbiddenDefaultIcon, _allowedDefaultBigIcon, _forbiddenDefaultBigIcon;

        /// <summary>
        /// Key conf key to its distinct values joined with '|', built by InitializeConf from the
        /// visible objects and read by cb_SelectedIndexChanged.
        /// </summary>
        private Hashtable _configurationList;

        /// <summary>
        /// Bus ID as a string to the label of its linked bus group; filled by InitializeLinkedBuses
        /// and read for the BusGroup column and the bus tree.
        /// </summary>
        private Hashtable _linkedBuses;

        /// <summary>
        /// Inner controls taken from the filter bar commands in the constructor; they must be set
        /// before ResetFiltersButtonClick runs, which happens inside LoadBabelFishReader.
        /// </summary>
        private UIComboBox myConfigurationKeyComboBox;
        private UIComboBox myConfigurationValueComboBox;
        private TextBox myNameTextBox;
        private TextBox myDescTextBox;

        #endregion

        #region Constructor

        /// <summary>
        /// The Class Constructor for C/C++ call
        /// </summary>
        /// <param name="tempPath">Path of the temporary directory</param>
        /// <param name="interchangeMHZPath">Path of the MHZ File</param>
        /// <param name="logFilePath">Path of the log File</param>
        /// <param name="logLevel">Log Level</param>
        /// <param name="xmlFiltersFile">Path of the Filter XML File</param>
        /// <param name="lang">Language string (IT_RO versione)</param>
        /// <param name="iconsZipFile">Path of the Icon Zip File</param>
        /// <param name="draggedObjectsPath">The path where the Dragged File will be saved</param>
        public BabelFishGUI(string tempPath, string interchangeMHZPath, string logFilePath, int logLevel, string xmlFiltersFile, string lang, string iconsZipFile, string draggedObjectsPath, bool disableOpenButton, string preSelectedGateway)
            : this(string.Empty, tempPath, interchangeMHZPath, logFilePath, logLevel, xmlFiltersFile, lang, iconsZipFile, draggedObjectsPath, disableOpenButton,preSelectedGateway)
        {
        }

        /// <summary>
        /// Starts as Closed; HideForm, ShowForm and SetTopMost act only when it is not Closed, and
        /// BabelFishGUI_FormClosed sets it back to Closed.
        /// </summary>
        public BabelFishGUIState GUIState = BabelFishGUIState.Closed;
        /// <summary>
        /// Criteria read by GetListForGrid; FilterButtonClick fills them from the filter bar, and
        /// ResetFiltersButtonClick clears them.
        /// </summary>
        private ObjectFilter _objectFilter = new ObjectFilter();
        /// <summary>
        /// Grouping choices applied to the grid in FillGrid; while its Groups grouping is on,
        /// GetListForGrid emits one row per group of an object.
        /// </summary>
        private GUIGridGroups _groups = new GUIGridGroups();

        /// <summary>
        /// brandCode picks the theme archive: empty gives "theme.zip", while "X1" gives
        /// "theme_X1.zip". If any step fails, the form is closed and the error is rethrown; a
        /// BTException is rethrown as is, and anything else is replaced by a generic localized
        /// BTException.
        /// </summary>
        public BabelFishGUI(string brandCode, string tempPath, string interchangeMHZPath, string logFilePath, int logLevel, string xmlFiltersFile, string lang, string iconsZipFile, string draggedObjectsPath, bool disableOpenButton, string preSelectedGateway)
        {
            try
            {
                Application.EnableVisualStyles();
                _tempPath = tempPath;
                _interchangeMHZPath = interchangeMHZPath;
                _logFilePath = logFilePath;
                _logLevel = logLevel;
                _xmlFiltersFile = xmlFiltersFile;
                _lang = lang;
                _iconZipFile = iconsZipFile;
                _draggedObjectFilePath = draggedObjectsPath;
                _disableOpenButton = disableOpenButton;
                // Here any non-null value, even an empty string, counts as a preselection;
                // LoadBabelFishReader recomputes the flag with IsNullOrEmpty, so there an empty
                // string means no preselection.
                _isGatewayPreSelected = (preSelectedGateway != null);

                // Base folder for the default icon archive, the theme archive search and the theme
                // extraction folder.
                string assemblyFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                //Initialize the Language
                try
                {
                    // Must come first, because every later error message and caption goes through
                    // bfUtils.GetLocalizedString; the catch below therefore builds its message
                    // without localization.
                    bfUtils.RM = LanguageManager.InitLanguage(lang, Assembly.GetExecutingAssembly());
                }
                catch (Exception ex)
                {
                    throw new BTException(string.Format("Unable to initialize the Language {0} : ({1})", lang, ex.Message));
                }
                // Later failures inside LoadBabelFishReader and gridEX1_MouseUp are written to
                // this log.
                _BFGUILog = new Logger(logFilePath, _applicationName, logLevel);

                //the dragged folder must exsist
                if (!Directory.Exists(_draggedObjectFilePath))
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("DraggedObjectsPathNotExixts", LocalizationContext.Exception), _draggedObjectFilePath));

                //ICON ZIP manage
                if (string.IsNullOrEmpty(_iconZipFile))
                    _iconZipFile = Path.Combine(assemblyFolder, bfUtils.ICONZIPFILE);
                // An empty icon archive argument falls back to bfUtils.ICONZIPFILE in the assembly
                // folder; a file that does not exist at either path stops construction.
                if (!File.Exists(_iconZipFile))
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("IconFileNotExists", LocalizationContext.Exception), _iconZipFile));

                //Initialize the data structure for the visualization
                InitVisualizationSettings();

                //Parse the input zipFile
                ReadIconsZipFile();

                //Initializes the Main Form (contained into the designer)
                InitializeComponent();

                //We have to initialzie the tags here due to the ResManager.RM object which has not been instanced yet
                InitializeTags();

                //Initialize the Theme 
                string themeZipName = string.IsNullOrEmpty(brandCode) ? "theme.zip" : string.Format("theme_{0}.zip", brandCode);

                // The random number gives this instance its own theme extraction folder,
                // IconsUnzipFolder_<n> under the assembly folder, which BabelFishGUI_FormClosed
                // deletes.
                string appId = new Random().Next().ToString();
                string uniqueAppId = string.Format("BabelFishGUI_{0}", appId);
                _templateTempFolder = Path.Combine(assemblyFolder, string.Format("IconsUnzipFolder_{0}", appId));
                Tp = BTTemplate.BTThemeParser.CreateInstance(uniqueAppId, _templateTempFolder, themeZipName, assemblyFolder);

                // Right-to-left layout is chosen only for the language "AR"; the comparison is
                // case-insensitive through ToUpper, so "ar" also matches.
                Tp.RightToLeft = false;
                if (lang.ToUpper().Equals("AR"))
                {
                    Tp.RightToLeft = true;
                }
                // Runs after InitializeTags, so the Tag values set there are already in place when
                // the theme is applied to the form.
                Tp.ApplyTheme(this);

                //Changes controls text
                ChangeCaptions();

                // These lookups need the filter bar commands created by InitializeComponent, and
                // they must finish before LoadBabelFishReader, whose filter reset uses these
                // fields.
                myNameTextBox = this.NameTextBox1.GetTextBox();
                myDescTextBox = this.DescTextBox1.GetTextBox();
                myConfigurationKeyComboBox = this.KeyConfCombo1.GetUIComboBox();
                myConfigurationValueComboBox = this.KeyValueCombo1.GetUIComboBox();

                // Choosing a key conf refills the value combo; pressing Enter in any of the four
                // filter fields applies the filter, as the filter button does.
                myConfigurationKeyComboBox.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                myNameTextBox.KeyDown += new KeyEventHandler(FilterTextBox_KeyDown);
                myDescTextBox.KeyDown += new KeyEventHandler(FilterTextBox_KeyDown);
                myConfigurationKeyComboBox.KeyDown += new KeyEventHandler(FilterTextBox_KeyDown);
                myConfigurationValueComboBox.KeyDown += new KeyEventHandler(FilterTextBox_KeyDown);

                //Parse the xml filters file
                ParseXmlFiltersFile(xmlFiltersFile);

                //Load the babelfish instance
                LoadBabelFishReader(_tempPath, _interchangeMHZPath, _logFilePath, _logLevel, _lang, preSelectedGateway);

            }
            catch (Exception ex)
            {
                // The form is closed before the exception leaves the constructor, so a failed
                // instance is not left open.
                this.Close();
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("UnableInit", LocalizationContext.Exception));
            }
        }

        #endregion

        /// <summary>
        /// Hide columns that are not configured
        /// </summary>
        private void HideExtraColumnsFromGridEX()
        {
            // Applies each entry's ShowOnGrid to the column with the same name in the root table;
            // names with no column in the retrieved structure are skipped by the null checks.
            foreach (PropertyVisualization p in _visibleProperties)
            {
                if (gridEX1.RootTable.Columns[p.PropertyName] != null)
                {
                    gridEX1.RootTable.Columns[p.PropertyName].Visible = p.ShowOnGrid;
                }
            }
            // ChildTables[0] is the key conf table reached through the KCONF relation; the next
            // block's ChildTables[0].ChildTables[0] is the key parameter table reached through
            // KPAR.
            foreach (PropertyVisualization p in _KeyConfGridvisibleProperties)
            {
                if (gridEX1.RootTable.ChildTables[0].Columns[p.PropertyName] != null)
                {
                    gridEX1.RootTable.ChildTables[0].Columns[p.PropertyName].Visible = p.ShowOnGrid;
                }
            }

            foreach (PropertyVisualization p in _KeyParGridvisibleProperties)
            {
                if (gridEX1.RootTable.ChildTables[0].ChildTables[0].Columns[p.PropertyName] != null)
                {
                    gridEX1.RootTable.ChildTables[0].ChildTables[0].Columns[p.PropertyName].Visible = p.ShowOnGrid;
                }
            }
        }

        /// <summary>
        /// Adds a column to the grouping fields of the Grid Object
        /// </summary>
        /// <param name="key">Column Key</param>
        private void AddColumnToGroups(string key)
        {
            // Groups the root table by the column and hides that column; failures other than
            // BTException are wrapped with the column key in the message.
            try
            {
                gridEX1.RootTable.Groups.Add(key);
                gridEX1.RootTable.Columns[key].Visible = false;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("addColumnToGroups", LocalizationContext.Exception), key), ex);
            }
        }

        /// <summary>
        /// Apply the grid style to teh columns
        /// </summary>
        private void ApplyGridexColumnStyle()
        {
            // Every root column gets bold headers, black text and cell alpha 50; BusGroup is then
            // drawn blue, underlined and italic with a tooltip, matching gridEX1_MouseUp, which
            // treats a click on that column as navigation to the bus tree.
            foreach (GridEXColumn col in gridEX1.RootTable.Columns)
            {
                col.HeaderStyle.FontBold = TriState.True;
                col.CellStyle.Alpha = 50;
                col.CellStyle.ForeColor = System.Drawing.Color.Black;
            }
            // BusGroup is always among _visibleProperties, so this column exists after
            // RetrieveStructure.
            gridEX1.RootTable.Columns["BusGroup"].CellStyle.ForeColor = System.Drawing.Color.Blue;
            gridEX1.RootTable.Columns["BusGroup"].CellStyle.FontBold = TriState.False;
            gridEX1.RootTable.Columns["BusGroup"].CellStyle.FontUnderline = TriState.True;
            gridEX1.RootTable.Columns["BusGroup"].CellStyle.FontItalic = TriState.True;
            gridEX1.RootTable.Columns["BusGroup"].CellToolTipText = bfUtils.GetLocalizedString("BusGroup", LocalizationContext.CellToolTipText);
        }

        /// <summary>
        /// Fills the Grid Object with the list of objects
        /// </summary>
        private void FillGrid()
        {
            // Full refresh: builds the rows from the current object list, filters and groupings,
            // rebinds the grid, rebuilds the list view, and shows only the view matching
            // _viewMode.
            try
            {
                // GetListToShow applies the View Hidden choice and the filters; CreateDataSource
                // turns the result into the three related tables.
                DataSet ds = CreateDataSource(GetListToShow());

                // Clearing and retrieving the structure rebuilds the columns and child tables from
                // the new DataSet each time, so column visibility, captions, style and groups must
                // be applied again after every fill.
                gridEX1.ClearStructure();
                gridEX1.DataSource = ds.Tables["OBJECTSTABLE"];
                gridEX1.RetrieveStructure(true);


                this.HideExtraColumnsFromGridEX();
                this.ChangeColumnCaptions();
                this.ApplyGridexColumnStyle();

                // Groups are set after the structure is retrieved because they refer to root table
                // columns by key.
                _groups.SetGroupsOnGrid(gridEX1);

                // Force Grouped Table Rendering
                //
                if (gridEX1.View == Janus.Windows.GridEX.View.TableView)
                {
                    // Expanding and then collapsing all records forces grouped rows to render;
                    // EnsureVisible(0) is called only when at least one row exists.
                    gridEX1.ExpandRecords();
                    gridEX1.CollapseRecords();

                    if (ds.Tables["OBJECTSTABLE"].Rows.Count > 0)
                    {
                        gridEX1.EnsureVisible(0);
                    }
                }
                // Force Grid refresh
                //
                gridEX1.Refresh();

                // Fill the listview
                this.FillListView(ds);

                // Both views are refilled on every call, so switching view mode later needs no new
                // fill.
                listView.Visible = (_viewMode == ViewMode.List);
                gridEX1.Visible = (_viewMode == ViewMode.Grid);
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("FillGrid", LocalizationContext.Exception), ex);
            }
        }

        /// <summary>
        /// Fills the listview
        /// </summary>
        /// <param name="ds">The data from parsing the mhz</param>
        private void FillListView(DataSet ds)
        {
            // Clears items and columns so each fill starts empty; the tile view is set again on
            // every fill.
            this.listView.Items.Clear();
            this.listView.Columns.Clear();
            this.listView.View = System.Windows.Forms.View.Tile;

            // Create the imagelist for the list view, disposing the one of the previous fill
            if (this.listView.LargeImageList != null)
                this.listView.LargeImageList.Dispose();
            ImageList imgList = new ImageList();
            imgList.ColorDepth = ColorDepth.Depth32Bit;
            imgList.ImageSize = bfUtils.LIST_VIEW_IMAGE_SIZE;

            this.listView.LargeImageList = imgList;

            // Place the visualization columns into this list, and sort it by the list order field
            List<PropertyVisualization> visibility = new List<PropertyVisualization>();
            // Only properties flagged ShowOnList become list columns; the list comparer then
            // orders them, so visibility[0] supplies the tile title and the rest supply the
            // subtitle lines.
            foreach (PropertyVisualization p in _visibleProperties)
            {
                if (p.ShowOnList)
                {
                    this.listView.Columns.Add(new ColumnHeader());
                    visibility.Add(p);
                }
            }
            visibility.Sort(new PropertyVisualizationComparerForList());


            // Generate the listview element starting from data
            foreach (DataRow row in ds.Tables["OBJECTSTABLE"].Rows)
            {
                // Rows whose VisibleOnList flag is false are not shown as tiles.
                if (!(bool)row["VisibleOnList"])
                {
                    continue;
                }
                string keyObject = row["KeyObject"].ToString();
                bool draggable = (bool)row["Draggable"];

                // One image is loaded per key object and state; for example, key object "12" gives
                // "12_E" when draggable and "12_D" when not, and later rows with the same pair
                // reuse the cached image.
                string imageKey = string.Format("{0}_{1}", keyObject, draggable ? "E" : "D");

                // Add image if it doesn't exist
                if (!imgList.Images.ContainsKey(imageKey))
                {
                    // The last argument false selects the large icon, matching the tile size.
                    Image img = bfUtils.SafeLoadImage(GetIconPath(keyObject, draggable, false), bfUtils.LIST_VIEW_IMAGE_SIZE);
                    imgList.Images.Add(imageKey, img);
                }

                // Create the new list item
                ListViewItem item = new ListViewItem(row[visibility[0].PropertyName].ToString(), imageKey);
                item.Font = visibility[0].FontOnList;
                item.ForeColor = visibility[0].ColorOnList;

                // Fill the subtitles columns
                for (int cnt = 1; cnt < visibility.Count; ++cnt)
                {
                    ListViewItem.ListViewSubItem si = new ListViewItem.ListViewSubItem(item, row[visibility[cnt].PropertyName].ToString());
                    si.ForeColor = visibility[cnt].ColorOnList;
                    si.Font = visibility[cnt].FontOnList;

                    item.SubItems.Add(si);
                }

                // Set the item's tag
                item.Tag = new ListViewTag(row["ObjectId"].ToString(), draggable);

                // Add item to the listview element
                this.listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Get the right list of visible or hidden objects
        /// </summary>
        /// <returns></returns>
        private List<ObjectForGrid> GetListToShow()
        {
            // With View Hidden on, every object is listed; otherwise only the visible ones are.
            // GetListForGrid still marks each row by its membership in _visibleObjects.
            return GetListForGrid(_viewForbiddenObjects ? _objectList : _visibleObjects);
        }

        /// <summary>
        /// It manage the generation of the list of objects for fillieng the grid
        /// </summary>
        /// <param name="list">The list of babelfish objects get from a mhz file</param>
        /// <returns>The list of objects prepared for the gridEX (it can be greater due to each element with N subtype can count N times for each type value)</returns>
        private List<ObjectForGrid> GetListForGrid(List<Object> list)
        {
            // Each object is checked against the set filters (key object description, key conf,
            // user description); each object that passes yields one row, or, while grouped by
            // Groups in grid mode, one row per group. Failures other than BTException are wrapped.
            try
            {
                List<ObjectForGrid> gridList = new List<ObjectForGrid>();

                Room room;
                Bus bus;
                calravia.common.babelfishreader.parse.System system;

                foreach (Object obj in list)
                {
                    //check for filters
                    bool passedFilter = true;
                    string kobjdesc="";
                    string roomDesc="";
                    string busInDesc="";

                    List<Group> groups;
                    string systemDesc;
                    string busOutDesc;
                    string busDescription;
                    string busGroup;

                    // The key object filter compares the localized key object description, not the
                    // raw key, so the name box matches what the user sees in the
                    // KeyObjectDescription column.
                    if (_objectFilter.isKeyObjectFilterSetted())
                    {
                        kobjdesc = bfUtils.GetLocalizedString(obj.KeyObject, LocalizationContext.KeyObject);
                        if (!_objectFilter.KeyObjectFilterPassed(kobjdesc))
                            passedFilter = false;
                    }
                    
                    if (_objectFilter.isKeyConfFilterSetted())
                    {
                        // Each later filter is evaluated only while the object still passes, so an
                        // object rejected earlier is not tested again.
                        if (passedFilter && !_objectFilter.KeyConfFilterPassed(obj.KeyConfObjectHashtable))
                            passedFilter = false;
                    }
                    
                    if (_objectFilter.isDescrFilterSetted())
                    {
                        if (passedFilter && !_objectFilter.DescriptionFilterPassed(obj.UserDescription))
                            passedFilter = false;
                    }

                    if (passedFilter)
                    {
                        // Object IDs are strings in the model and are parsed to int for every
                        // reader lookup; a non-numeric ID makes the whole list fail with the
                        // wrapped getListForGrid message.
                        groups = _br.GetGroupsByObj(calravia.common.babelfishreader.util.babelfishutil.GroupType.ALL, int.Parse(obj.ObjectId));
                        room = _br.GetRoomByObj(int.Parse(obj.ObjectId));
                        // A room is shown as "TypeDescription - RoomFloor", for example "Kitchen -
                        // 1"; an object with no room gets the localized NoRoom text.
                        roomDesc = (room == null ? bfUtils.GetLocalizedString("NoRoom", LocalizationContext.None) : room.TypeDescription + " - " + room.RoomFloor);

                        // The bus group label comes from _linkedBuses, so InitializeLinkedBuses
                        // must have run for the currently loaded file.
                        busGroup = _linkedBuses[obj.BusId.ToString()].ToString();
                        system = _br.GetSystem(obj.SystemId);
                        systemDesc = (system == null ? bfUtils.GetLocalizedString("NoSystem", LocalizationContext.None) : system.UserDescription);

                        bus = _br.GetBus(obj.BusId);
                        busDescription = (bus == null ? bfUtils.GetLocalizedString("NoBusGroup", LocalizationContext.None) : bus.UserDescription);

                        // Membership in _visibleObjects is passed to GetIconPath as the draggable
                        // flag, so hidden objects listed through View Hidden get forbidden icons.
                        bool visible = _visibleObjects.Contains(obj);
                        // Only Interface objects have input and output buses; a parse or lookup
                        // failure on either of them leaves that description empty instead of
                        // failing the row.
                        if (obj is Interface)
                        {
                            Interface i = obj as Interface;
                            
                            try {
                                busInDesc = _br.GetBus(int.Parse(i.BusIn)).UserDescription;
                            } catch {
                                busInDesc = string.Empty;
                            }

                            try {
                                busOutDesc = _br.GetBus(int.Parse(i.BusOut)).UserDescription;
                            } catch {
                                busOutDesc = string.Empty;
                            }
                        }
                        else 
                        {
                            busInDesc = string.Empty;
                            busOutDesc = string.Empty;
                        }
                        

                        // While grouped by Groups in grid mode, each group adds a row and only the
                        // first row has isFirst true. An object in 3 groups gives 3 rows, and an
                        // object whose group list is empty adds no row here.
                        if (_groups.GroupsGroupSetted && groups != null && _viewMode != ViewMode.List)
                        {
                            //return more than one instances of the object
                            bool isFirst = true;
                            foreach(Group g in groups) {
                                string groupName = g.UserDescription;
                                if(string.IsNullOrEmpty(groupName))
                                    groupName=bfUtils.GetLocalizedString("NoGroup", LocalizationContext.None);
                                // Groups with an empty description are labelled with the localized
                                // NoGroup text so that they still form a group in the grid.
                                gridList.Add(new ObjectForGrid(obj, GetIconPath(obj.KeyObject, visible, true), GetIconPath(obj.KeyObject, visible, false), roomDesc, busGroup, systemDesc, visible, busDescription, busInDesc, busOutDesc, groupName, isFirst));
                                isFirst = false;
                            }
                        }
                        else
                        {
                            //return one instance for object
                            gridList.Add(new ObjectForGrid(obj, GetIconPath(obj.KeyObject, visible, true), GetIconPath(obj.KeyObject, visible, false), roomDesc, busGroup, systemDesc, visible, busDescription, busInDesc, busOutDesc, bfUtils.GetLocalizedString("NoGroup", LocalizationContext.None), true));
                        }
                    }
                }
                return gridList;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("getListForGrid", LocalizationContext.Exception), ex);
            }

        }

        /// <summary>
        /// Gets the list of key objects from xml filters file
        /// </summary>
        /// <param name="node">The node in which the list is located</param>
        /// <returns>the list of key objects</returns>
        private List<string> GetListOfKeyObjects(XmlNode node)
        {
            // A null node gives null rather than an empty list; SetVisibleAndHiddenObjects treats
            // both the same. Each child node must carry a val attribute, otherwise the lookup
            // fails and the filter file is reported as not parsable.
            try
            {
                if (node == null)
                    return null;

                List<string> list = new List<string>();

                foreach (XmlNode child in node.ChildNodes)
                {
                    list.Add(child.Attributes["val"].Value);
                }

                return list;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("getListOfObjects", LocalizationContext.Exception));
            }
        }

        #region MainGridMouseActions
        /// <summary>
        /// Only rows with child rows, that is objects with key confs or confs with parameters,
        /// toggle their expansion on double click.
        /// </summary>
        private void gridEX1_RowDoubleClick(object sender, Janus.Windows.GridEX.RowActionEventArgs e)
        {
            if (e.Row.Children > 0)
            {
                e.Row.Expanded = !e.Row.Expanded;
            }
        }

        /// <summary>
        /// The Icon column holds images, so a sort started on it is redirected to IconName; this is
        /// done only when it is the single sort key, and any other single sort clears the Icon
        /// indicator.
        /// </summary>
        private void gridEX1_SortKeysChanged(object sender, EventArgs e)
        {
            //if icons columns has been triggered firstly
            if (gridEX1.RootTable.SortKeys.Count == 1)
            {
                GridEXColumn triggered = gridEX1.RootTable.SortKeys[0].Column;
                if (triggered.Key.ToUpper() == "ICON")
                {
                    this.SortByAnotherColumn(triggered, gridEX1.RootTable.Columns["IconName"]);
                }
                else
                {
                    gridEX1.RootTable.Columns["Icon"].SortIndicator = SortIndicator.None;
                }
            }
        }

        /// <summary>
        /// The sort key moves to the target column while the indicator stays on the clicked column:
        /// None or Descending becomes Ascending, and Ascending becomes Descending, so repeated
        /// clicks alternate.
        /// </summary>
        private void SortByAnotherColumn(GridEXColumn real, GridEXColumn target)
        {
            gridEX1.RootTable.SortKeys[0].Column = target;

            if (real.SortIndicator != SortIndicator.Ascending)
            {
                gridEX1.RootTable.SortKeys[0].SortOrder = Janus.Windows.GridEX.SortOrder.Ascending;
                real.SortIndicator = SortIndicator.Ascending;
            }
            else
            {
                gridEX1.RootTable.SortKeys[0].SortOrder = Janus.Windows.GridEX.SortOrder.Descending;
                real.SortIndicator = SortIndicator.Descending;
            }
        }
        #endregion

        #region TreeView

        /// <summary>
        /// Add a root node
        /// </summary>
        /// <param name="key">The key of the Bus</param>
        /// <param name="text">The text of the root node</param>
        /// <returns>The created node</returns>
        private TreeNode AddRootNode(string key, string text)
        {
            // Root nodes use the bus group label as both key and text.
            return this.treeViewBus.Nodes.Add(key, text);
        }

        /// <summary>
        /// Adds a node as a child of a given node
        /// </summary>
        /// <param name="n">The parent Node</param>
        /// <param name="key">The key of the Child node</param>
        /// <param name="text">The text of the child node</param>
        /// <returns>the childNode</returns>
        private TreeNode AddChildNode(TreeNode n, string key, string text)
        {
            return n.Nodes.Add(key, text);
        }

        /// <summary>
        /// Adds a chil node
        /// </summary>
        /// <param name="n">The parent Node</param>
        /// <param name="nodeLevel">The current level of node</param>
        private void AddChildNodes(TreeNode n, int nodeLevel)
        {
            // n.Name must be a numeric bus ID. Only linked buses exactly one level deeper are
            // added, each followed recursively; a level 0 node gets its level 1 linked buses, and
            // each of those gets its level 2 ones.
            Bus b = _br.GetBus(int.Parse(n.Name));
            TreeNode tmp;
            List<Bus> buses = _br.GetLinkedBuses(int.Parse(b.BusId));
            foreach (Bus bus in buses)
            {
                if (int.Parse(bus.Level) == nodeLevel + 1)
                {
                    tmp = AddChildNode(n, bus.BusId, bus.UserDescription);
                    AddChildNodes(tmp, nodeLevel + 1);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the child objects from one given gateway
        /// </summary>
        /// <param name="gateway">Gateway</param>
        /// <returns>the list of child objects</returns>
        private List<Object> GetGatewayChildObjects(Object gateway)
        {
            // The first gateway configuration whose key object matches gives the GoToBusIn flag; a
            // gateway without a configuration has no children, so every object except the gateway
            // itself ends up hidden.
            GatewayConfiguration conf = null;
            foreach (GatewayConfiguration c in _gatewayKeyObjects)
            {
                if (c.KeyObject.Equals(gateway.KeyObject))
                {
                    conf = c;
                    break;
                }
            }
            if (conf == null)
                return new List<Object>();

            return _br.GetChildObjects(int.Parse(gateway.ObjectId), true, conf.GoToBusIn);
        }

        /// <summary>
        /// Fills the list of visible and hidden objects
        /// </summary>
        private void SetVisibleAndHiddenObjects()
        {
            // Splits _objectList into visible and hidden, then refreshes the key conf filter
            // choices. With no loaded list, both results become null.
            try
            {
                if (_objectList == null)
                {
                    _visibleObjects = null;
                    _hiddenObjects = null;
                }
                else
                {
                    _visibleObjects = new List<Object>();
                    _hiddenObjects = new List<Object>();

                    // An allowed list that is absent or empty counts as not set; when both lists
                    // are set, the allowed list decides and the forbidden list is ignored.
                    bool hasAllowed = _allowedKeyObjects != null && _allowedKeyObjects.Count != 0;
                    bool hasForbidden = _forbiddenKeyObjects != null && _forbiddenKeyObjects.Count != 0;

                    string keyObj = null;
                    if (hasAllowed || hasForbidden)
                    {
                        foreach (Object obj in _objectList)
                        {
                            keyObj = obj.KeyObject;

                            if (hasAllowed)
                            {
                                if (_allowedKeyObjects.Contains(keyObj))
                                    _visibleObjects.Add(obj);
                                else
                                    _hiddenObjects.Add(obj);
                            }
                            else if (hasForbidden)
                            {
                                if (_forbiddenKeyObjects.Contains(keyObj))
                                    _hiddenObjects.Add(obj);
                                else
                                    _visibleObjects.Add(obj);
                            }
                        }
                    }
                    else
                    {
                        // With no filter lists, the visible list is the same instance as
                        // _objectList and nothing is hidden; the gateway steps below work on
                        // copies, so _objectList itself is not modified.
                        _visibleObjects = _objectList;
                    }

                    //The objects visibile from gateway is only one
                    if (_gatewayObject != null)
                    {
                        //The list of real visible object is equals to the elements that are at the same time into the gateway child list and into the visible list
                        List<Object> newVisibleObjects = new List<Object>(_visibleObjects);
                        // Visible objects that are not children of the gateway move to the hidden
                        // list. For example, with visible [A, G], hidden [B] and gateway G whose
                        // children are [A], the result is visible [A] and hidden [B, G].
                        List<Object> newHiddenObjects = new List<Object>(_hiddenObjects);

                        foreach (Object obj in _visibleObjects)
                        {
                            if (!IsObjectVisibleFromGateway(obj))
                            {
                                newVisibleObjects.Remove(obj);
                                newHiddenObjects.Add(obj);
                            }
                        }

                        _visibleObjects = newVisibleObjects;
                        _hiddenObjects = newHiddenObjects;

                    }

                    // The gateway itself is then moved from hidden to the front of the visible
                    // list; continuing the example, visible becomes [G, A] and hidden [B].
                    if (_gatewayObject != null)
                    {
                        List<Object> newVisibleObjects = new List<Object>();
                        List<Object> newHiddenObjects = new List<Object>();
                        foreach (Object obj in _hiddenObjects)
                        {
                            if (!obj.Equals(_gatewayObject))
                                newHiddenObjects.Add(obj);
                            else
                                newVisibleObjects.Add(obj);
                        }
                        foreach (Object obj in _visibleObjects)
                            newVisibleObjects.Add(obj);

                        _hiddenObjects = newHiddenObjects;
                        _visibleObjects = newVisibleObjects;
                    }
                    // The key conf combo is rebuilt from the new visible objects, so its choices
                    // match what can be shown.
                    this.InitializeConf();
                    this.FillKeyConfCombo();

                    // When nothing is hidden, View Hidden stays visible but disabled in both
                    // modes; this is stored in _objectsState and takes effect at the next
                    // ApplyObjectState, and it lasts until InitObjectState rebuilds the list.
                    if (_visibleObjects.Count == _objectList.Count)
                    {
                        this.ChangeObjectState(ViewHidden1, true, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("setVisibleAndHiddenObjects", LocalizationContext.Exception));
            }
        }

        #region Initializers

        /// <summary>
        /// Initizialize the Tags of the Interface Controls
        /// </summary>
        private void InitializeTags()
        {
            // These Tag values replace several of those set in InitializeComponent; the
            // constructor calls this before Tp.ApplyTheme.
            this.Tag = "standardForm/mainOffice2007Form";
            uiCommandBarFilters.Tag = "standardForm/uiCommandBar";
            uiCommandBarGroups.Tag = "standardForm/uiCommandBar";
            uiCommandBarActions.Tag = "standardForm/uiCommandBar";
            btnSelezionaGateway.Tag = "standardForm/buttons";
            uiStatusBar1.Tag = "standardForm/uiStatusBar";
            panel1.Tag = "standardForm/main";
            gridEX1.Tag = "gridEx";
            listView.Tag = "standardForm/listColor";
            tableLayoutPanelSelectGateway.Tag = "standardForm/tableLayoutPanel";
            tableLayoutPanelBusTreeView.Tag = "standardForm/tableLayoutPanel";
            treeViewBus.Tag = "treeView";
        }

        /// <summary>
        /// Initialize all objects state
        /// </summary>
        /// <param name="enabledGatewaySelection">If True the Gateway selector tab is enabled</param>
        private void InitObjectState(bool enabledGatewaySelection)
        {
            // Rebuilt on every load, so any change made through ChangeObjectState lasts only until
            // the next file load or filter change.
            _objectsState = new List<GUIObjectState>();

            _objectsState.Add(new GUIObjectState(LinkedBus1, true, false, false, false, true));
            _objectsState.Add(new GUIObjectState(Systems1, true, false, false, false, true));
            _objectsState.Add(new GUIObjectState(Groups1, true, false, false, false, true));
            _objectsState.Add(new GUIObjectState(Rooms1, true, false, false, false, true));
            _objectsState.Add(new GUIObjectState(ObjectName1, true, false, false, false, true));
            _objectsState.Add(new GUIObjectState(View1, true, false, false, true, true));
            // The Open button's normal enabled flag comes from the disableOpenButton constructor
            // argument.
            _objectsState.Add(new GUIObjectState(Open1, !_disableOpenButton, false, true, true, true));
            _objectsState.Add(new GUIObjectState(ListView1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(GridView1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(ViewHidden1, true, false, false, true, true));
            // The Select Gateway command and the gateway tab depend on enabledGatewaySelection,
            // which LoadBabelFishReader passes as "more than one gateway".
            _objectsState.Add(new GUIObjectState(SelectGateway1, enabledGatewaySelection, false, false, true, true));
            _objectsState.Add(new GUIObjectState(Version1, true, true, true, true, true));
            _objectsState.Add(new GUIObjectState(Pin1, true, true, true, true, true));

            _objectsState.Add(new GUIObjectState(NameLabel1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(NameTextBox1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(DescriptionLabel1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(DescTextBox1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(Separator1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(ConfLabel1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(KeyConfCombo1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(KeyValueCombo1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(Separator2, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(FilterButton1, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(ResetFiltersButton1, true, false, false, true, true));

            _objectsState.Add(new GUIObjectState(uiTabPageSelectGateway, enabledGatewaySelection, true, false, true, false));
            _objectsState.Add(new GUIObjectState(uiTabPageBus, true, false, false, true, true));


            // The two views are registered as well; ApplyObjectState sets only their Enabled
            // state, leaving their visibility to the view mode code.
            _objectsState.Add(new GUIObjectState(listView, true, false, false, true, true));
            _objectsState.Add(new GUIObjectState(gridEX1, true, false, false, true, true));
        }

        /// <summary>
        /// Instantiate all fonts
        /// </summary>
        private void InitFont()
        {
            // Must run before the visualization entries are built, since the list title and text
            // entries keep these Font objects.
            FontFamily family = new FontFamily("Microsoft Sans Serif");
            this._listViewTextFont = new Font(family, 9f, FontStyle.Regular);
            this._listViewTitleFont = new Font(family, 10f, FontStyle.Bold);
        }

        /// <summary>
        /// Define the exposed property on each view
        /// </summary>
        private void InitVisualizationSettings()
        {
            // The three lists define the columns of the three DataTables in CreateDataSource. Each
            // root table name must match a public property of ObjectForGrid, because
            // CreateDataSource copies every property into the column of the same name.
            this.InitFont();

            // Properties visible both on Grid and on List
            _visibleProperties = new List<PropertyVisualization>();
            _visibleProperties.Add(new PropertyVisualization("KeyConfObjectHashtable"));
            _visibleProperties.Add(new PropertyVisualization("ObjectId"));
            _visibleProperties.Add(new PropertyVisualization("Type"));
            _visibleProperties.Add(new PropertyVisualization("IconName"));
            _visibleProperties.Add(new PropertyVisualization("UserDescription", true, 2, true, 1, _listViewTitleFont, Color.Black));
            _visibleProperties.Add(new PropertyVisualization("Icon", true, 1));
            _visibleProperties.Add(new PropertyVisualization("BigIcon"));
            _visibleProperties.Add(new PropertyVisualization("KeyObjectDescription", true, 3, true, 2, _listViewTextFont, Color.Gray));
            _visibleProperties.Add(new PropertyVisualization("ObjectType", true, 4));
            _visibleProperties.Add(new PropertyVisualization("BusGroup", true, 5));
            _visibleProperties.Add(new PropertyVisualization("RoomDescription", true, 6));
            _visibleProperties.Add(new PropertyVisualization("SystemDescription", true, 7));
            _visibleProperties.Add(new PropertyVisualization("BusDescription", true, 8));

            // Properties visible only on Grid
            _visibleProperties.Add(new PropertyVisualization("Draggable"));
            _visibleProperties.Add(new PropertyVisualization("BusOutDesc"));
            _visibleProperties.Add(new PropertyVisualization("BusInDesc"));
            _visibleProperties.Add(new PropertyVisualization("GroupName"));
            _visibleProperties.Add(new PropertyVisualization("GroupID"));
            _visibleProperties.Add(new PropertyVisualization("KeyConfObjectList"));
            _visibleProperties.Add(new PropertyVisualization("KeyObject"));
            _visibleProperties.Add(new PropertyVisualization("DefaultDescription"));
            _visibleProperties.Add(new PropertyVisualization("PasswordOpen"));
            _visibleProperties.Add(new PropertyVisualization("BusId"));
            _visibleProperties.Add(new PropertyVisualization("SystemId"));
            _visibleProperties.Add(new PropertyVisualization("BusLevel"));
            _visibleProperties.Add(new PropertyVisualization("I1"));
            _visibleProperties.Add(new PropertyVisualization("I2"));
            _visibleProperties.Add(new PropertyVisualization("VisibleOnList"));
            // OBJ_UNIQUE_ID and KEYCONF_UNIQUE_ID link the three tables; CreateDataSource fills
            // them with counters and builds the KCONF and KPAR relations on them.
            _visibleProperties.Add(new PropertyVisualization("OBJ_UNIQUE_ID"));

            _KeyConfGridvisibleProperties = new List<PropertyVisualization>();
            _KeyConfGridvisibleProperties.Add(new PropertyVisualization("KEYCONF", true, 1));
            _KeyConfGridvisibleProperties.Add(new PropertyVisualization("KEYVALUE", true, 2));
            _KeyConfGridvisibleProperties.Add(new PropertyVisualization("OBJ_UNIQUE_ID"));
            _KeyConfGridvisibleProperties.Add(new PropertyVisualization("KEYCONF_UNIQUE_ID"));

            _KeyParGridvisibleProperties = new List<PropertyVisualization>();
            _KeyParGridvisibleProperties.Add(new PropertyVisualization("OBJ_UNIQUE_ID"));
            _KeyParGridvisibleProperties.Add(new PropertyVisualization("KEYCONF_UNIQUE_ID"));
            _KeyParGridvisibleProperties.Add(new PropertyVisualization("PARCONF", true, 1));
            _KeyParGridvisibleProperties.Add(new PropertyVisualization("PARVALUE", true, 2));

            // Sort them by the grid or list order field
            _visibleProperties.Sort(new PropertyVisualizationComparerForGrid());
            _KeyConfGridvisibleProperties.Sort(new PropertyVisualizationComparerForGrid());
            _KeyParGridvisibleProperties.Sort(new PropertyVisualizationComparerForGrid());
        }

        /// <summary>
        /// It parses the XmfilterFile
        /// </summary>
        /// <param name="XmlFileName"></param>
        private void ParseXmlFiltersFile(string XmlFileName)
        {
            // All three lists are reset first, so a file that does not exist leaves no allowed or
            // forbidden key objects and no gateways: everything is visible and simple mode is
            // used.
            try
            {
                _allowedKeyObjects = new List<string>();
                _forbiddenKeyObjects = new List<string>();
                _gatewayKeyObjects = new List<GatewayConfiguration>();
                if (File.Exists(XmlFileName))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    doc.XmlResolver = null;
                    doc.Load(XmlFileName);

                    _allowedKeyObjects = this.GetListOfKeyObjects(doc.SelectSingleNode("//allowed_ko"));
                    _forbiddenKeyObjects = this.GetListOfKeyObjects(doc.SelectSingleNode("//forbidden_ko"));
                    try
                    {
                        // Gateways are read only when the mode node's trimmed text is "1". A
                        // missing mode or gateways node, or a bad gateway entry, is swallowed
                        // here, keeping whatever gateway entries were already added.
                        if (string.Compare(doc.SelectSingleNode("//mode").InnerText.Trim(), "1") == 0)
                        {
                            foreach (XmlNode n in doc.SelectSingleNode("//gateways"))
                            {
                                _gatewayKeyObjects.Add(new GatewayConfiguration(n));
                            }
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("ParseXmlFilters", LocalizationContext.Exception), XmlFileName));
            }
        }

        /// <summary>
        /// Reparses the given filter file and reloads the current MHZ, keeping the current
        /// gateway's ObjectId as the preselection. Both views are hidden first, and the reload
        /// shows one again only in simple mode.
        /// </summary>
        public void SetFilter(string fileName)
        {
            _xmlFiltersFile = fileName;
            gridEX1.Visible = false;
            listView.Visible = false;
            ParseXmlFiltersFile(_xmlFiltersFile);

            LoadBabelFishReader(_tempPath, _interchangeMHZPath, _logFilePath, _logLevel, _lang, _gatewayObject == null ? null : _gatewayObject.ObjectId);
        }

        /// <summary>
        /// It reads the content of the zipFile given and parses the xml file in it to build the list of Icons to use
        /// </summary>
        private void ReadIconsZipFile()
        {
            // Extracts the icon archive into a new folder next to it and builds the four key
            // object lookups and the four default icon names from its XML file; any failure is
            // reported as a BTException.
            try
            {
                _allowedIcons = new Hashtable();
                _forbiddenIcons = new Hashtable();
                _allowedBigIcons = new Hashtable();
                _forbiddenBigIcons = new Hashtable();

                // The folder name is bfUtils.ICONFOLDER plus "_" plus a random number, and
                // BabelFishGUI_FormClosed deletes the folder.
                _iconPath = Path.Combine(Path.GetDirectoryName(_iconZipFile), bfUtils.ICONFOLDER + "_" + new Random().Next().ToString());
                if (Directory.Exists(_iconPath))
                {
                    // An existing folder with that name is cleared first; clearing is retried
                    // while it fails with a BTException, and any other exception stops the load.
                    bool deleted = false;
                    while (!deleted)
                    {
                        try
                        {
                            BTUtil.ClearFolder(_iconPath, BTUtil.DeleteOptions.AllowUndo);
                            deleted = true;
                        }
                        catch (Exception ex)
                        {
                            if (!(ex is BTException))
                                throw ex;
                        }
                    }
                }
                BTUtil.CreateFolder(_iconPath);

                BTUtil.UnzipAll(_iconZipFile, null, _iconPath, false, true);
                string xmlIconfile = Path.Combine(_iconPath, bfUtils.ICONXMLFILENAME);
                // The archive must contain bfUtils.ICONXMLFILENAME at its top level.
                if (!File.Exists(xmlIconfile))
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("IconsXmlNotExists", LocalizationContext.Exception), xmlIconfile));

                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(xmlIconfile);

                    string key_object;
                    foreach (XmlNode node in doc.SelectNodes(bfUtils.ICONS_XML_OBJECTS))
                    {
                        // Hashtable.Add throws on a repeated key object, and a missing enabled or
                        // forbidden node causes a null dereference; both are reported as an
                        // invalid icons XML.
                        key_object = node.Attributes[bfUtils.ICONS_XML_KEYOBJECT_ATTRIBUTE].Value;
                        _allowedIcons.Add(key_object, node.SelectSingleNode(bfUtils.ICONS_XML_ENABLED_TAG + "/" + bfUtils.ICONS_XML_GRID_TAG).InnerText.Trim());
                        _forbiddenIcons.Add(key_object, node.SelectSingleNode(bfUtils.ICONS_XML_FORBIDDEN_TAG + "/" + bfUtils.ICONS_XML_GRID_TAG).InnerText.Trim());
                        _allowedBigIcons.Add(key_object, node.SelectSingleNode(bfUtils.ICONS_XML_ENABLED_TAG + "/" + bfUtils.ICONS_XML_CARD_TAG).InnerText.Trim());
                        _forbiddenBigIcons.Add(key_object, node.SelectSingleNode(bfUtils.ICONS_XML_FORBIDDEN_TAG + "/" + bfUtils.ICONS_XML_CARD_TAG).InnerText.Trim());
                    }

                    // The icons/defaultObject node is required, since every key object without its
                    // own entry falls back to these four names.
                    XmlNode defaultObject = doc.SelectSingleNode("icons/defaultObject");
                    _allowedDefaultIcon = defaultObject.SelectSingleNode(bfUtils.ICONS_XML_ENABLED_TAG + "/" + bfUtils.ICONS_XML_GRID_TAG).InnerText.Trim();
                    _forbiddenDefaultIcon = defaultObject.SelectSingleNode(bfUtils.ICONS_XML_FORBIDDEN_TAG + "/" + bfUtils.ICONS_XML_GRID_TAG).InnerText.Trim();
                    _allowedDefaultBigIcon = defaultObject.SelectSingleNode(bfUtils.ICONS_XML_ENABLED_TAG + "/" + bfUtils.ICONS_XML_CARD_TAG).InnerText.Trim();
                    _forbiddenDefaultBigIcon = defaultObject.SelectSingleNode(bfUtils.ICONS_XML_FORBIDDEN_TAG + "/" + bfUtils.ICONS_XML_CARD_TAG).InnerText.Trim();
                }
                catch (Exception ex)
                {
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("IconsXmlNotValid", LocalizationContext.Exception), xmlIconfile), ex);
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("readIconsZipFile", LocalizationContext.Exception), ex);
            }
        }

        /// <summary>
        /// Instantiate an object babel fish reader with the parameter given
        /// </summary>
        /// <param name="tempPath">path of the temporary folder</param>
        /// <param name="interchangeMHZPath">path of the MHZ File</param>
        /// <param name="logFilePath">path of the log file</param>
        /// <param name="logLevel">log level</param>
        /// <param name="lang">the Language string ("IT_RO" )</param>
        private void LoadBabelFishReader(string tempPath, string interchangeMHZPath, string logFilePath, int logLevel, string lang, string preSelectedGateway)
        {
            // Reloads everything for a file, rebuilding the reader, gateways, object list, buses,
            // tree and GUI state. Simple mode fills the grid immediately; with more than one
            // gateway, step mode waits for the gateway tab.
            try
            {
                _isGatewayPreSelected = !string.IsNullOrEmpty(preSelectedGateway);
                // Groupings and filters are cleared without refilling, because the grid is filled
                // further down once the data exists.
                _groups.ResetGroups();

                ResetFiltersButtonClick(false);

                // A new reader is created on every load, including when the MHZ path does not
                // exist.
                _br = new babelfishreader(logFilePath, logLevel, tempPath, lang);

                // A path with no file puts the GUI into the no-MHZ state (see the else branch)
                // instead of failing.
                if (File.Exists(interchangeMHZPath))
                {

                    #region Step 1 - Load the MHZ, Set the list of Gateways, set up the GUI Mode (STEP or SIMPLE)

                    try
                    {
                        _br.LoadInterchangeMHZ(interchangeMHZPath);
                    }
                    catch (Exception ex)
                    {
                        if (ex is BTException)
                            throw ex;
                        else
                            throw new BTException(string.Format(bfUtils.GetLocalizedString("UnableLoadHMZ", LocalizationContext.Exception), interchangeMHZPath), ex);
                    }

                    // Without a preselection, every object of every configured gateway key object
                    // becomes a candidate. With one, only that object is used and it becomes the
                    // current gateway; a bad ID or a failed lookup gives
                    // SelectedGatewayNotPresent.
                    _gatewayObjects = new List<Object>();

                    if (!_isGatewayPreSelected)
                    {
                        if (_gatewayKeyObjects != null)
                        {
                            foreach (GatewayConfiguration c in _gatewayKeyObjects)
                            {
                                List<Object> tempList = _br.GetObjectsByKObj(int.Parse(c.KeyObject));
                                if (tempList != null)
                                {
                                    foreach (Object o in tempList)
                                        _gatewayObjects.Add(o);
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            Object obj = _br.GetObject(int.Parse(preSelectedGateway));
                            _gatewayObjects.Add(obj);
                            _gatewayObject = obj;
                        }
                        catch
                        {
                            throw new BTException(bfUtils.GetLocalizedString("SelectedGatewayNotPresent", LocalizationContext.Exception));
                        }
                    }
                    #endregion

                    // The linked bus labels built next must exist before the tree and before any
                    // grid fill, since both read _linkedBuses.
                    _objectList = _br.GetObjects();

                    //Initialize all Buses
                    InitializeLinkedBuses();

                    //Generate BusTreeView
                    GenerateBusTreeView(string.Empty);

                    //Initialize the GUI Mode and Buttons State and set GridView Status
                    InitObjectState(_gatewayObjects.Count > 1);

                    //Set Buttons Status
                    SetGroupButtonCheckState();
                    // A default view mode is turned into Grid; on later loads the current mode is
                    // kept.
                    SetGridViewMode(_viewMode);

                    #region Step Gateway Logic
                    _stepGatewayMode = true;
                    switch (_gatewayObjects.Count)
                    {
                        // With no gateways, the current gateway is cleared so objects are filtered
                        // only by the key object lists; this is the NORMAL title mode.
                        case 0:
                            //If there are not specified Gateway, SimpleMode it is selected and all Gateway are visible
                            _gatewayObject = null;
                            _stepGatewayMode = false;


                            this.SetVisibleAndHiddenObjects();

                            this.FillGrid();
                            this.ApplyObjectState();
                            break;

                        // A single gateway, configured or preselected, is selected automatically,
                        // and only its child objects remain visible.
                        case 1:
                            //If there is only one Gateway, SimpleMode it is selected!
                            _gatewayObject = _gatewayObjects[0];
                            _gatewayChildObjects = GetGatewayChildObjects(_gatewayObject);
                            this.SetVisibleAndHiddenObjects();

                            this.FillGrid();
                            this.ApplyObjectState();
                            break;

                        // With several gateways, the grid is not filled here;
                        // btnSelezionaGateway_Click finishes the load once the user picks one.
                        default:
                            //Otherwise StepMode is setted and the user have to select a Gateway in the selectGateway Tab
                            SelectGateway();
                            break;
                    }
                    #endregion

                    // The title joins the localized title, the mode name and the file name without
                    // extension; for example, "house.mhz" contributes "house".
                    this.Text = bfUtils.GetLocalizedString("Title", LocalizationContext.None)
                                            + " - " + bfUtils.GetLocalizedString(_stepGatewayMode ? "STEPGATEWAY" : "NORMAL", LocalizationContext.None)
                                            + " - " + Path.GetFileNameWithoutExtension(interchangeMHZPath);
                }
                else
                {
                    #region No MHZ Loaded
                    // Without mhz File

                    InitObjectState(false);
                    this.ApplyObjectState(false, true);

                    this.Text = bfUtils.GetLocalizedString("Title", LocalizationContext.None);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The message and the stack trace are logged before rethrowing, because a
                // non-BTException is replaced by a generic localized one.
                _BFGUILog.Log("[BabelFishGUI][LoadBabelFishReader] - Message- " + ex.Message);
                _BFGUILog.Log("[BabelFishGUI][LoadBabelFishReader] - Stack Trace- " + ex.StackTrace);
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("LoadBabelFishReader", LocalizationContext.Exception));
            }
        }

        /// <summary>
        /// Collects, per key conf key, the distinct values over visible objects only; for example,
        /// values "A", "B", "A" for one key give "A|B". A null value is stored as an empty entry.
        /// </summary>
        private void InitializeConf()
        {
            _configurationList = new Hashtable();
            string[] valuesSplitted;
            string keyValue;

            foreach (Object obj in _visibleObjects)
            {
                foreach (DictionaryEntry conf in obj.KeyConfObjectHashtable)
                {
                    if (conf.Key != null)
                    {
                        keyValue = (conf.Value != null ? conf.Value.ToString() : string.Empty);

                        if (_configurationList.Contains(conf.Key))
                        {
                            valuesSplitted = (_configurationList[conf.Key] as string).Split('|');
                            if (!valuesSplitted.Contains(keyValue))
                            {
                                _configurationList[conf.Key] = _configurationList[conf.Key] + "|" + keyValue;
                            }
                        }
                        else
                            _configurationList.Add(conf.Key, keyValue);
                    }
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Keys from the actions bar and from the View drop-down items arrive here; other keys are
        /// ignored.
        /// </summary>
        private void uiCommandBarActions_CommandClick(object sender, CommandEventArgs e)
        {

            switch (e.Command.Key)
            {
                case "Pin":
                    // TopMost follows the Pin toggle, and pinning also makes a hidden form visible
                    // again.
                    this.TopMost = e.Command.Checked == Janus.Windows.UI.InheritableBoolean.True;
                    if (this.TopMost)
                        this.Visible = true;
                    break;
                case "Open":
                    this.OpenButtonClick();
                    break;
                case "Version":
                    this.ShowVersion();
                    break;
                case "ListView":
                    this.SetGridViewMode(ViewMode.List);
                    break;
                case "GridView":
                    this.SetGridViewMode(ViewMode.Grid);
                    break;
                case "ViewHidden":
                    this.ViewHiddenButtonClick();
                    break;
                case "SelectGateway":
                    this.SelectGateway();
                    break;
            }
        }
        /// <summary>
        /// Reloads from a chosen .mhz file with no preselected gateway; a BTException is shown in a
        /// message box, and any other exception leaves the handler as a generic BTException.
        /// </summary>
        private void OpenButtonClick()
        {
            try
            {
                using (OpenFileDialog of = new OpenFileDialog())
                {
                    of.Filter = "MHZ Files(*.mhz)|*.mhz";
                    if (of.ShowDialog() == DialogResult.OK)
                    {
                        _interchangeMHZPath = of.FileName;
                        gridEX1.Visible = false;
                        listView.Visible = false;
                        _isGatewayPreSelected = false;

                        this.LoadBabelFishReader(_tempPath, of.FileName, _logFilePath, _logLevel, _lang, null);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                else
                    throw new BTException(bfUtils.GetLocalizedString("UnableOpenMHZ", LocalizationContext.Exception));
            }
        }
        /// <summary>
        /// Toggles whether hidden objects are listed, keeps the menu check in step, and refills
        /// both views.
        /// </summary>
        private void ViewHiddenButtonClick()
        {
            _viewForbiddenObjects = !_viewForbiddenObjects;

            ViewHidden1.Checked = bfUtils.BoolCastInheritableBoolean(_viewForbiddenObjects);

            this.FillGrid();
        }
        /// <summary>
        /// Shows the core version from the reader and the GUI version from this assembly in one
        /// localized message.
        /// </summary>
        private void ShowVersion()
        {
            System.Windows.Forms.MessageBox.Show(this, string.Format(bfUtils.GetLocalizedString("Versions", LocalizationContext.Messages), this.getCoreVersion(), this.getGUIVersion()), bfUtils.GetLocalizedString("Version", LocalizationContext.Messages), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
        /// <summary>
        /// Enters gateway selection: turns View Hidden off without refilling, applies the
        /// selection-mode states, and shows the gateway tab with auto-hide off.
        /// </summary>
        private void SelectGateway()
        {
            _viewForbiddenObjects = false;
            ViewHidden1.Checked = bfUtils.BoolCastInheritableBoolean(false);
            this.ApplyObjectState(true, false);
            this.uiTab1.SelectedTab = uiTabPageSelectGateway;
            uiPanel0.AutoHide = false;

            //Populate the Gateway List
            cbSelGateway.Items.Clear();
            // The previous image list is disposed before a new one is created for the new items.
            if (cbSelGateway.ImageList != null)
                cbSelGateway.ImageList.Dispose();
            cbSelGateway.ImageList = new ImageList();

            foreach (Object obj in _gatewayObjects)
            {
                cbSelGateway.ImageList.Images.Add(bfUtils.SafeLoadImage(GetIconPath(obj.KeyObject, true, true), bfUtils.LIST_VIEW_IMAGE_SIZE));
                // The image index is the count right after adding, minus one, so each item points
                // to the icon just added; the item value is the ObjectId read back by
                // btnSelezionaGateway_Click.
                cbSelGateway.Items.Add(new UIComboBoxItem(bfUtils.GetGatewayObjectDescription(obj), obj.ObjectId, cbSelGateway.ImageList.Images.Count - 1));
            }
        }
        #endregion

        #region Localization
        /// <summary>
        /// Replaces the $ placeholder texts from the designer with localized strings for buttons,
        /// group boxes, command bars, tabs, the grid group box and the dock panel.
        /// </summary>
        private void ChangeCaptions()
        {
            this.ChangeButtonCaptions();
            this.ChangeGroupBoxCaptions();
            this.ChangeCommandBarsCaption();
            this.ChangeTabCaptions();

            gridEX1.BuiltInTexts[GridEXBuiltInText.GroupByBoxInformation] = bfUtils.GetLocalizedString("GroupByBoxInfo", LocalizationContext.Grid);

            uiPanel0.Text = bfUtils.GetLocalizedString("DockPanelDescription", LocalizationContext.None);
        }


        private void ChangeButtonCaptions()
        {
            btnSelezionaGateway.Text = bfUtils.GetLocalizedString("SelectGatewayButton", LocalizationContext.Buttons);
        }


        private void ChangeGroupBoxCaptions()
        {
            uiGroupBoxSelectGateway.Text = bfUtils.GetLocalizedString("SelectGatewayLabel", LocalizationContext.GroupBox);
        }

        /// <summary>
        /// Goes through every bar of the command manager.
        /// </summary>
        private void ChangeCommandBarsCaption()
        {
            foreach (UICommandBar commandBar in this.uiCommandManager.CommandBars)
            {
                this.ChangeCommandBarCaption(commandBar);
            }
        }

        private void ChangeCommandBarCaption(UICommandBar bar)
        {
            foreach (UICommand command in bar.Commands)
            {
                this.ChangeCommandCaptionRecursively(command);
            }
        }

        /// <summary>
        /// Recurses so that sub-items, such as ListView1, GridView1 and ViewHidden1 under View, are
        /// localized as well.
        /// </summary>
        private void ChangeCommandCaptionRecursively(UICommand command)
        {
            this.ChangeCaptionToSingleCommand(command);

            foreach (UICommand c in command.Commands)
            {
                this.ChangeCommandCaptionRecursively(c);
            }
        }

        /// <summary>
        /// Buttons get localized text only in styles that show text, so image-only commands such as
        /// Pin and the filter buttons keep only a tooltip. Labels get text only; text boxes, combo
        /// boxes and separators are left unchanged.
        /// </summary>
        private void ChangeCaptionToSingleCommand(UICommand command)
        {
            switch (command.CommandType)
            {
                case Janus.Windows.UI.CommandBars.CommandType.Command:
                case Janus.Windows.UI.CommandBars.CommandType.ToggleButton:
                case Janus.Windows.UI.CommandBars.CommandType.CheckButton:
                    switch (command.CommandStyle)
                    {
                        case CommandStyle.Default:
                        case CommandStyle.Text:
                        case CommandStyle.TextImage:
                            command.Text = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsText);
                            break;
                    }
                    command.ToolTipText = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsTooltipText);
                    break;
                case Janus.Windows.UI.CommandBars.CommandType.Label:
                    command.Text = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsText);
                    break;
            }
        }

        private void ChangeTabCaptions()
        {
            this.uiTabPageSelectGateway.Text = bfUtils.GetLocalizedString("GatewaySelection", LocalizationContext.Tabs);
            this.uiTabPageBus.Text = bfUtils.GetLocalizedString("Buses", LocalizationContext.Tabs);
        }
        /// <summary>
        /// The three loops use separate localization contexts for object, key conf and key
        /// parameter columns; they need both child table levels, which exist after
        /// RetrieveStructure.
        /// </summary>
        private void ChangeColumnCaptions()
        {
            foreach (GridEXColumn gc in gridEX1.RootTable.Columns)
            {
                gc.Caption = bfUtils.GetLocalizedString(gc.Key, LocalizationContext.Grid);
            }
            foreach (GridEXColumn gc in gridEX1.RootTable.ChildTables[0].Columns)
            {
                gc.Caption = bfUtils.GetLocalizedString(gc.Key, LocalizationContext.KeyConf);
            }
            foreach (GridEXColumn gc in gridEX1.RootTable.ChildTables[0].ChildTables[0].Columns)
            {
                gc.Caption = bfUtils.GetLocalizedString(gc.Key, LocalizationContext.KeyPar);
            }
        }

        /// <summary>
        /// Marked obsolete with error set, so any call to it fails to compile.
        /// </summary>
        [Obsolete("", true)]
        private void ChangeGroupCommandBarCaption()
        {
            foreach (UICommand command in uiCommandBarGroups.Commands)
            {
                command.Text = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsText);
                command.ToolTipText = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsTooltipText);
            }
        }

        [Obsolete("", true)]
        private void ChangeActionCommandBarCaption()
        {
            foreach (UICommand command in uiCommandBarActions.Commands)
            {
                if (command != Pin1)
                    command.Text = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsText);
                command.ToolTipText = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsTooltipText);
            }
        }

        [Obsolete("", true)]
        private void ChangeFiltersCommandBarCaption()
        {
            foreach (UICommand command in uiCommandBarFilters.Commands)
            {
                if (command.CommandType == Janus.Windows.UI.CommandBars.CommandType.Label)
                    command.Text = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsText);
                else
                    if (command.CommandType == Janus.Windows.UI.CommandBars.CommandType.Command)
                        command.ToolTipText = bfUtils.GetLocalizedString(command.Key, LocalizationContext.CommandBarsTooltipText);
            }
        }
        #endregion

        [Obsolete("This module is obsolete.", true)]
        private void CardViewButtonClick()
        {
            switch (_viewMode)
            {
                case ViewMode.Grid:
                    SetGridViewMode(ViewMode.List);
                    break;
                case ViewMode.List:
                    SetGridViewMode(ViewMode.List);
                    break;
            }
        }

        /// <summary>
        /// Marked obsolete with error set; current calls pass one argument and bind to the
        /// single-parameter overload further down.
        /// </summary>
        [Obsolete("This method is obsolete.", true)]
        private void GroupButtonClick(string filterField, bool add)
        {
            _groups.SetOrRemoveFilter(filterField);

            GC.Collect();
            this.FillGrid();
        }

        #region Grouping Events
        /// <summary>
        /// Routes grouping toggles; an unknown key returns early, and known keys refresh the check
        /// marks from _groups.
        /// </summary>
        private void uiCommandBarGroups_CommandClick(object sender, CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "LinkedBus":
                    this.LinkedBusGroupClick();
                    break;
                case "Systems":
                    this.SystemsGroupClick();
                    break;
                case "Rooms":
                    this.RoomsGroupClick();
                    break;
                case "Groups":
                    this.GroupsGroupClick();
                    break;
                case "ObjectName":
                    this.ObjectNameGroupClick();
                    break;
                default:
                    return;
            }

            this.SetGroupButtonCheckState();
        }

        /// <summary>
        /// The check marks are derived from _groups, so they stay right after a toggle is refused
        /// or combined with another one.
        /// </summary>
        private void SetGroupButtonCheckState()
        {
            LinkedBus1.Checked = bfUtils.BoolCastInheritableBoolean(_groups.LinkedBusesGroupSetted);
            Groups1.Checked = bfUtils.BoolCastInheritableBoolean(_groups.GroupsGroupSetted);
            ObjectName1.Checked = bfUtils.BoolCastInheritableBoolean(_groups.ObjectNameGroupSetted);
            Systems1.Checked = bfUtils.BoolCastInheritableBoolean(_groups.SystemsGroupSetted);
            Rooms1.Checked = bfUtils.BoolCastInheritableBoolean(_groups.RoomsGroupSetted);
        }

        /// <summary>
        /// Grouping by Groups depends on grouping by bus, so when Groups grouping is on, it is
        /// toggled off before bus grouping is toggled; with both on, one click turns both off.
        /// </summary>
        private void LinkedBusGroupClick()
        {
            if (_groups.GroupsGroupSetted)
                _groups.SetOrRemoveFilter("GroupName");

            _groups.SetOrRemoveFilter("BusGroup");

            GC.Collect();
            this.FillGrid();
        }

        /// <summary>
        /// Group grouping can be toggled only while the grid is grouped by BusGroup; otherwise an
        /// information message asks for the bus grouping first.
        /// </summary>
        private void GroupsGroupClick()
        {
            if (this.IsGroupedColumn("BusGroup"))
                GroupButtonClick("GroupName");
            else
                System.Windows.Forms.MessageBox.Show(this, bfUtils.GetLocalizedString("SelectBusGroup", LocalizationContext.Messages), bfUtils.GetLocalizedString("INFO", LocalizationContext.Messages), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void RoomsGroupClick()
        {
            _groups.SetOrRemoveFilter("RoomDescription");

            GC.Collect();
            this.FillGrid();
        }

        private void SystemsGroupClick()
        {
            _groups.SetOrRemoveFilter("SystemDescription");
            this.FillGrid();
        }

        private void ObjectNameGroupClick()
        {
            GroupButtonClick("KeyObjectDescription");
        }


        /// <summary>
        /// SetOrRemoveFilter is used as a toggle, as LinkedBusGroupClick relies on; the grid is
        /// then rebuilt with the new groups.
        /// </summary>
        private void GroupButtonClick(string filterField)
        {
            _groups.SetOrRemoveFilter(filterField);

            GC.Collect();
            this.FillGrid();
        }

        /// <summary>
        /// Verifies whether the grid is grouped by a given column
        /// </summary>
        /// <param name="key">The column key</param>
        /// <returns>True if the column is among the grid groups</returns>
        private bool IsGroupedColumn(string key)
        {
            // Compares the group column by reference with the root table column; any exception,
            // such as a grid not yet filled, gives false.
            try
            {
                GridEXColumn column = gridEX1.RootTable.Columns[key];
                foreach (GridEXGroup group in gridEX1.RootTable.Groups)
                {
                    if (group.Column == column)
                        return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region DataSource

        /// <summary>
        /// Create a dataset by the list
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private DataSet CreateDataSource(List<ObjectForGrid> list)
        {
            // Builds the objects, key conf and key parameter tables and relates them, giving the
            // grid its three levels; a relation that cannot be built gives a specific localized
            // error.
            try
            {
                DataSet ds = new DataSet();

                DataTable objectsTable = new DataTable("OBJECTSTABLE");
                DataTable KeyConfTable = new DataTable("KEYCONFTABLE");
                DataTable KeyParTable = new DataTable("KEYPARTABLE");

                // Add expore properties columns
                foreach (PropertyVisualization p in _visibleProperties)
                {
                    objectsTable.Columns.Add(p.PropertyName);
                }
                // WARNING: this lines MUST to stay into this point
                objectsTable.Columns["Icon"].DataType = typeof(Image);
                objectsTable.Columns["BigIcon"].DataType = typeof(Image);
                objectsTable.Columns["Draggable"].DataType = typeof(Boolean);
                objectsTable.Columns["VisibleOnList"].DataType = typeof(Boolean);
                foreach (PropertyVisualization p in _KeyConfGridvisibleProperties)
                {
                    KeyConfTable.Columns.Add(p.PropertyName);
                }
                foreach (PropertyVisualization p in _KeyParGridvisibleProperties)
                {
                    KeyParTable.Columns.Add(p.PropertyName);
                }

                int objCounter = 0;

                foreach (ObjectForGrid item in list)
                {
                    DataRow objRow = objectsTable.NewRow();

                    // Every public property of ObjectForGrid is copied into the column of the same
                    // name; a property without a matching column throws, and the error is wrapped.
                    Type type = item.GetType();
                    PropertyInfo[] props = type.GetProperties();
                    foreach (PropertyInfo pi in props)
                    {
                        objRow[pi.Name] = pi.GetValue(item, null);
                    }
                    // The unique ID is a running row counter rather than the object ID, so the
                    // repeated rows made for several groups still get distinct keys; an object in
                    // two groups gets rows "0" and "1", each with its own child rows.
                    objRow["OBJ_UNIQUE_ID"] = objCounter.ToString();
                    objectsTable.Rows.Add(objRow);

                    // The key conf counter restarts for each row, so the pair of object and key
                    // conf counters identifies each conf row; for example, ("3","1") is the second
                    // conf of the fourth row.
                    int kconfCounter = 0;
                    foreach (KeyConfObject kConf in item.KeyConfObjectList)
                    {
                        DataRow kConfRow = KeyConfTable.NewRow();
                        kConfRow["OBJ_UNIQUE_ID"] = objCounter.ToString();
                        kConfRow["KEYCONF_UNIQUE_ID"] = kconfCounter.ToString();
                        kConfRow["KEYCONF"] = bfUtils.GetKeyConfDescription(kConf.KeyConf);
                        kConfRow["KEYVALUE"] = kConf.KeyValue;
                        KeyConfTable.Rows.Add(kConfRow);

                        foreach (KeyParObject kPar in kConf.keyParObjectListProperty.KeyParObjectListProperty)
                        {
                            DataRow kParRow = KeyParTable.NewRow();
                            kParRow["OBJ_UNIQUE_ID"] = objCounter.ToString();
                            kParRow["KEYCONF_UNIQUE_ID"] = kconfCounter.ToString();
                            kParRow["PARCONF"] = bfUtils.GetKeyParDescription(kPar.ParConf);
                            kParRow["PARVALUE"] = kPar.ParValue;
                            KeyParTable.Rows.Add(kParRow);
                        }

                        kconfCounter++;
                    }

                    objCounter++;
                }

                ds.Tables.Add(objectsTable);
                ds.Tables.Add(KeyConfTable);
                ds.Tables.Add(KeyParTable);

                DataColumn[] cols1 = new DataColumn[2];
                DataColumn[] cols2 = new DataColumn[2];

                cols1[0] = ds.Tables["KEYCONFTABLE"].Columns["OBJ_UNIQUE_ID"];
                cols1[1] = ds.Tables["KEYCONFTABLE"].Columns["KEYCONF_UNIQUE_ID"];
                cols2[0] = ds.Tables["KEYPARTABLE"].Columns["OBJ_UNIQUE_ID"];
                cols2[1] = ds.Tables["KEYPARTABLE"].Columns["KEYCONF_UNIQUE_ID"];

                try
                {
                    // Adding the relation with default settings also puts a unique constraint on
                    // the parent column, which the row counter satisfies.
                    ds.Relations.Add("KCONF",
                                                ds.Tables["OBJECTSTABLE"].Columns["OBJ_UNIQUE_ID"],
                                                 ds.Tables["KEYCONFTABLE"].Columns["OBJ_UNIQUE_ID"]);
                }
                catch (ArgumentException ex)
                {
                    throw new BTException(bfUtils.GetLocalizedString("UnableAddKeyConfTable", LocalizationContext.Exception), ex);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                try
                {
                    // The two-column relation links each parameter row to its conf row through the
                    // pair of counters, and that pair must be unique in the key conf table.
                    ds.Relations.Add("KPAR",
                                                cols1,
                                                 cols2);
                }
                catch (ArgumentException ex)
                {
                    throw new BTException(bfUtils.GetLocalizedString("UnableAddKeyParTable", LocalizationContext.Exception), ex);
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                return ds;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("UnableCreateDataSource", LocalizationContext.Exception), ex);
            }
        }
        #endregion

        #region Filters

        /// <summary>
        /// Routes the filter bar buttons; labels, text boxes and combo boxes raise nothing handled
        /// here.
        /// </summary>
        private void uiCommandBarFilters_CommandClick(object sender, CommandEventArgs e)
        {
            switch (e.Command.Key)
            {
                case "FilterButton":
                    this.FilterButtonClick();
                    break;
                case "ResetFiltersButton":
                    this.ResetFiltersButtonClick();
                    break;
            }
        }

        private void FilterTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                this.FilterButtonClick();
        }

        /// <summary>
        /// Copies the trimmed filter texts and refills. The key conf text is the displayed
        /// description set by FillKeyConfCombo, not the stored key.
        /// </summary>
        private void FilterButtonClick()
        {
            _objectFilter.KeyObjectName = myNameTextBox.Text.Trim();
            _objectFilter.Description = myDescTextBox.Text.Trim();
            _objectFilter.KeyConfName = myConfigurationKeyComboBox.Text.Trim();
            _objectFilter.KeyConfValue = myConfigurationValueComboBox.Text.Trim();
            this.FillGrid();
        }

        private void ResetFiltersButtonClick()
        {
            this.ResetFiltersButtonClick(true);
        }

        /// <summary>
        /// The value combo also loses its items, since they depend on the chosen key, while the key
        /// combo keeps its choices. During a load, fillGrid is false because no data has been
        /// loaded yet.
        /// </summary>
        private void ResetFiltersButtonClick(bool fillGrid)
        {
            this.ResetTextBoxValue(myNameTextBox);
            this.ResetCombo(myConfigurationValueComboBox, true);
            this.ResetCombo(myConfigurationKeyComboBox, false);
            this.ResetTextBoxValue(myDescTextBox);

            _objectFilter.Reset();

            if (fillGrid)
                this.FillGrid();
        }

        private void ResetTextBoxValue(TextBox t)
        {
            t.Text = string.Empty;
        }

        /// <summary>
        /// Clears the text and the selection, and the items only when asked.
        /// </summary>
        private void ResetCombo(UIComboBox c, bool clearItems)
        {
            c.Text = string.Empty;
            c.SelectedItem = null;
            if (clearItems)
                c.Items.Clear();
        }

        #endregion

        #region State of all GUI Elements

        /// <summary>
        /// Applies the current state to the main form
        /// </summary>
        /// <param name="isGatewaySelection">True to refer to the State for the gateway selection</param>
        /// <param name="noMHZ">True so refers to the no hmz state</param>
        private void ApplyObjectState(bool isGatewaySelection, bool noMHZ)
        {
            // Enabled state is computed in three steps: the selection or normal flag, then the
            // no-MHZ flag overriding it, then, in list mode, an enabled element takes the list
            // view flag. For example, Enabled true, list mode and EnabledOnListView false gives
            // disabled.
            bool enabled;

            foreach (GUIObjectState o in _objectsState)
            {
                enabled = (isGatewaySelection ? o.EnabledOnSelectGateway : o.Enabled);
                enabled = noMHZ ? o.EnabledOnNoMHZ : enabled;
                // This parses as (enabled && list mode) ? EnabledOnListView : enabled, so the list
                // flag can only disable, never enable.
                enabled = (enabled && _viewMode == ViewMode.List ? o.EnabledOnListView : enabled);

                // Commands and tab pages also take their visibility from the state, while the two
                // views take only Enabled; elements of other types are skipped.
                if (o.Obj is UICommand)
                {
                    UICommand c = o.Obj as UICommand;
                    c.Visible = bfUtils.BoolCastInheritableBoolean(o.Visible);
                    c.Enabled = bfUtils.BoolCastInheritableBoolean(enabled);
                }
                else
                {
                    if (o.Obj is UITabPage)
                    {
                        UITabPage c = o.Obj as UITabPage;
                        c.TabVisible = o.Visible;
                        c.Enabled = enabled;
                    }
                    else
                    {
                        if (o.Obj is ListView)
                        {
                            ListView c = o.Obj as ListView;
                            c.Enabled = enabled;
                        }
                        else
                        {
                            if (o.Obj is GridEX)
                            {
                                GridEX c = o.Obj as GridEX;
                                c.Enabled = enabled;
                            }
                        }
                    }
                }
            }

            this.Refresh();
        }

        /// <summary>
        /// Applies the current state to the main form
        /// </summary>
        private void ApplyObjectState()
        {
            // Normal mode: no gateway selection and a loaded MHZ.
            this.ApplyObjectState(false, false);
        }

        /// <summary>
        /// Changes the visibility and the enable/disable state of a gui element
        /// </summary>
        /// <param name="obj">The object that has to be modified</param>
        /// <param name="visible">True for changing the visibility</param>
        /// <param name="enabledOnGatewaySelection">True if the elemnt have to be enabled in a gateway selection mode</param>
        /// <param name="enabled">True to enabled the control</param>
        private void ChangeObjectState(object obj, bool visible, bool enabledOnGatewaySelection, bool enabled)
        {
            // Changes only the stored flags of matching entries; nothing changes on screen until
            // the next ApplyObjectState.
            foreach (GUIObjectState o in _objectsState)
            {
                if (obj.Equals(o.Obj))
                {
                    o.Visible = visible;
                    o.EnabledOnSelectGateway = enabledOnGatewaySelection;
                    o.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Switches between the grid and the list visualization
        /// </summary>
        /// <param name="newMode">The requested visualization</param>
        private void SetGridViewMode(ViewMode newMode)
        {
            // A default value becomes Grid. Asking for the current mode returns at once, without
            // touching check marks or states.
            if (newMode == default(ViewMode))
                newMode = ViewMode.Grid;

            if (_viewMode == newMode)
                return;

            _viewMode = newMode;
            switch (_viewMode)
            {
                case ViewMode.Grid:
                    GridView1.Checked = Janus.Windows.UI.InheritableBoolean.True;
                    ListView1.Checked = Janus.Windows.UI.InheritableBoolean.False;
                    gridEX1.Visible = true;
                    listView.Visible = false;
                    break;
                case ViewMode.List:
                    GridView1.Checked = Janus.Windows.UI.InheritableBoolean.False;
                    ListView1.Checked = Janus.Windows.UI.InheritableBoolean.True;
                    gridEX1.Visible = false;
                    listView.Visible = true;
                    break;
            }

            // No refill is needed, because FillGrid already filled both views; only visibility,
            // check marks and states change.
            this.SetGroupButtonCheckState();
            this.ApplyObjectState();
        }
        #endregion

        #region BusTreeView

        /// <summary>
        /// Generates the Bus TreeView
        /// </summary>
        /// <param name="busGroupName"></param>
        private void GenerateBusTreeView(string busGroupName)
        {
            // An empty group name draws every linked bus group; otherwise only the group with that
            // label is drawn. The tree is fully expanded afterwards.
            try
            {
                this.treeViewBus.Nodes.Clear();
                List<Bus> buses = _br.GetBuses();

                GenerateBusTreeViewAll(buses, busGroupName);

                this.treeViewBus.ExpandAll();
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("GenerateTreeView", LocalizationContext.Exception));
            }
        }

        /// <summary>
        /// Collects the distinct group labels from _linkedBuses, then the buses of each; groups
        /// come out in the hashtable's enumeration order.
        /// </summary>
        private List<List<Bus>> GetListsOfAllBuses()
        {
            List<string> busGroups = new List<string>();

            //GetBusGroups
            foreach (DictionaryEntry item in _linkedBuses)
            {
                if (!busGroups.Contains(item.Value.ToString()))
                    busGroups.Add(item.Value.ToString());
            }

            List<List<Bus>> buses = new List<List<Bus>>();

            //for each  group of linked buses 
            foreach (string key in busGroups)
            {
                buses.Add(GetBusListFromBusGroup(key));
            }

            return buses;
        }

        /// <summary>
        /// For each group, a root node labelled with the group is added, and only the buses at the
        /// group's lowest level hang from it, each extended by AddChildNodes. For example, levels 0
        /// to 2 give root, level 0 buses, then level 1, then level 2.
        /// </summary>
        private void GenerateBusTreeViewAll(List<Bus> buses, string busGroup)
        {
            TreeNode n;
            string busGroupNameFromBusID;
            int level0 = int.MaxValue, levelMax = int.MinValue;
            int intLevel;

            List<List<Bus>> allVisibleBuses = new List<List<Bus>>();

            if (!string.IsNullOrEmpty(busGroup))
                allVisibleBuses.Add(GetBusListFromBusGroup(busGroup));
            else
                allVisibleBuses = GetListsOfAllBuses();

            foreach (List<Bus> visibleBuses in allVisibleBuses)
            {
                level0 = int.MaxValue;
                levelMax = int.MinValue;
                // Each group list must hold at least one bus; the root label is taken from its
                // first bus.
                busGroupNameFromBusID = GetBusLabelFromBusID(int.Parse(visibleBuses[0].BusId));

                n = AddRootNode(busGroupNameFromBusID, busGroupNameFromBusID);

                //Cicle to found the level limits
                foreach (Bus b in visibleBuses)
                {
                    intLevel = int.Parse(b.Level);
                    if (intLevel < level0)
                        level0 = intLevel;
                    if (intLevel > levelMax)
                        levelMax = intLevel;
                }
                TreeNode tmp;

                //Cicle to draw the TreeView
                foreach (Bus b in visibleBuses)
                {
                    // Level is compared as text with the minimum level written back as a string.
                    if (string.Compare(b.Level, level0.ToString()) == 0)
                    {
                        if (string.Compare(_linkedBuses[b.BusId].ToString(), busGroup) == 0 || string.IsNullOrEmpty(busGroup))
                        {
                            tmp = AddChildNode(n, b.BusId, b.UserDescription);
                            AddChildNodes(tmp, level0);
                        }
                    }
                }
            }
        }

        #endregion

        #region Manage Buses

        /// <summary>
        /// Initializes linked buses
        /// </summary>
        private void InitializeLinkedBuses()
        {
            // Buses whose linked bus lists give the same signature share one label; each new
            // signature gets the localized BusNamePrefix formatted with a running number starting
            // at 0. For example, two buses both giving "1.2" share the first label, and a bus
            // giving "3" gets the second.
            try
            {
                _linkedBuses = new Hashtable();
                string actualBuses = null;
                string group = null;
                int groupNumber = 0;
                Hashtable busStrings = new Hashtable();

                foreach (Bus bus in _br.GetBuses())
                {
                    actualBuses = GetGroupName(bus.BusId);
                    if (busStrings.ContainsKey(actualBuses))
                    {
                        _linkedBuses.Add(bus.BusId, busStrings[actualBuses].ToString());
                    }
                    else
                    {
                        group = string.Format(bfUtils.GetLocalizedString("BusNamePrefix", LocalizationContext.None), groupNumber++);
                        busStrings.Add(actualBuses, group);
                        _linkedBuses.Add(bus.BusId, group);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("InitializeLinkedBuses", LocalizationContext.Exception));
            }
        }

        /// <summary>
        /// Gets the name of a the linked buses of a given buses
        /// </summary>
        /// <param name="busID">the bus ID</param>
        /// <returns>the name of the buses</returns>
        private string GetGroupName(string busID)
        {
            // The signature joins the linked bus IDs with dots in the order returned; for example,
            // [4, 7, 9] gives "4.7.9", and no linked buses gives an empty string.
            try
            {
                string toReturn = string.Empty;
                foreach (Bus bus in _br.GetLinkedBuses(int.Parse(busID)))
                {
                    toReturn = toReturn + (string.Equals(toReturn, string.Empty) ? string.Empty : ".") + bus.BusId;
                }
                return toReturn;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("getGroupName", LocalizationContext.Exception), busID.ToString()), ex);
            }
        }

        /// <summary>
        /// Gets the label of the Buses the a given object
        /// </summary>
        /// <param name="BusID">object's bus id</param>
        /// <returns></returns>
        private string GetBusLabelFromBusID(int BusID)
        {
            // The ID is turned into the same string key used when the table was built.
            return _linkedBuses[BusID.ToString()].ToString();
        }

        /// <summary>
        /// Gets the list of buses that are linked to a given buses
        /// </summary>
        /// <param name="busGroup"></param>
        /// <returns></returns>
        private List<Bus> GetBusListFromBusGroup(string busGroup)
        {
            // Reverse lookup: scans every entry and collects the buses whose label equals the
            // given one.
            List<Bus> toReturn = new List<Bus>();
            foreach (DictionaryEntry key in _linkedBuses)
            {
                if (key.Value.ToString() == busGroup)
                {
                    toReturn.Add(_br.GetBus(int.Parse(key.Key.ToString())));
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Verify that the object is visible from the Gateway
        /// </summary>
        /// <param name="obj">The object that has to verifiy</param>
        /// <returns>True if the object is visible from gateway</returns>
        private bool IsObjectVisibleFromGateway(Object obj)
        {
            //if there isn't a gateway selected the list is empty else it depends on the gateway
            if (string.Compare(_gatewayObject.ObjectId, string.Empty) == 0)
                return true;

            // A gateway with an empty ObjectId makes every object visible. A null or empty child
            // list hides everything; otherwise an object is visible when its ObjectId matches a
            // child's.
            bool found = false;
            if (_gatewayChildObjects == null)
                return false;
            else
            {
                if (_gatewayChildObjects.Count == 0)
                    return false;

                found = false;
                foreach (Object o in _gatewayChildObjects)
                {
                    if (string.Compare(o.ObjectId, obj.ObjectId) == 0)
                        found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Fills the combo boxes with the filters opportunities
        /// </summary>
        private void FillKeyConfCombo()
        {
            // Items show the localized key conf description and keep the raw key as value, which
            // cb_SelectedIndexChanged uses to look up the values.
            myConfigurationKeyComboBox.Items.Clear();
            foreach (DictionaryEntry conf in _configurationList)
            {
                myConfigurationKeyComboBox.Items.Add(bfUtils.GetKeyConfDescription(conf.Key.ToString()), conf.Key);
            }
            myConfigurationKeyComboBox.Items.Sort();
        }

        /// <summary>
        /// Gets the path of the icon of a given key object
        /// </summary>
        /// <param name="keyObject">The key object</param>
        /// <param name="draggable">True for the enabled icon, false for the forbidden one</param>
        /// <param name="normal">True for the grid icon, false for the card icon</param>
        /// <returns>The path of the icon</returns>
        private string GetIconPath(string keyObject, bool draggable, bool normal)
        {
            // Chooses one of the four tables from the two flags and falls back to the matching
            // default name; for example, key "7", draggable false, normal true gives
            // _forbiddenIcons["7"] or _forbiddenDefaultIcon. Only the enabled grid case logs a
            // missing icon.
            try
            {
                object icon;
                if (draggable)
                {
                    if (normal)
                    {
                        icon = _allowedIcons[keyObject];
                        if (icon == null)
                            _BFGUILog.Log(bfUtils.GetLocalizedString("IconNotPresentForKO", LocalizationContext.Messages), keyObject, _iconZipFile);
                        return Path.Combine(_iconPath, icon == null ? _allowedDefaultIcon : icon.ToString());
                    }
                    icon = _allowedBigIcons[keyObject];
                    return Path.Combine(_iconPath, icon == null ? _allowedDefaultBigIcon : icon.ToString());
                }
                if (normal)
                {
                    icon = _forbiddenIcons[keyObject];
                    return Path.Combine(_iconPath, icon == null ? _forbiddenDefaultIcon : icon.ToString());
                }
                icon = _forbiddenBigIcons[keyObject];
                return Path.Combine(_iconPath, icon == null ? _forbiddenDefaultBigIcon : icon.ToString());
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("getIconPath", LocalizationContext.Exception), ex);
            }
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Reads the version from the current reader, which every completed load creates.
        /// </summary>
        public String getCoreVersion()
        {
            return _br.GetBabelFishCoreVersion();
        }
        public String getGUIVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.Major + "."
                                     + Assembly.GetExecutingAssembly().GetName().Version.Minor + "."
                                     + Assembly.GetExecutingAssembly().GetName().Version.Build;
        }
        /// <summary>
        /// Acts only when the form is not closed and Pin is enabled, and keeps the Pin check mark
        /// in step with TopMost.
        /// </summary>
        public void SetTopMost(bool onTop)
        {
            if (GUIState != BabelFishGUIState.Closed && Pin1.Enabled == bfUtils.BoolCastInheritableBoolean(true))
            {
                Pin1.Checked = bfUtils.BoolCastInheritableBoolean(onTop);
                this.TopMost = onTop;
                this.Refresh();
            }
        }
        /// <summary>
        /// HideForm and ShowForm record the new state only when the form is not closed.
        /// </summary>
        public void HideForm()
        {
            if (GUIState != BabelFishGUIState.Closed)
            {
                this.Hide();
                GUIState = BabelFishGUIState.OpenHidden;
            }
        }
        public void ShowForm()
        {
            if (GUIState != BabelFishGUIState.Closed)
            {
                this.Show();
                GUIState = BabelFishGUIState.OpenVisible;
            }
        }
        #endregion

        #region DragAndDrop

        #region Widget

        /// <summary>
        /// Only selected tiles whose tag marks them draggable are collected; the others are
        /// skipped, and an empty result starts no drag.
        /// </summary>
        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            try
            {
                List<Object> selectedObjects = new List<Object>();

                ListViewTag tag;
                foreach (ListViewItem lvItem in listView.SelectedItems)
                {
                    tag = lvItem.Tag as ListViewTag;
                    if (tag.Draggable)
                        selectedObjects.Add(_br.GetObject(int.Parse(tag.ObjectID)));
                }
                this.DoBFDragDrop(selectedObjects);
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("UnableDragDrop", LocalizationContext.Exception), ex);
            }
        }

        #endregion

        #region All

        /// <summary>
        /// Builds ROOT_YYYYMMDD_hhmmss.mmm.xml in the dragged-objects folder from the current local
        /// time; fields are zero-padded, so month 3 becomes "03" and millisecond 7 becomes "007".
        /// </summary>
        private string GetDraggedObjectsFileName()
        {
            DateTime now = DateTime.Now;
            string Y, M, d, h, m, s, ms;
            Y = now.Year.ToString();
            M = now.Month.ToString().PadLeft(2, '0');
            d = now.Day.ToString().PadLeft(2, '0');
            h = now.Hour.ToString().PadLeft(2, '0');
            m = now.Minute.ToString().PadLeft(2, '0');
            s = now.Second.ToString().PadLeft(2, '0');
            ms = now.Millisecond.ToString().PadLeft(3, '0');

            return Path.Combine(_draggedObjectFilePath, bfUtils.DRAGGED_OBJECTS_FILE_NAME_ROOT + "_" + Y + M + d + "_" + h + m + s + "." + ms + ".xml");
        }

        /// <summary>
        /// A null or empty selection does nothing. Otherwise the objects are written to a new file
        /// and a copy drag starts whose text payload is "1," followed by the file path.
        /// </summary>
        private void DoBFDragDrop(List<Object> selectedObjects)
        {
            if (selectedObjects == null)
                return;
            if (selectedObjects.Count <= 0)
                return;

            //Generates the file that has to be dragged 
            string fileName = this.GetDraggedObjectsFileName();

            this.WriteObjectsOnXMLFile(selectedObjects, fileName);

            //Execute the DragAndDrop

            DragDropEffects eff = this.DoDragDrop("1," + fileName, DragDropEffects.Copy);

            // When no target accepts the drop, the file is deleted; after an accepted drop it is
            // left for the receiver.
            if (eff == DragDropEffects.None)
                BTUtil.SafeDeleteFile(fileName);
        }

        #endregion

        #region GridEX
        /// <summary>
        /// Drags the selected grid rows using the same file-based payload as the list view.
        /// </summary>
        private void row_dragged(object sender, RowDragEventArgs e)
        {
            try
            {
                this.DoBFDragDrop(GetSelectedObjects(gridEX1.SelectedItems));
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("UnableDragDrop", LocalizationContext.Exception), ex);
            }
        }

        /// <summary>
        /// Takes only record rows of OBJECTSTABLE, not group headers or child conf and parameter
        /// rows, with a numeric ObjectId and Draggable true. IDs are de-duplicated because group
        /// grouping can repeat an object. No selection gives null.
        /// </summary>
        private List<Object> GetSelectedObjects(GridEXSelectedItemCollection selectedItems)
        {
            try
            {
                if (selectedItems == null)
                    return null;
                if (selectedItems.Count == 0)
                    return null;
                List<int> objectIdList = new List<int>();

                int id = 0;
                foreach (GridEXSelectedItem selItem in selectedItems)
                {
                    if (selItem.RowType == RowType.Record && selItem.Table.Caption.Equals("OBJECTSTABLE") &&
                            int.TryParse((string)selItem.GetRow().Cells["ObjectId"].Value, out id) && (bool)selItem.GetRow().Cells["Draggable"].Value && !objectIdList.Contains(id))
                    {
                        objectIdList.Add(id);
                    }
                }
                List<Object> objList = new List<Object>();
                foreach (int item in objectIdList)
                {
                    objList.Add(_br.GetObject(item));
                }
                return objList;
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(bfUtils.GetLocalizedString("getSelectedObjects", LocalizationContext.Exception));
            }

        }
        #endregion

        #region XML
        /// <summary>
        /// It writes the string of an object in an xml file
        /// </summary>
        /// <param name="obj">The object that has to be written</param>
        /// <param name="xw">The xmltextwriter used to build the xml file</param>
        private void WriteObjectOnXML(Object obj, XmlTextWriter xw)
        {
            // Writes one device element with default-valued ID attributes, wrapping an object
            // element with identity, descriptions, the nested ConfTable of Conf and KeyPar
            // entries, bus and system data, I1 and I2, and BusIn and BusOut for interfaces.
            xw.WriteStartElement("device");
            xw.WriteAttributeString("ID", bfUtils.ATTRIBUTEDEFAULTVALUEFORXML);
            xw.WriteAttributeString("DeviceCode", bfUtils.ATTRIBUTEDEFAULTVALUEFORXML);
            xw.WriteAttributeString("AID", bfUtils.ATTRIBUTEDEFAULTVALUEFORXML);

            xw.WriteStartElement("object");
            xw.WriteAttributeString("selected", "1");
            xw.WriteElementString("ID", obj.ObjectId);
            xw.WriteElementString("Type", obj.Type.ToString());
            xw.WriteElementString("KeyObject", obj.KeyObject);
            xw.WriteElementString("IDItem", obj.IDItem);
            xw.WriteElementString("DefaultDescription", obj.DefaultDescription);
            xw.WriteElementString("UserDescription", obj.UserDescription);

            xw.WriteStartElement("ConfTable");
            foreach (KeyConfObject kConf in obj.KeyConfObjectListProperty)
            {
                xw.WriteStartElement("Conf");
                xw.WriteElementString("KeyConf", kConf.KeyConf);
                xw.WriteElementString("KeyValue", kConf.KeyValue);
                foreach (KeyParObject kPar in kConf.keyParObjectListProperty.KeyParObjectListProperty)
                {
                    xw.WriteStartElement("KeyPar");
                    xw.WriteElementString("ParConf", kPar.ParConf);
                    xw.WriteElementString("ParValue", kPar.ParValue);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
            xw.WriteEndElement();


            xw.WriteElementString("ConfNumber", obj.ConfNumber.ToString());
            xw.WriteElementString("BusID", obj.BusId.ToString());
            xw.WriteElementString("BusLevel", obj.BusLevel);
            string busType;
            // Any failure looking up the bus or system type writes the default value instead of
            // stopping the file.
            try
            {
                busType = _br.GetBus(obj.BusId).Type;
            }
            catch
            {
                busType = bfUtils.ATTRIBUTEDEFAULTVALUEFORXML;
            }
            xw.WriteElementString("BusType", busType);
            xw.WriteElementString("SystemID", obj.SystemId.ToString());
            string systemType;
            try
            {
                systemType = _br.GetSystem(obj.SystemId).Type;
            }
            catch
            {
                systemType = bfUtils.ATTRIBUTEDEFAULTVALUEFORXML;
            }
            xw.WriteElementString("SystemType", systemType);
            this.WriteAttributeStringIfExist("I1", obj.I1, xw);
            this.WriteAttributeStringIfExist("I2", obj.I2, xw);
            if (obj is Interface)
            {
                Interface o2 = obj as Interface;
                xw.WriteElementString("BusIn", o2.BusIn);
                xw.WriteElementString("BusOut", o2.BusOut);
            }
            // These two end calls close the object and device elements opened at the start.
            xw.WriteEndElement();
            xw.WriteEndElement();
        }
        /// <summary>
        /// It creates an xml file containing the list of the objects that has to be dragged
        /// </summary>
        /// <param name="objects">the list of the objects</param>
        /// <param name="fileName">the file to create</param>
        private void WriteObjectsOnXMLFile(List<Object> objects, String fileName)
        {
            // Writes the root element, then the current gateway, if any, inside its own tag, then
            // each selected object; a null list writes no file. The writer is closed in finally
            // even when writing fails.
            XmlTextWriter xw = null;
            try
            {
                if (objects == null)
                    return;

                xw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
                xw.WriteStartDocument();
                xw.WriteStartElement(bfUtils.DRAGGED_XML_ROOT);
                if (_gatewayObject != null)
                {
                    xw.WriteStartElement(bfUtils.DRAGGED_XML_TAG_GATEWAY);
                    this.WriteObjectOnXML(_gatewayObject, xw);
                    xw.WriteEndElement();
                }
                foreach (Object o in objects)
                {

                    this.WriteObjectOnXML(o, xw);

                }
                xw.WriteEndElement();
                xw.Close();
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    throw ex;
                else
                    throw new BTException(string.Format(bfUtils.GetLocalizedString("WriteDragged", LocalizationContext.Exception), fileName));
            }
            finally
            {
                if (xw != null)
                    xw.Close();
            }
        }

        /// <summary>
        /// A method that write an element into the xml element
        /// </summary>
        /// <param name="name">The name of the attribute</param>
        /// <param name="value">The value of the attribute</param>
        /// <param name="xw">The xml writer</param>
        private void WriteAttributeStringIfExist(string name, string value, XmlTextWriter xw)
        {
            // Writes a child element, not an attribute, and uses the default value when the value
            // is null.
            if (value == null)
                value = bfUtils.ATTRIBUTEDEFAULTVALUEFORXML;
            xw.WriteElementString(name, value);
        }
        #endregion

        #endregion

        /// <summary>
        /// Handles the click on the bus group column of the grid, showing the related buses in the treeview
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridEX1_MouseUp(object sender, MouseEventArgs e)
        {
            // After a click on a BusGroup cell with exactly one record selected, the cell's label
            // limits the bus tree to that group and the bus tab is shown. Failures are only
            // logged, so the grid keeps working.
            try
            {
                GridEXColumn col = gridEX1.CurrentColumn;
                if (col == null)
                    return;
                if (string.Equals(col.Key, "BusGroup"))
                {
                    if (gridEX1.SelectedItems.Count == 1)
                    {
                        GridEXSelectedItem gex = gridEX1.SelectedItems[0];
                        if (gex.RowType == RowType.Record)
                        {
                            GridEXCell gc = gex.GetRow().Cells[col];
                            string txt = gc.Value.ToString();
                            this.uiTabPageBus.Enabled = true;
                            this.uiTab1.SelectedTab = uiTabPageBus;
                            this.GenerateBusTreeView(txt.Trim());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                {
                    _BFGUILog.Log("[BabelFishGUI][gridEX1_MouseUp]" + ex.Message);
                }
                else
                {
                    _BFGUILog.Log("[BabelFishGUI][gridEX1_MouseUp]" + bfUtils.GetLocalizedString("UnableCreateTreeView", LocalizationContext.Exception));
                }
            }
        }

        /// <summary>
        /// Handle the selection of a gateway from the combobox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelezionaGateway_Click(object sender, EventArgs e)
        {
            // Finishes step mode: the chosen ObjectId becomes the gateway, its children restrict
            // the visible objects, and the grid is filled and returned to normal states. With
            // nothing chosen, a warning is shown.
            try
            {
                if (cbSelGateway.SelectedValue != null)
                {
                    int gatewayID = int.Parse(cbSelGateway.SelectedValue.ToString());
                    _gatewayObject = _br.GetObject(gatewayID);
                    _gatewayChildObjects = GetGatewayChildObjects(_gatewayObject);

                    //popola l'array
                    this.SetVisibleAndHiddenObjects();

                    this.FillGrid();
                    this.ApplyObjectState();
                    this.uiTab1.SelectedTab = uiTabPageBus;
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(this, bfUtils.GetLocalizedString("SelectGateway", LocalizationContext.Messages), "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                if (ex is BTException)
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                else
                    throw new BTException(bfUtils.GetLocalizedString("GatewaySelection", LocalizationContext.Exception));
            }
        }

        /// <summary>
        /// Fills the key conf value box with the list of values for a given key conf on the key conf combo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The value combo is emptied before checking the selection, so clearing the key also
            // clears the values.
            myConfigurationValueComboBox.SelectedItem = null;
            myConfigurationValueComboBox.Items.Clear();

            if (myConfigurationKeyComboBox.SelectedItem == null)
                return;

            string key = myConfigurationKeyComboBox.SelectedItem.Value.ToString();
            string values = _configurationList[key].ToString();
            // For example, the stored text "A|B|" gives items A, B and the localized EmptyString
            // label, which keeps an empty value as its item value.
            string[] valuesSplitted = values.Split('|');

            foreach (string item in valuesSplitted)
                myConfigurationValueComboBox.Items.Add(string.Equals(item, string.Empty) ? bfUtils.GetLocalizedString("EmptyString", LocalizationContext.None) : item, item);

            myConfigurationValueComboBox.Items.Sort();
        }


        /// <summary>
        /// The caller is notified first, then the icon folder, images, grid, form, theme parser and
        /// theme folder are released, and garbage collection with finalizers is run.
        /// </summary>
        private void BabelFishGUI_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_formClosedHandler != null)
                _formClosedHandler();
            if (Directory.Exists(_iconPath))
                BTUtil.SafeDeleteDirectory(_iconPath);
            GUIState = BabelFishGUIState.Closed;
            bfUtils.SafeDisposeImages(_iconPath);
            gridEX1.Dispose();
            gridEX1 = null;
            this.Dispose();
            Tp.Dispose();
            if (Directory.Exists(_templateTempFolder))
                BTUtil.SafeDeleteDirectory(_templateTempFolder);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            // Runs once a second; the localized timeFormat gets day, month, year, hour and minute
            // as arguments 0 to 4, with all but the year padded to two digits, so 5 becomes "05".
            uiStatusBar1.Panels[0].Text = string.Format(bfUtils.GetLocalizedString("timeFormat", LocalizationContext.None), now.Day.ToString().PadLeft(2, '0'), now.Month.ToString().PadLeft(2, '0'), now.Year, now.Hour.ToString().PadLeft(2, '0'), now.Minute.ToString().PadLeft(2, '0'));
        }

        /// <summary>
        /// Raised when the form has been closed, so that the calling program can react to it
        /// </summary>
        public event BabelfishFormClosedEventHandler FormGUIClosedEvent
        {
            // Synchronized accessors lock the instance, so subscriptions from several threads are
            // not lost while the delegate is combined or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _formClosedHandler += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _formClosedHandler -= value; }
        }
    }
}
