/*
 * Drives the reader window's grid and checks what the grid, bus tree, list view and dragged files
 * then show. It uses mouse handlers called through reflection, tool-bar clicks and drags. Each
 * test opens a fresh window on the single-gateway sample through Gui.WithWindow and reads the grid
 * back with Lines and Shown, which flatten each shown row into its non-empty texts. Rows and cells
 * are found by object name and header caption, so Row, Column and Cell give current positions only
 * when called after the grid was last expanded, grouped or sorted. Drags go through DragFrom or
 * Gui.Drag, which return the written file's path and XML for Devices and Ids to parse.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using calravia.BabelFishReaderGUI;
using Janus.Windows.GridEX;
using Janus.Windows.UI.CommandBars;
using Xunit;

namespace BabelFishReaderGUI.Tests
{
    /// <summary>
    /// The grid: expanding records, grouping, sorting, the bus-group click and dragging,
    /// on the sample with its one gateway (filters_single.xml).
    /// </summary>
    public class GridTests
    {
        // The names the grid shows at first, in the sample's order (9001, the bus monitor, is hidden).
        private static readonly string[] Names = { "House gateway", "Ground floor coupler", "First floor coupler", "Kitchen ceiling",
            "Kitchen switch", "Living room thermostat", "Living room shutter", "Bedroom light", "Bedroom shutter" };

        /// <summary>
        /// The detail rows of one object are inserted directly under its own row, and a second
        /// double-click on the same cell removes them.
        /// </summary>
        [Fact]
        public void DoubleClickOnAnObjectOpensAndClosesItsConfAndParRows()
        {
            // WithWindow runs the body on an STA thread and closes the window even when an
            // assertion fails.
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                // The cell's position is worked out from the current row order before the
                // double-click handler is called with a click count of 2.
                Mouse(grid, "OnMouseDoubleClick", Cell(grid, "Kitchen ceiling", "Name"));
                List<string> lines = Lines(grid);
                // The object's own row keeps all its non-empty cells joined by '|', so its index
                // marks where the detail rows start.
                int at = lines.IndexOf("Kitchen ceiling|Light actuator|Object|Bus group 0|Kitchen - Ground floor|Lighting|Ground floor line");
                // A parameter row sits under the configuration it belongs to, so Speed comes
                // between Dimmer and Scene, matching the Dimmer=1(Speed=3) Scene=2 that a drag
                // writes for the same object.
                Assert.Equal(new[] { "Configuration: Dimmer|Value: 1", "Parameter: Speed|Value: 3", "Configuration: Scene|Value: 2" }, lines.Skip(at + 1).Take(3));
                // 9 names plus the 3 detail rows gives 12 shown rows; no other object is expanded.
                Assert.Equal(Names.Length + 3, lines.Count);

                // The object's row index is unchanged by the expansion because the detail rows are
                // below it.
                Mouse(grid, "OnMouseDoubleClick", Cell(grid, "Kitchen ceiling", "Name"));
                // Collapsing restores exactly the nine starting names in sample order.
                Assert.Equal(Names, Shown(grid));
            });
        }

        [Fact]
        public void GroupButtonsNestGroupRowsInTheOrderChosen()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                // Group levels nest in the order their commands are clicked, outermost first, and
                // each group row ends with its object count in parentheses.
                Gui.Click(Gui.Get<UICommand>(form, "Rooms1"));
                Gui.Click(Gui.Get<UICommand>(form, "Systems1"));
                Gui.Click(Gui.Get<UICommand>(form, "ObjectName1"));
                // The Bedroom room holds two objects, each in its own system and key-object group,
                // so eight rows run from its header to the next room's header.
                Assert.Equal(new[] { "Room: Bedroom - First floor (2)", "System: Lighting (1)", "Key object: Light actuator (1)", "Bedroom light",
                    "System: Shutters (1)", "Key object: Shutter actuator (1)", "Bedroom shutter", "Room: Kitchen - Ground floor (2)" },
                    Shown(grid).Take(8));

                // Rooms off: the systems become the outer level.
                Gui.Click(Gui.Get<UICommand>(form, "Rooms1"));
                // With Rooms removed, the remaining two levels keep their relative order: Systems
                // outer, key object inner.
                Assert.Equal(new[] { "System: Heating (1)", "Key object: Thermostat (1)", "Living room thermostat", "System: Lighting (3)" },
                    Shown(grid).Take(4));
                // Checks reads LinkedBus, Systems, Rooms, Groups, ObjectName in that order, so
                // only Systems and the key-object command stay checked.
                Assert.Equal(new[] { false, true, false, false, true }, Checks(form));
            });
        }

        [Fact]
        public void GroupsNeedLinkedBusShowAnObjectUnderEachOfItsGroupsAndGoWithLinkedBus()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                // Without the linked-bus level, Groups shows a message box instead of grouping;
                // MessageOf closes it and returns its text.
                Assert.Equal("Group by linked bus first", Gui.MessageOf(() => Gui.Click(Gui.Get<UICommand>(form, "Groups1"))));
                // The refusal leaves every command unchecked and the grid ungrouped.
                Assert.Equal(new[] { false, false, false, false, false }, Checks(form));
                Assert.Equal(Names, Shown(grid));

                Gui.Click(Gui.Get<UICommand>(form, "LinkedBus1"));
                Gui.Click(Gui.Get<UICommand>(form, "Groups1"));
                // The bus group's count of 10 is the sum of its group rows, 3 + 3 + 4, because the
                // thermostat belongs to both Downstairs and Night and is shown and counted under
                // each.
                Assert.Equal(new[] { "Bus group: Bus group 0 (10)",
                    "Group: Downstairs (3)", "Kitchen ceiling", "Kitchen switch", "Living room thermostat",
                    "Group: Night (3)", "Living room thermostat", "Bedroom light", "Bedroom shutter",
                    "Group: No group (4)", "House gateway", "Ground floor coupler", "First floor coupler", "Living room shutter" }, Shown(grid));
                // Only LinkedBus and Groups are checked.
                Assert.Equal(new[] { true, false, false, true, false }, Checks(form));

                // LinkedBus off also drops the Groups level.
                Gui.Click(Gui.Get<UICommand>(form, "LinkedBus1"));
                Assert.Equal(Names, Shown(grid));
                Assert.Equal(new[] { false, false, false, false, false }, Checks(form));
            });
        }

        [Fact]
        public void HeaderClickSortsAndTogglesAndTheIconColumnSortsByIconName()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                // ViewHidden adds the hidden objects to the grid so they take part in the sorts
                // below.
                Gui.Click(Gui.Get<UICommand>(form, "ViewHidden1"));
                string[] hidden = { "Garden gateway", "Garden lamp", "Garden switch", "Bus monitor" };

                // The forbidden icons of the hidden objects sort after the enabled ones, then before them.
                HeaderClick(grid, "Icon");
                Assert.Equal(Names.Concat(hidden), Shown(grid));
                // The sorted column's header gains a space and an up triangle for ascending or a
                // down triangle for descending.
                Assert.Equal("Icon \u25B2", Header(grid, "Icon"));
                HeaderClick(grid, "Icon");
                // Reversing the icon sort swaps the two blocks while the order inside each block
                // stays the same.
                Assert.Equal(hidden.Concat(Names), Shown(grid));
                Assert.Equal("Icon \u25BC", Header(grid, "Icon"));

                // The expected order is all 13 names sorted case-insensitively in the current
                // culture.
                List<string> sorted = Names.Concat(hidden).OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase).ToList();
                HeaderClick(grid, "Name");
                Assert.Equal(sorted, Shown(grid));
                // Sorting by another column clears the triangle from the previously sorted header.
                Assert.Equal("Icon", Header(grid, "Icon"));
                Assert.Equal("Name \u25B2", Header(grid, "Name"));
                HeaderClick(grid, "Name");
                // A second click on the same header gives exactly the reverse order.
                sorted.Reverse();
                Assert.Equal(sorted, Shown(grid));
                Assert.Equal("Name \u25BC", Header(grid, "Name"));
            });
        }

        [Fact]
        public void ClickOnABusGroupCellShowsOnlyThatBusGroupsTree()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                TreeView tree = Gui.Get<TreeView>(form, "treeViewBus");
                // Tree writes each node as its text with its children in brackets, siblings joined
                // by commas: two bus groups at the root, and the main bus with two lines.
                string all = "Bus group 0[Main bus[Ground floor line,First floor line]],Bus group 1[Garden bus]";
                // A click on a Room cell leaves the bus tree showing both bus groups.
                Click(grid, Cell(grid, "Kitchen ceiling", "Room"));
                Assert.Equal(all, Tree(tree.Nodes));

                // A click on the Bus group cell narrows the tree to that bus group's subtree.
                Click(grid, Cell(grid, "Kitchen ceiling", "Bus group"));
                Assert.Equal("Bus group 0[Main bus[Ground floor line,First floor line]]", Tree(tree.Nodes));
                // The same click also switches the tab control to the bus page.
                Assert.Equal("uiTabPageBus", Gui.Get<Janus.Windows.UI.Tab.UITab>(form, "uiTab1").SelectedTab.Name);
            });
        }

        [Fact]
        public void DraggingSelectedRowsWritesTheGatewayThenTheObjectsAndAnUntakenDragDeletesTheFile()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                // A single click selects Kitchen ceiling; setting Selected on the thermostat's row
                // adds it without clearing the first selection.
                Click(grid, Cell(grid, "Kitchen ceiling", "Name"));
                grid.Rows[Row(grid, "Living room thermostat")].Selected = true;
                // dragged[0] is the written file's path and dragged[1] its content, read before
                // the drag is ended by a click that nobody takes.
                string[] dragged = DragFrom(form, ws, grid, "Kitchen ceiling");

                // The file name is dragged_objects_ followed by digit groups of 8, 6 and 3 and the
                // .xml extension.
                Assert.Matches(@"^dragged_objects_\d{8}_\d{6}\.\d{3}\.xml$", Path.GetFileName(dragged[0]));
                // The gateway comes first, then each selected object with its configurations and
                // each configuration's parameters in parentheses: objects 10 and 12 here.
                Assert.Equal(new[] { "gateway 100", "10 Dimmer=1(Speed=3) Scene=2", "12 Setpoint=21(Hysteresis=0.5)" }, Devices(dragged[1]));
                // Once the untaken drag ends, the written file no longer exists.
                Assert.False(File.Exists(dragged[0]));
            });
        }

        [Fact]
        public void DragWritesEachSelectedObjectOnceAndNeverAHiddenOne()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                GridEX grid = Gui.Get<GridEX>(form, "gridEX1");
                Gui.Click(Gui.Get<UICommand>(form, "ViewHidden1"));
                Gui.Click(Gui.Get<UICommand>(form, "LinkedBus1"));
                Gui.Click(Gui.Get<UICommand>(form, "Groups1"));
                // With the linked-bus and group levels on, the thermostat, which belongs to two
                // groups, has two rows.
                Assert.Equal(2, Shown(grid).Count(n => n == "Living room thermostat"));
                Assert.Contains("Bus monitor", Shown(grid));
                // SelectAll selects every shown row, both thermostat rows and the hidden bus
                // monitor included.
                grid.SelectAll();
                string[] dragged = DragFrom(form, ws, grid, "Kitchen ceiling");

                // The ids follow the shown row order: Downstairs gives 10, 11, 12; Night adds 30
                // and 31, skipping the thermostat 12 already written; No group gives 100, 20, 21,
                // 13. The gateway's id also appears as an object.
                Assert.Equal(new[] { "gateway 100", "10", "11", "12", "30", "31", "100", "20", "21", "13" },
                    Ids(dragged[1]));
            });
        }

        [Fact]
        public void ListTilesDragTheirDraggableObjects()
        {
            Gui.WithWindow(ws => Gui.Open(ws, Gui.SingleFilters), delegate(Workspace ws, BabelFishGUI form)
            {
                Gui.Click(Gui.Get<UICommand>(form, "ViewHidden1"));
                // The list view shows a tile for each object, hidden ones included, as the bus
                // monitor check confirms.
                Gui.Click(Gui.Get<UICommand>(form, "ListView1"));
                ListView list = Gui.Get<ListView>(form, "listView");
                Assert.Contains("Bus monitor", list.Items.Cast<ListViewItem>().Select(i => i.Text));
                foreach (ListViewItem item in list.Items)
                    item.Selected = true;
                // Every tile is selected, and the drag is started by calling the list's item-drag
                // handler on the first tile.
                string[] dragged = Gui.Drag(form, ws.Dragged, () => Gui.Call(list, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, list.Items[0])));

                // Tiles are written in the same order as Names: gateway, couplers, kitchen, living
                // room, bedroom.
                Assert.Equal(new[] { "gateway 100", "100", "20", "21", "10", "11", "12", "13", "30", "31" },
                    Ids(dragged[1]));
                // As with the grid, the file is deleted once the untaken drag ends.
                Assert.False(File.Exists(dragged[0]));
            });
        }

        // Each shown row without its empty cells, cells joined by '|'.
        private static List<string> Lines(GridEX grid)
        {
            // Gui.Rows turns image cells into empty texts, and dropping every empty cell removes
            // them, so "|Kitchen ceiling||Light actuator" becomes "Kitchen ceiling|Light
            // actuator".
            return Gui.Rows(grid).Select(r => string.Join("|", r.Split('|').Where(c => c.Length > 0))).ToList();
        }

        // What each shown row starts with: a group row's text or an object's name.
        private static List<string> Shown(GridEX grid)
        {
            // For a group row this is the group's caption, such as "Room: Kitchen - Ground floor
            // (2)".
            return Lines(grid).Select(l => l.Split('|')[0]).ToList();
        }

        // Checked states of LinkedBus, Systems, Rooms, Groups and ObjectName.
        private static bool[] Checks(BabelFishGUI form)
        {
            // The five states come in this fixed order, each true only when the command's Checked
            // is InheritableBoolean.True.
            return new[] { "LinkedBus1", "Systems1", "Rooms1", "Groups1", "ObjectName1" }.Select(c => Gui.Get<UICommand>(form, c).Checked == Janus.Windows.UI.InheritableBoolean.True).ToArray();
        }

        private static int Row(GridEX grid, string name)
        {
            // The index in Shown equals the grid row index; it is -1 for a name not shown, and the
            // first row for a duplicated name.
            return Shown(grid).IndexOf(name);
        }

        private static int Column(GridEX grid, string caption)
        {
            // Headers are compared without a trailing sort triangle and spaces, so "Name ▲"
            // matches "Name"; Single throws unless exactly one column matches.
            return grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText.TrimEnd('\u25B2', '\u25BC', ' ') == caption).Index;
        }

        private static string Header(GridEX grid, string caption)
        {
            // Returns the header as displayed, including any sort triangle.
            return grid.Columns[Column(grid, caption)].HeaderText;
        }

        // The middle of the cell of that object's row under that header.
        private static Point Cell(GridEX grid, string name, string caption)
        {
            // Passing false asks for the whole cell rectangle rather than only its visible part.
            Rectangle r = grid.GetCellDisplayRectangle(Column(grid, caption), Row(grid, name), false);
            // For example, a cell at X 100 and 80 wide gives x = 100 + 40 = 140.
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        private static void Mouse(GridEX grid, string method, Point p)
        {
            // The protected handler is called through reflection with a click count of 2 for a
            // double-click and 1 otherwise.
            Gui.Call(grid, method, new MouseEventArgs(MouseButtons.Left, method == "OnMouseDoubleClick" ? 2 : 1, p.X, p.Y, 0));
            // DoEvents runs whatever the handler posted, so the grid is up to date before the test
            // reads it.
            Application.DoEvents();
        }

        private static void Click(GridEX grid, Point p)
        {
            // Down and up at the same point make a click without starting a drag.
            Mouse(grid, "OnMouseDown", p);
            Mouse(grid, "OnMouseUp", p);
        }

        private static void HeaderClick(GridEX grid, string caption)
        {
            // Row index -1 addresses the header cell; the sort handler is called directly and then
            // given DoEvents.
            Gui.Call(grid, "OnColumnHeaderMouseClick", new DataGridViewCellMouseEventArgs(Column(grid, caption), -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            Application.DoEvents();
        }

        // Presses on the object's name and moves beyond the drag size; returns the dragged file and its content.
        private static string[] DragFrom(BabelFishGUI form, Workspace ws, GridEX grid, string name)
        {
            Point p = Cell(grid, name, "Name");
            return Gui.Drag(form, ws.Dragged, delegate()
            {
                Mouse(grid, "OnMouseDown", p);
                // Moving 20 pixels right and down from the press goes past the drag size and
                // starts the drag.
                Mouse(grid, "OnMouseMove", new Point(p.X + 20, p.Y + 20));
            });
        }

        // Each device of a dragged file: "gateway <id>" or "<id> Conf=value(Par=value)...".
        private static List<string> Devices(string xml)
        {
            // A gateway element reads its id from device/object/ID; any other element reads
            // object/ID and then each Conf as KeyConf=KeyValue, followed by each of its KeyPar as
            // (ParConf=ParValue).
            return XDocument.Parse(xml).Root.Elements().Select(e => e.Name == "gateway"
                ? "gateway " + (string)e.Element("device").Element("object").Element("ID")
                : string.Join(" ", new[] { (string)e.Element("object").Element("ID") }.Concat(e.Element("object").Element("ConfTable").Elements("Conf").Select(c =>
                    (string)c.Element("KeyConf") + "=" + (string)c.Element("KeyValue") +
                    string.Concat(c.Elements("KeyPar").Select(k => "(" + (string)k.Element("ParConf") + "=" + (string)k.Element("ParValue") + ")"))))))
                .ToList();
        }

        // The ids a dragged file holds, the gateway's as "gateway <id>".
        private static List<string> Ids(string xml)
        {
            // An object entry keeps only its first token, so "10 Dimmer=1(Speed=3) Scene=2"
            // becomes "10".
            return Devices(xml).Select(d => d.StartsWith("gateway ") ? d : d.Split(' ')[0]).ToList();
        }

        private static string Tree(TreeNodeCollection nodes)
        {
            // Recurses into child nodes; a node without children gets no brackets.
            return string.Join(",", nodes.Cast<TreeNode>().Select(n => n.Text + (n.Nodes.Count > 0 ? "[" + Tree(n.Nodes) + "]" : "")));
        }
    }
}
