/*
 * GridEX.cs - a small stand-in for the Janus GridEX control (a commercial third-party grid), written
 * from the calls the reader GUI makes (BabelFishGUI.cs, ClassesSupporto.cs) on a plain DataGridView.
 * It is not the vendor's code: only the members the GUI uses exist, and the cosmetic ones only keep
 * their value. The grid is unbound: it reads a DataTable and the DataSet relations below it, and
 * builds its own rows (group rows, records, child records) whenever something changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    // Enumerations the designer code and the form use; most only name the value they set.

    /// <summary>A boolean that may also inherit its value.</summary>
    public enum InheritableBoolean { Default, True, False }

    /// <summary>Border of the grid.</summary>
    public enum BorderStyle { None }

    /// <summary>Grid lines in card view.</summary>
    public enum CardViewGridlines { FieldsOnly }

    /// <summary>How columns are sized to their content.</summary>
    public enum ColumnAutoSizeMode { AllCellsAndHeader }

    /// <summary>Colour scheme of the Office 2007 look.</summary>
    public enum Office2007ColorScheme { Blue }

    /// <summary>How rows can be selected.</summary>
    public enum SelectionMode { MultipleSelection }

    /// <summary>Look of the grid.</summary>
    public enum VisualStyle { Office2007 }

    /// <summary>How records are laid out: one row a record.</summary>
    public enum View { TableView }

    /// <summary>Sort glyph shown in a column header.</summary>
    public enum SortIndicator { None, Ascending, Descending }

    /// <summary>Order of a sort key.</summary>
    public enum SortOrder { Ascending, Descending }

    /// <summary>A three-state font flag; Empty inherits.</summary>
    public enum TriState { Empty, True, False }

    /// <summary>Texts the grid shows by itself.</summary>
    public enum GridEXBuiltInText { GroupByBoxInformation }

    /// <summary>Kind of a grid row: a data record or a group row.</summary>
    public enum RowType { Record, GroupHeader }

    /// <summary>Handler of RowDoubleClick.</summary>
    public delegate void RowActionEventHandler(object sender, RowActionEventArgs e);

    /// <summary>Handler of RowDrag.</summary>
    public delegate void RowDragEventHandler(object sender, RowDragEventArgs e);

    /// <summary>Arguments of an action on a row.</summary>
    public class RowActionEventArgs : EventArgs
    {
        internal RowActionEventArgs(GridEXRow row)
        {
            this.Row = row;
        }

        /// <summary>The row acted on.</summary>
        public GridEXRow Row { get; private set; }
    }

    /// <summary>Arguments of a row drag.</summary>
    public class RowDragEventArgs : EventArgs
    {
        internal RowDragEventArgs(GridEXRow row)
        {
            this.Row = row;
        }

        /// <summary>The row the drag started from.</summary>
        public GridEXRow Row { get; private set; }
    }

    /// <summary>
    /// A list the grid fills; the base of its collections.
    /// </summary>
    public class GridEXList<T> : IEnumerable<T>
    {
        internal readonly List<T> Items = new List<T>();

        /// <summary>Number of items.</summary>
        public int Count
        {
            get { return this.Items.Count; }
        }

        /// <summary>Item at a position.</summary>
        public T this[int index]
        {
            get { return this.Items[index]; }
        }

        /// <summary>Enumerates the items.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }

    /// <summary>Colours and font flags of a grid part; a change re-renders the grid.</summary>
    public class GridEXFormatStyle
    {
        private Color backColor;
        private Color foreColor;
        private TriState fontBold;
        private TriState fontItalic;
        private TriState fontUnderline;
        private readonly Action changed;

        internal GridEXFormatStyle(Action changed)
        {
            this.changed = changed;
        }

        /// <summary>Background colour.</summary>
        public Color BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; this.Changed(); }
        }

        /// <summary>Text colour (Empty inherits).</summary>
        public Color ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; this.Changed(); }
        }

        /// <summary>Bold text.</summary>
        public TriState FontBold
        {
            get { return this.fontBold; }
            set { this.fontBold = value; this.Changed(); }
        }

        /// <summary>Italic text.</summary>
        public TriState FontItalic
        {
            get { return this.fontItalic; }
            set { this.fontItalic = value; this.Changed(); }
        }

        /// <summary>Underlined text.</summary>
        public TriState FontUnderline
        {
            get { return this.fontUnderline; }
            set { this.fontUnderline = value; this.Changed(); }
        }

        /// <summary>Transparency (stored only).</summary>
        public int Alpha { get; set; }

        internal FontStyle FontStyle
        {
            get
            {
                return (this.fontBold == TriState.True ? FontStyle.Bold : FontStyle.Regular) |
                    (this.fontItalic == TriState.True ? FontStyle.Italic : FontStyle.Regular) |
                    (this.fontUnderline == TriState.True ? FontStyle.Underline : FontStyle.Regular);
            }
        }

        private void Changed()
        {
            if (this.changed != null)
                this.changed();
        }
    }

    /// <summary>A column of a grid table, made from a DataColumn.</summary>
    public class GridEXColumn
    {
        private readonly GridEXTable table;
        private string caption;
        private bool visible = true;
        private string cellToolTipText;
        private SortIndicator sortIndicator;

        internal GridEXColumn(GridEXTable table, DataColumn column)
        {
            this.table = table;
            this.Key = column.ColumnName;
            this.caption = column.ColumnName;
            this.IsImage = typeof(Image).IsAssignableFrom(column.DataType);
            this.CellStyle = new GridEXFormatStyle(this.Changed);
            this.HeaderStyle = new GridEXFormatStyle(this.Changed);
        }

        /// <summary>The column's key: the DataColumn's name.</summary>
        public string Key { get; private set; }

        /// <summary>Header text.</summary>
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; this.Changed(); }
        }

        /// <summary>Whether the column is shown.</summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; this.Changed(); }
        }

        /// <summary>Tooltip of the column's cells.</summary>
        public string CellToolTipText
        {
            get { return this.cellToolTipText; }
            set { this.cellToolTipText = value; this.Changed(); }
        }

        /// <summary>Sort glyph shown in the header.</summary>
        public SortIndicator SortIndicator
        {
            get { return this.sortIndicator; }
            set { this.sortIndicator = value; this.Changed(); }
        }

        /// <summary>Style of the column's cells.</summary>
        public GridEXFormatStyle CellStyle { get; private set; }

        /// <summary>Style of the column's header.</summary>
        public GridEXFormatStyle HeaderStyle { get; private set; }

        internal bool IsImage { get; private set; }

        private void Changed()
        {
            this.table.Owner.RequestRender();
        }
    }

    /// <summary>The columns of a table.</summary>
    public class GridEXColumnCollection : GridEXList<GridEXColumn>
    {
        /// <summary>The column with that key, or null.</summary>
        public GridEXColumn this[string key]
        {
            get { return this.Items.FirstOrDefault(c => c.Key == key); }
        }
    }

    /// <summary>A grouping level of the root table.</summary>
    public class GridEXGroup
    {
        internal GridEXGroup(GridEXColumn column)
        {
            this.Column = column;
        }

        /// <summary>The column grouped by.</summary>
        public GridEXColumn Column { get; private set; }
    }

    /// <summary>The grouping levels of a table, outermost first.</summary>
    public class GridEXGroupCollection : GridEXList<GridEXGroup>
    {
        private readonly GridEXTable table;

        internal GridEXGroupCollection(GridEXTable table)
        {
            this.table = table;
        }

        /// <summary>Adds a grouping level by the column with that key.</summary>
        public GridEXGroup Add(string key)
        {
            GridEXColumn column = this.table.Columns[key];
            if (column == null)
                throw new ArgumentException("No column with key " + key, "key");
            GridEXGroup group = new GridEXGroup(column);
            this.Items.Add(group);
            this.table.Owner.RequestRender();
            return group;
        }

        /// <summary>Removes every grouping level.</summary>
        public void Clear()
        {
            this.Items.Clear();
            this.table.Owner.RequestRender();
        }
    }

    /// <summary>A sort key: a column and an order.</summary>
    public class GridEXSortKey
    {
        internal GridEXSortKey(GridEXColumn column, SortOrder order)
        {
            this.Column = column;
            this.SortOrder = order;
        }

        /// <summary>The column sorted by.</summary>
        public GridEXColumn Column { get; set; }

        /// <summary>The order.</summary>
        public SortOrder SortOrder { get; set; }
    }

    /// <summary>A table of the grid's structure, made from a DataTable.</summary>
    public class GridEXTable
    {
        internal GridEXTable(GridEX owner, DataTable table, DataRelation relation, bool hierarchical)
        {
            this.Owner = owner;
            this.DataTable = table;
            this.Relation = relation;
            this.Key = table.TableName;
            this.Caption = table.TableName;
            this.Columns = new GridEXColumnCollection();
            this.ChildTables = new GridEXList<GridEXTable>();
            this.Groups = new GridEXGroupCollection(this);
            this.SortKeys = new GridEXList<GridEXSortKey>();
            foreach (DataColumn column in table.Columns)
                this.Columns.Items.Add(new GridEXColumn(this, column));
            if (hierarchical)
            {
                foreach (DataRelation child in table.ChildRelations)
                    this.ChildTables.Items.Add(new GridEXTable(owner, child.ChildTable, child, true));
            }
        }

        /// <summary>The table's key: the DataTable's name.</summary>
        public string Key { get; private set; }

        /// <summary>The table's caption (the DataTable's name).</summary>
        public string Caption { get; set; }

        /// <summary>The table's columns, in DataTable order.</summary>
        public GridEXColumnCollection Columns { get; private set; }

        /// <summary>Tables of the rows related below this one's.</summary>
        public GridEXList<GridEXTable> ChildTables { get; private set; }

        /// <summary>Grouping levels.</summary>
        public GridEXGroupCollection Groups { get; private set; }

        /// <summary>Sort keys, most significant first.</summary>
        public GridEXList<GridEXSortKey> SortKeys { get; private set; }

        internal GridEX Owner { get; private set; }

        internal DataTable DataTable { get; private set; }

        internal DataRelation Relation { get; private set; }
    }

    /// <summary>A cell of a row.</summary>
    public class GridEXCell
    {
        internal GridEXCell(object value)
        {
            this.Value = value;
        }

        /// <summary>The DataRow's value.</summary>
        public object Value { get; private set; }
    }

    /// <summary>The cells of a row, by column.</summary>
    public class GridEXCellCollection
    {
        private readonly GridEXRow row;

        internal GridEXCellCollection(GridEXRow row)
        {
            this.row = row;
        }

        /// <summary>The cell of the column with that key.</summary>
        public GridEXCell this[string key]
        {
            get { return new GridEXCell(this.row.DataRow != null ? this.row.DataRow[key] : null); }
        }

        /// <summary>The cell of that column.</summary>
        public GridEXCell this[GridEXColumn column]
        {
            get { return this[column.Key]; }
        }
    }

    /// <summary>A row of the grid: a group row or a record (root or child).</summary>
    public class GridEXRow
    {
        internal readonly List<GridEXRow> Rows = new List<GridEXRow>();

        internal GridEXRow(GridEX owner, RowType type, GridEXTable table, DataRow row, int level, object stateKey)
        {
            this.Owner = owner;
            this.RowType = type;
            this.Table = table;
            this.DataRow = row;
            this.Level = level;
            this.StateKey = stateKey;
            this.Cells = new GridEXCellCollection(this);
        }

        /// <summary>Number of rows directly under this one.</summary>
        public int Children
        {
            get { return this.Rows.Count; }
        }

        /// <summary>Whether the rows under this one are shown; setting it re-renders the grid.</summary>
        public bool Expanded
        {
            get { return this.Owner.IsExpanded(this); }
            set { this.Owner.SetExpanded(this, value); }
        }

        /// <summary>The row's cells.</summary>
        public GridEXCellCollection Cells { get; private set; }

        internal GridEX Owner { get; private set; }

        internal RowType RowType { get; private set; }

        internal GridEXTable Table { get; private set; }

        internal DataRow DataRow { get; private set; }

        internal int Level { get; private set; }

        internal object StateKey { get; private set; }

        internal string GroupText { get; set; }
    }

    /// <summary>A selected row.</summary>
    public class GridEXSelectedItem
    {
        private readonly GridEXRow row;

        internal GridEXSelectedItem(GridEXRow row)
        {
            this.row = row;
        }

        /// <summary>Kind of the row.</summary>
        public RowType RowType
        {
            get { return this.row.RowType; }
        }

        /// <summary>The table the row comes from.</summary>
        public GridEXTable Table
        {
            get { return this.row.Table; }
        }

        /// <summary>The selected row.</summary>
        public GridEXRow GetRow()
        {
            return this.row;
        }
    }

    /// <summary>The selected rows, top to bottom.</summary>
    public class GridEXSelectedItemCollection : GridEXList<GridEXSelectedItem>
    {
    }

    /// <summary>The texts the grid shows by itself (stored only).</summary>
    public class GridEXBuiltInTextList
    {
        private readonly Dictionary<GridEXBuiltInText, string> texts = new Dictionary<GridEXBuiltInText, string>();

        /// <summary>The text of that kind.</summary>
        public string this[GridEXBuiltInText kind]
        {
            get { return this.texts.ContainsKey(kind) ? this.texts[kind] : string.Empty; }
            set { this.texts[kind] = value; }
        }
    }

    /// <summary>
    /// The grid: shows a DataTable's rows grouped, sorted and with their related child rows.
    /// </summary>
    public class GridEX : DataGridView
    {
        private const int Indent = 16;
        private static readonly Color GroupBackColor = Color.FromArgb(221, 231, 245);
        private static readonly Color ChildBackColor = Color.FromArgb(246, 248, 252);

        private readonly HashSet<DataRow> expandedRows = new HashSet<DataRow>();
        private readonly HashSet<string> collapsedGroups = new HashSet<string>();
        private readonly Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
        private readonly ToolTip toolTip = new ToolTip { ShowAlways = true };
        private object dataSource;
        private bool dirty;
        private bool renderPosted;
        private GridEXRow dragRow;
        private Rectangle dragBox;
        private int pendingRow = -1;
        private BorderStyle borderStyle;

        /// <summary>Creates an empty grid.</summary>
        public GridEX()
        {
            base.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            base.MultiSelect = true;
            base.ReadOnly = true;
            base.AllowUserToAddRows = false;
            base.AllowUserToDeleteRows = false;
            base.AllowUserToResizeRows = false;
            base.AllowUserToOrderColumns = false;
            base.RowHeadersVisible = false;
            base.ShowCellToolTips = false;
            base.BackgroundColor = Color.White;
            base.GridColor = Color.FromArgb(208, 215, 229);
            base.DefaultCellStyle.BackColor = Color.White;
            base.DefaultCellStyle.ForeColor = Color.Black;
            base.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255, 226, 148);
            base.DefaultCellStyle.SelectionForeColor = Color.Black;
            this.CardCaptionFormatStyle = new GridEXFormatStyle(null);
            this.CardColumnHeaderFormatStyle = new GridEXFormatStyle(null);
            this.BuiltInTexts = new GridEXBuiltInTextList();
        }

        /// <summary>Raised on a double click on a row.</summary>
        public event RowActionEventHandler RowDoubleClick;

        /// <summary>Raised after a header click has set the sort keys, before the rows are sorted.</summary>
        public event EventHandler SortKeysChanged;

        /// <summary>Raised when the mouse drags from a selected record.</summary>
        public event RowDragEventHandler RowDrag;

        /// <summary>Whether columns can be dragged (stored only).</summary>
        public bool AllowColumnDrag { get; set; }

        /// <summary>Whether cells can be edited (stored only: the grid is read-only).</summary>
        public InheritableBoolean AllowEdit { get; set; }

        /// <summary>Border of the grid.</summary>
        public new BorderStyle BorderStyle
        {
            get { return this.borderStyle; }
            set
            {
                this.borderStyle = value;
                base.BorderStyle = System.Windows.Forms.BorderStyle.None;
            }
        }

        /// <summary>Card caption style (stored only).</summary>
        public GridEXFormatStyle CardCaptionFormatStyle { get; private set; }

        /// <summary>Card column header style (stored only).</summary>
        public GridEXFormatStyle CardColumnHeaderFormatStyle { get; private set; }

        /// <summary>Space between cards (stored only).</summary>
        public int CardSpacing { get; set; }

        /// <summary>Card grid lines (stored only).</summary>
        public CardViewGridlines CardViewGridlines { get; set; }

        /// <summary>Column sizing (columns always fit their cells and header).</summary>
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }

        /// <summary>Whether the group-by box shows (stored only).</summary>
        public bool GroupByBoxVisible { get; set; }

        /// <summary>Whether child tables show (stored only; RetrieveStructure decides).</summary>
        public bool Hierarchical { get; set; }

        /// <summary>Colour scheme (stored only).</summary>
        public Office2007ColorScheme Office2007ColorScheme { get; set; }

        /// <summary>Scroll bar width (stored only).</summary>
        public int ScrollBarWidth { get; set; }

        /// <summary>Selection mode (stored only: several full rows can be selected).</summary>
        public new SelectionMode SelectionMode { get; set; }

        /// <summary>Tree line colour (stored only).</summary>
        public Color TreeLineColor { get; set; }

        /// <summary>Look (stored only).</summary>
        public VisualStyle VisualStyle { get; set; }

        /// <summary>Layout of the records.</summary>
        public View View { get; set; }

        /// <summary>Texts the grid shows by itself.</summary>
        public GridEXBuiltInTextList BuiltInTexts { get; private set; }

        /// <summary>The grid's background, behind the rows.</summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                base.BackgroundColor = value;
            }
        }

        /// <summary>The DataTable shown.</summary>
        public new object DataSource
        {
            get { return this.dataSource; }
            set
            {
                this.dataSource = value;
                this.ResetState();
            }
        }

        /// <summary>The structure of the DataSource (null until RetrieveStructure).</summary>
        public GridEXTable RootTable { get; private set; }

        /// <summary>The column of the cell last clicked, or null.</summary>
        public GridEXColumn CurrentColumn { get; private set; }

        /// <summary>The selected rows, top to bottom.</summary>
        public GridEXSelectedItemCollection SelectedItems
        {
            get
            {
                GridEXSelectedItemCollection items = new GridEXSelectedItemCollection();
                foreach (DataGridViewRow row in base.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index))
                    items.Items.Add(new GridEXSelectedItem((GridEXRow)row.Tag));
                return items;
            }
        }

        /// <summary>Builds RootTable (and its child tables when hierarchical) from the DataSource.</summary>
        public void RetrieveStructure(bool hierarchical)
        {
            DataTable table = this.dataSource as DataTable;
            this.RootTable = table == null ? null : new GridEXTable(this, table, null, hierarchical);
            this.ResetState();
        }

        /// <summary>Drops RootTable and its child tables.</summary>
        public void ClearStructure()
        {
            this.RootTable = null;
            this.ResetState();
            this.Render();
        }

        /// <summary>Expands every record and the records under it.</summary>
        public void ExpandRecords()
        {
            if (this.RootTable != null)
                this.SetRowsExpanded(this.RootTable, this.RootTable.DataTable.Rows.Cast<DataRow>(), true);
            this.RequestRender();
        }

        /// <summary>Collapses every record (group rows stay as they are).</summary>
        public void CollapseRecords()
        {
            this.expandedRows.Clear();
            this.RequestRender();
        }

        /// <summary>Scrolls so that the row at that position is shown.</summary>
        public void EnsureVisible(int rowPosition)
        {
            this.RenderIfDirty();
            if (this.IsHandleCreated && rowPosition >= 0 && rowPosition < base.Rows.Count && !base.Rows[rowPosition].Displayed)
                base.FirstDisplayedScrollingRowIndex = rowPosition;
        }

        /// <summary>Renders pending changes, then repaints.</summary>
        public override void Refresh()
        {
            this.RenderIfDirty();
            base.Refresh();
        }

        internal bool IsExpanded(GridEXRow row)
        {
            if (row.RowType == RowType.GroupHeader)
                return !this.collapsedGroups.Contains((string)row.StateKey);
            return this.expandedRows.Contains(row.DataRow);
        }

        internal void SetExpanded(GridEXRow row, bool expanded)
        {
            if (row.RowType == RowType.GroupHeader)
            {
                if (expanded)
                    this.collapsedGroups.Remove((string)row.StateKey);
                else
                    this.collapsedGroups.Add((string)row.StateKey);
            }
            else
            {
                this.SetRowsExpanded(row.Table, new DataRow[] { row.DataRow }, expanded);
            }
            this.Render();
        }

        internal void RequestRender()
        {
            this.dirty = true;
            if (this.IsHandleCreated && !this.renderPosted)
            {
                this.renderPosted = true;
                this.BeginInvoke((MethodInvoker)delegate
                {
                    this.renderPosted = false;
                    this.RenderIfDirty();
                });
            }
        }

        /// <summary>Renders what changed before the handle existed.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (this.dirty)
                this.RequestRender();
        }

        /// <summary>Forgets the fonts made from the old one (the columns still hold them) and re-renders.</summary>
        protected override void OnFontChanged(EventArgs e)
        {
            this.fonts.Clear();
            base.OnFontChanged(e);
            this.RequestRender();
        }

        private void ResetState()
        {
            this.expandedRows.Clear();
            this.collapsedGroups.Clear();
            this.CurrentColumn = null;
            this.RequestRender();
        }

        private void SetRowsExpanded(GridEXTable table, IEnumerable<DataRow> rows, bool expanded)
        {
            foreach (DataRow row in rows)
            {
                if (expanded)
                    this.expandedRows.Add(row);
                else
                    this.expandedRows.Remove(row);
                foreach (GridEXTable child in table.ChildTables)
                    this.SetRowsExpanded(child, row.GetChildRows(child.Relation), expanded);
            }
        }

        private void RenderIfDirty()
        {
            if (this.dirty && !this.IsDisposed)
                this.Render();
        }

        // Rebuilds the display: one DataGridView column per visible root column after a tree column,
        // one DataGridView row per shown group row, record and child record.
        private void Render()
        {
            this.dirty = false;
            HashSet<object> selected = new HashSet<object>();
            foreach (DataGridViewRow row in base.SelectedRows)
                selected.Add(((GridEXRow)row.Tag).StateKey);
            int firstShown = this.IsHandleCreated && base.Rows.Count > 0 ? base.FirstDisplayedScrollingRowIndex : -1;
            this.dragRow = null;
            this.pendingRow = -1;
            base.Rows.Clear();
            base.Columns.Clear();
            if (this.RootTable == null)
                return;

            DataGridViewTextBoxColumn tree = new DataGridViewTextBoxColumn();
            tree.SortMode = DataGridViewColumnSortMode.NotSortable;
            tree.Resizable = DataGridViewTriState.False;
            base.Columns.Add(tree);
            int firstText = -1;
            foreach (GridEXColumn col in this.RootTable.Columns.Where(c => c.Visible))
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.Tag = col;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderText = col.Caption + (col.SortIndicator == SortIndicator.Ascending ? " \u25B2" : col.SortIndicator == SortIndicator.Descending ? " \u25BC" : "");
                if (col.HeaderStyle.FontBold == TriState.True)
                    column.HeaderCell.Style.Font = this.StyledFont(FontStyle.Bold);
                if (!col.CellStyle.ForeColor.IsEmpty)
                    column.DefaultCellStyle.ForeColor = col.CellStyle.ForeColor;
                if (col.CellStyle.FontStyle != FontStyle.Regular)
                    column.DefaultCellStyle.Font = this.StyledFont(col.CellStyle.FontStyle);
                int index = base.Columns.Add(column);
                if (firstText < 0 && !col.IsImage)
                    firstText = index;
            }

            List<GridEXRow> shown = new List<GridEXRow>();
            foreach (GridEXRow node in this.BuildTree())
                this.Flatten(node, shown);
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            int maxLevel = 0;
            int[] minWidths = new int[base.Columns.Count];
            foreach (GridEXRow node in shown)
            {
                maxLevel = Math.Max(maxLevel, node.Level);
                object[] values = new object[base.Columns.Count];
                List<GridEXColumn> childColumns = null;
                int start = 0;
                if (node.RowType == RowType.GroupHeader)
                    values[0] = node.GroupText;  // the row holds the text it shows (painted across it)
                else if (node.RowType == RowType.Record && node.Table == this.RootTable)
                {
                    for (int c = 1; c < values.Length; c++)
                    {
                        GridEXColumn col = (GridEXColumn)base.Columns[c].Tag;
                        object value = node.DataRow[col.Key];
                        if (col.IsImage)
                            minWidths[c] = Math.Max(minWidths[c], value is Image ? ((Image)value).Width + 8 : 0);
                        else
                            values[c] = Convert.ToString(value);
                    }
                }
                else if (node.RowType == RowType.Record)
                {
                    childColumns = node.Table.Columns.Where(c => c.Visible).ToList();
                    start = Math.Max(1, Math.Min(firstText < 0 ? 1 : firstText, values.Length - childColumns.Count));
                    for (int j = 0; j < childColumns.Count && start + j < values.Length; j++)
                        values[start + j] = childColumns[j].Caption + ": " + Convert.ToString(node.DataRow[childColumns[j].Key]);
                }
                DataGridViewRow row = new DataGridViewRow();
                row.CreateCells(this, values);
                row.Tag = node;
                rows.Add(row);
                if (node.RowType == RowType.GroupHeader)
                {
                    row.DefaultCellStyle.BackColor = GroupBackColor;
                }
                else if (childColumns != null)
                {
                    row.DefaultCellStyle.BackColor = ChildBackColor;
                    row.DefaultCellStyle.ForeColor = Color.FromArgb(64, 64, 64);
                    row.DefaultCellStyle.Font = this.StyledFont(FontStyle.Regular);
                    for (int j = 0; j < childColumns.Count && start + j < values.Length; j++)
                        row.Cells[start + j].Tag = childColumns[j];
                    // Mono's auto-size ignores the padding that indents the first text: measure it here.
                    int padding = (node.Level - this.RootTable.Groups.Count) * Indent;
                    row.Cells[start].Style.Padding = new Padding(padding, 0, 0, 0);
                    minWidths[start] = Math.Max(minWidths[start], padding + TextRenderer.MeasureText((string)values[start], this.Font).Width + 8);
                }
            }
            base.Rows.AddRange(rows.ToArray());

            base.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            tree.Width = (maxLevel + 1) * Indent + 6;
            for (int c = 1; c < base.Columns.Count; c++)
                base.Columns[c].Width = Math.Max(base.Columns[c].Width, minWidths[c]);
            base.ClearSelection();
            foreach (DataGridViewRow row in base.Rows)
                row.Selected = selected.Contains(((GridEXRow)row.Tag).StateKey);
            if (firstShown > 0 && firstShown < base.Rows.Count)
                base.FirstDisplayedScrollingRowIndex = firstShown;
        }

        private void Flatten(GridEXRow node, List<GridEXRow> shown)
        {
            shown.Add(node);
            if (node.Rows.Count > 0 && this.IsExpanded(node))
            {
                foreach (GridEXRow child in node.Rows)
                    this.Flatten(child, shown);
            }
        }

        // The root records sorted by the sort keys, under one group row a value of each grouping level.
        private List<GridEXRow> BuildTree()
        {
            IEnumerable<DataRow> records = this.RootTable.DataTable.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
            IOrderedEnumerable<DataRow> sorted = null;
            foreach (GridEXSortKey key in this.RootTable.SortKeys)
            {
                string name = key.Column.Key;
                Comparer<DataRow> comparer = Comparer<DataRow>.Create((a, b) => CompareValues(a[name], b[name]));
                if (sorted == null)
                    sorted = key.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending ? records.OrderBy(r => r, comparer) : records.OrderByDescending(r => r, comparer);
                else
                    sorted = key.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending ? sorted.ThenBy(r => r, comparer) : sorted.ThenByDescending(r => r, comparer);
            }
            return this.BuildLevel((sorted ?? records).ToList(), 0, string.Empty);
        }

        private List<GridEXRow> BuildLevel(List<DataRow> records, int groupIndex, string path)
        {
            List<GridEXRow> nodes = new List<GridEXRow>();
            if (groupIndex == this.RootTable.Groups.Count)
            {
                foreach (DataRow record in records)
                    nodes.Add(this.BuildRecord(this.RootTable, record, groupIndex, path));
                return nodes;
            }
            GridEXColumn column = this.RootTable.Groups[groupIndex].Column;
            Comparer<DataRow> comparer = Comparer<DataRow>.Create((a, b) => CompareValues(a[column.Key], b[column.Key]));
            List<DataRow> byValue = records.OrderBy(r => r, comparer).ToList();
            for (int i = 0; i < byValue.Count;)
            {
                List<DataRow> part = byValue.Skip(i).TakeWhile(r => comparer.Compare(r, byValue[i]) == 0).ToList();
                string value = Convert.ToString(byValue[i][column.Key]);
                string groupPath = path + "\n" + column.Key + "\t" + value;
                GridEXRow group = new GridEXRow(this, RowType.GroupHeader, this.RootTable, null, groupIndex, groupPath);
                group.GroupText = column.Caption + ": " + value + " (" + part.Count + ")";
                group.Rows.AddRange(this.BuildLevel(part, groupIndex + 1, groupPath));
                nodes.Add(group);
                i += part.Count;
            }
            return nodes;
        }

        private GridEXRow BuildRecord(GridEXTable table, DataRow record, int level, object parentKey)
        {
            GridEXRow node = new GridEXRow(this, RowType.Record, table, record, level, Tuple.Create(parentKey, record));
            foreach (GridEXTable child in table.ChildTables)
            {
                foreach (DataRow childRecord in record.GetChildRows(child.Relation))
                    node.Rows.Add(this.BuildRecord(child, childRecord, level + 1, node.StateKey));
            }
            return node;
        }

        private static int CompareValues(object a, object b)
        {
            if (a != null && b != null && a.GetType() == b.GetType() && a is IComparable)
                return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
        }

        private Font StyledFont(FontStyle style)
        {
            Font font;
            if (!this.fonts.TryGetValue(style, out font))
            {
                font = new Font(this.Font, style);
                this.fonts[style] = font;
            }
            return font;
        }

        private GridEXColumn ColumnAt(int rowIndex, int columnIndex)
        {
            GridEXRow node = (GridEXRow)base.Rows[rowIndex].Tag;
            if (node.RowType == RowType.GroupHeader)
                return null;
            if (node.Table == this.RootTable)
                return base.Columns[columnIndex].Tag as GridEXColumn;
            return base.Rows[rowIndex].Cells[columnIndex].Tag as GridEXColumn;
        }

        /// <summary>Paints group rows as one band, the tree column's expand boxes and the image cells.</summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.Handled)
                return;
            GridEXRow node = (GridEXRow)base.Rows[e.RowIndex].Tag;
            GridEXColumn col = base.Columns[e.ColumnIndex].Tag as GridEXColumn;
            bool group = node.RowType == RowType.GroupHeader;
            bool image = !group && node.Table == this.RootTable && col != null && col.IsImage;
            if (!group && !image && e.ColumnIndex != 0)
                return;
            Rectangle bounds = e.CellBounds;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            using (SolidBrush back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
            {
                e.Graphics.FillRectangle(back, bounds);
            }
            using (Pen line = new Pen(base.GridColor))
            {
                e.Graphics.DrawLine(line, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                if (!group)
                    e.Graphics.DrawLine(line, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
            if (e.ColumnIndex == 0 && !group && node.Rows.Count > 0)
                DrawExpandBox(e.Graphics, bounds.Left + node.Level * Indent + 4, bounds, this.IsExpanded(node));
            Image picture = image ? node.DataRow[col.Key] as Image : null;
            if (picture != null)
            {
                int height = Math.Min(picture.Height, bounds.Height - 2);
                int width = picture.Width * height / Math.Max(1, picture.Height);
                e.Graphics.DrawImage(picture, new Rectangle(bounds.Left + 4, bounds.Top + (bounds.Height - height) / 2, width, height));
            }
            e.Handled = true;
        }

        /// <summary>Writes a group row's text across the row.</summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            GridEXRow node = (GridEXRow)base.Rows[e.RowIndex].Tag;
            if (node.RowType != RowType.GroupHeader)
                return;
            Rectangle bounds = e.RowBounds;
            int x = bounds.Left + node.Level * Indent + 4;
            DrawExpandBox(e.Graphics, x, bounds, this.IsExpanded(node));
            Rectangle text = new Rectangle(x + 14, bounds.Top, Math.Max(0, bounds.Right - x - 14), bounds.Height);
            TextRenderer.DrawText(e.Graphics, node.GroupText, this.StyledFont(FontStyle.Bold), text, Color.FromArgb(21, 66, 139),
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
        }

        private static void DrawExpandBox(Graphics g, int x, Rectangle bounds, bool expanded)
        {
            int y = bounds.Top + (bounds.Height - 9) / 2;
            g.FillRectangle(Brushes.White, x, y, 8, 8);
            g.DrawRectangle(Pens.SlateGray, x, y, 8, 8);
            g.DrawLine(Pens.Black, x + 2, y + 4, x + 6, y + 4);
            if (!expanded)
                g.DrawLine(Pens.Black, x + 4, y + 2, x + 4, y + 6);
        }

        /// <summary>Shows the column's CellToolTipText over a record's cell (Mono's grid shows no cell tooltips).</summary>
        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            GridEXColumn column = e.RowIndex >= 0 && e.ColumnIndex >= 0 ? this.ColumnAt(e.RowIndex, e.ColumnIndex) : null;
            this.toolTip.SetToolTip(this, column != null ? column.CellToolTipText : null);
        }

        /// <summary>Frees the tooltip.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                this.toolTip.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Notes the clicked column and a possible drag; keeps a multiple selection for a drag.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = base.HitTest(e.X, e.Y);
            this.dragRow = null;
            this.pendingRow = -1;
            this.CurrentColumn = hit.Type == DataGridViewHitTestType.Cell ? this.ColumnAt(hit.RowIndex, hit.ColumnIndex) : null;
            List<DataGridViewRow> keep = null;
            if (e.Button == MouseButtons.Left && hit.RowIndex >= 0 && Control.ModifierKeys == Keys.None &&
                base.Rows[hit.RowIndex].Selected && base.SelectedRows.Count > 1)
            {
                keep = base.SelectedRows.Cast<DataGridViewRow>().ToList();
                this.pendingRow = hit.RowIndex;
            }
            base.OnMouseDown(e);
            if (keep != null)
            {
                foreach (DataGridViewRow row in keep)
                    row.Selected = true;
            }
            if (e.Button == MouseButtons.Left && hit.RowIndex >= 0 && hit.RowIndex < base.Rows.Count && base.Rows[hit.RowIndex].Selected &&
                ((GridEXRow)base.Rows[hit.RowIndex].Tag).RowType == RowType.Record)
            {
                this.dragRow = (GridEXRow)base.Rows[hit.RowIndex].Tag;
                Size size = SystemInformation.DragSize;
                this.dragBox = new Rectangle(e.X - size.Width / 2, e.Y - size.Height / 2, size.Width, size.Height);
            }
        }

        /// <summary>Raises RowDrag once the mouse leaves the drag box.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.dragRow != null && e.Button == MouseButtons.Left && !this.dragBox.Contains(e.Location))
            {
                GridEXRow row = this.dragRow;
                this.dragRow = null;
                this.pendingRow = -1;
                if (this.RowDrag != null)
                    this.RowDrag(this, new RowDragEventArgs(row));
                return;
            }
            base.OnMouseMove(e);
        }

        /// <summary>Applies a postponed single-row click, then raises MouseUp.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.dragRow = null;
            if (this.pendingRow >= 0 && this.pendingRow < base.Rows.Count)
            {
                base.ClearSelection();
                base.Rows[this.pendingRow].Selected = true;
            }
            this.pendingRow = -1;
            base.OnMouseUp(e);
        }

        /// <summary>Raises RowDoubleClick for the row under the mouse.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            DataGridView.HitTestInfo hit = base.HitTest(e.X, e.Y);
            if (hit.RowIndex >= 0 && hit.RowIndex < base.Rows.Count && this.RowDoubleClick != null)
                this.RowDoubleClick(this, new RowActionEventArgs((GridEXRow)base.Rows[hit.RowIndex].Tag));
        }

        /// <summary>Sorts by the clicked column (see SortBy).</summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            GridEXColumn col = e.ColumnIndex >= 0 ? base.Columns[e.ColumnIndex].Tag as GridEXColumn : null;
            if (e.Button == MouseButtons.Left && col != null)
                this.SortBy(col);
        }

        // The sort keys become that one column (order toggled by its indicator), the handler of
        // SortKeysChanged may change them, then the indicators follow the keys and the rows are sorted.
        private void SortBy(GridEXColumn column)
        {
            GridEXList<GridEXSortKey> keys = this.RootTable.SortKeys;
            List<GridEXColumn> before = keys.Select(k => k.Column).ToList();
            keys.Items.Clear();
            keys.Items.Add(new GridEXSortKey(column, column.SortIndicator == SortIndicator.Ascending ? Janus.Windows.GridEX.SortOrder.Descending : Janus.Windows.GridEX.SortOrder.Ascending));
            if (this.SortKeysChanged != null)
                this.SortKeysChanged(this, EventArgs.Empty);
            foreach (GridEXColumn old in before.Where(c => !keys.Any(k => k.Column == c)))
                old.SortIndicator = SortIndicator.None;
            foreach (GridEXSortKey key in keys)
                key.Column.SortIndicator = key.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending ? SortIndicator.Ascending : SortIndicator.Descending;
            this.Render();
        }
    }
}
