/*
 * A WinForms TreeView that lets the user select several sibling nodes with Ctrl-click or
 * Shift-click. It keeps its own list of selected nodes alongside the control's single
 * SelectedNode. On mouse down, SetNode updates that list and then sets or clears SelectedNode,
 * while OnBeforeSelect cancels native selection of any node outside the list or just removed by
 * Ctrl-click. On mouse up, a flag records whether a modifier click left more than one node
 * selected, so a later plain press on one of those nodes keeps the list until the button is
 * released. Owner drawing paints every listed node in highlight colours, because the control
 * itself highlights only one.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Ralvanex.Component
{
    public class MultiSelectTreeView : TreeView
    {
        private const int SPACE_IL = 3;

        /// <summary>
        /// Holds nodes in insertion order. The first entry decides which parent counts as the
        /// sibling group for Ctrl and Shift clicks.
        /// </summary>
        private MultiTreeNodeCollection _SelectedNodes = new MultiTreeNodeCollection();
        public MultiTreeNodeCollection SelectedNodes
        {
            get { return this._SelectedNodes; }
        }
        private Point lastMouseDownPoint;
        private TreeNode lastSelectedNode;
        /// <summary>
        /// Anchor for Shift ranges. Only SetSingleNodeToSelectedList assigns it, so a Shift range
        /// always extends from the last plain-clicked node.
        /// </summary>
        private TreeNode lastSingleSelectedNode;
        /// <summary>
        /// A node removed from the list by Ctrl+left-click; OnBeforeSelect refuses to give it
        /// native selection.
        /// </summary>
        private TreeNode releasedNode;
        /// <summary>
        /// Set on mouse up: true only when Ctrl or Shift alone was held and the list ended with
        /// more than one node.
        /// </summary>
        private bool isMultiSelected = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public MultiSelectTreeView()
        {
            // Default DrawMode = DrawMode.OwnerDrawText
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        /// <summary>
        /// Select a node if the parent node has been selected.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.lastMouseDownPoint = e.Location;
            this.lastSelectedNode = this.SelectedNode;

            TreeNode node = GetNodeAt(e.Location);
            // A false result covers clicks on empty space, a Ctrl-click that deselected a node,
            // and a Shift-click without an anchor; each of these clears the native selection.
            if (this.SetNode(node, e)) { this.SelectedNode = node; }
            else { this.SelectedNode = null; }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// If a multiple selected node is clicked, Cancel SelectedNode associated in OnMouseDown process.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Keys modifierKeys = Control.ModifierKeys;
            
            // Exact comparison, so Ctrl+Shift together is handled like no modifier.
            if ((modifierKeys == Keys.Control) || (modifierKeys == Keys.Shift))
            {
                if (this.SelectedNodes.Count > 1) { this.isMultiSelected = true; }
                else { this.isMultiSelected = false; }
            }
            else
            {
                this.isMultiSelected = false;
                // Replays the mouse-down logic with the flag cleared, so releasing a plain click
                // on a member of a multi-selection collapses the list to that node. Because it
                // goes through OnMouseDown, the MouseDown event is raised a second time.
                OnMouseDown(e);
            }
            base.OnMouseUp(e);
        }


        /// <summary>
        /// Add the node to SelectedNodes
        /// </summary>
        /// <param name="node"></param>
        /// <param name="e"></param>
        /// <returns>If return value is true, call base.SelectedNode = node.</returns>
        private bool SetNode(TreeNode node, MouseEventArgs e)
        {
            if (node == null) { return false; }

            bool isRefreshNeeded = false;
            bool isProcessed = false;
            bool isSiblingSelected = false;
            if (this.SelectedNodes.Count > 0)
            {
                TreeNode firstSelectedNode = SelectedNodes[0];
                if (firstSelectedNode == null) { return false; }
                // Both parents must be non-null, so top-level nodes never count as siblings and
                // fall through to single selection.
                if ((firstSelectedNode.Parent != null) && node.Parent != null) { isSiblingSelected = firstSelectedNode.Parent == node.Parent; }
            }

            if (Control.ModifierKeys == Keys.Control && isSiblingSelected)
            {
                //If the node has been selected, the selected node will be removed.
                if (this.SelectedNodes.Contains(node))
                {
                    // A right-click with Ctrl on a selected node leaves the selection unchanged.
                    if (e.Button == MouseButtons.Left)
                    {
                        this.releasedNode = node;
                        this.SelectedNodes.Remove(node);
                        // Returning false makes OnMouseDown clear SelectedNode instead of
                        // selecting the removed node.
                        isProcessed = false;
                        isRefreshNeeded = true;
                    }
                    else
                    {
                        isProcessed = true;
                    }
                }
                else
                {
                    this.SelectedNodes.Add(node);
                    isProcessed = true;
                }
            }
            else if (Control.ModifierKeys == Keys.Shift && isSiblingSelected)
            {
                // Builds a rectangle spanning vertically from the anchor to the clicked node.
                // Example: anchor at Y=40 with height 16 and a click at Y=88 gives Y=40 and
                // Height=88-40+16=64, which covers 40 to 104.
                if ((node.Parent != null) && (this.lastSingleSelectedNode != null))
                {
                    Rectangle rect = node.Bounds;
                    if (node.Bounds.Y < this.lastSingleSelectedNode.Bounds.Y)
                    {
                        rect.Height = this.lastSingleSelectedNode.Bounds.Y - node.Bounds.Y + this.lastSingleSelectedNode.Bounds.Height;
                    }
                    else
                    {
                        rect.Y = this.lastSingleSelectedNode.Bounds.Y;
                        rect.Height = node.Bounds.Y - this.lastSingleSelectedNode.Bounds.Y + node.Bounds.Height;
                    }

                    // The anchor is kept, so repeated Shift-clicks re-span from the same node
                    // rather than adding to the previous range.
                    this.SelectedNodes.Clear();

                    foreach (TreeNode sibling in node.Parent.Nodes)
                    {
                        // Only the sibling's top-left corner is tested against the rectangle.
                        if (rect.Contains(sibling.Bounds.X, sibling.Bounds.Y)) { this.SelectedNodes.Add(sibling); }
                    }

                    isProcessed = true;

                    isRefreshNeeded = true;
                }
            }
            else
            {
                // While a multi-selection is active, a press on one of its members keeps the list
                // intact.
                if (!(this.isMultiSelected && this.SelectedNodes.Contains(node))) 
                { 
                    isRefreshNeeded = this.SetSingleNodeToSelectedList(node); 
                }
                isProcessed = true;
            }

            // Selection highlights come from the list in OnDrawNode, so the control must repaint
            // after the list changes.
            if (isRefreshNeeded) { base.Refresh(); }

            return isProcessed;
        }

        /// <summary>
        /// Set SelectedNodes to node only
        /// </summary>
        /// <param name="node"></param>
        /// <returns>return true if SelectedNodes.Count != 1 or SelectedNodes doesn't contain node.</returns>
        private bool SetSingleNodeToSelectedList(TreeNode node)
        {
            bool isChanged = false;

            // Reports no change only when the list already held exactly this node, which lets the
            // caller skip a repaint.
            if (this.SelectedNodes.Contains(node) && SelectedNodes.Count == 1)
            {
                isChanged = false;
            }
            else
            {
                isChanged = true;
            }

            this.SelectedNodes.Clear();
            this.SelectedNodes.Add(node);
            this.lastSingleSelectedNode = node;

            return isChanged;
        }

        /// <summary>
        /// e.Cancel:Cancels selection change
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            if (e.Node == this.releasedNode) { e.Cancel = true; }

            // When the list is non-empty, any node outside it, including one reached by keyboard
            // navigation, cannot become the native selection.
            if (SelectedNodes.Count > 0 && !SelectedNodes.Contains(e.Node))
            {
                e.Cancel = true;
            }

            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
        }

        /// <summary>
        /// Paint TreeNode Colors.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Reads the control's own single-selection state, which decides only whether a focus
            // rectangle is drawn.
            bool isFocused = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;
            Color backColor;
            Color foreColor;
            Rectangle rect = e.Node.Bounds;

            // Check if the current node has been selected
            if (this.SelectedNodes.Contains(e.Node))
            {
                // The replaced event args carry the Selected state into base.OnDrawNode, so
                // DrawNode handlers see every listed node as selected.
                TreeNodeStates state = e.State | TreeNodeStates.Selected;
                e = new DrawTreeNodeEventArgs(e.Graphics, e.Node, rect, state);
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
            }
            else
            {
                // Unselected nodes use the node's BackColor, and their text colour falls back to
                // the control's ForeColor when the node has none.
                backColor = e.Node.BackColor;
                if (e.Node.ForeColor.IsEmpty)
                {
                    foreColor = this.ForeColor;
                }
                else
                {
                    foreColor = e.Node.ForeColor;
                }
            }

            TextRenderer.DrawText(e.Graphics, e.Node.Text, this.Font, rect, foreColor, backColor);
            if (isFocused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, rect);
            }
            // Raises the DrawNode event after the default text has already been painted.
            base.OnDrawNode(e);
        }

        #region Nested Class

        /// <summary>
        /// The collection of TreeNode classes.
        /// </summary>
        public class MultiTreeNodeCollection : List<TreeNode>
        {
            public MultiTreeNodeCollection() { }

            /// <summary>
            /// Fills a new collection from the given nodes.
            /// </summary>
            public MultiTreeNodeCollection(IEnumerable<TreeNode> nodes) : base(nodes) { }

        }

        #endregion
    }
}
