// MultiSelectTreeView の例: クリックのたびに SelectedNodes のテキストを出力します。
using System;
using System.Drawing;
using System.Windows.Forms;
using Ralvanex.Component;

namespace Ralvanex.Component.Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var tree = new MultiSelectTreeView { Dock = DockStyle.Fill, ItemHeight = 20 };
            // Builds three parents with four children each, A1–A4, B1–B4 and C1–C4, for fifteen
            // nodes.
            foreach (var parent in new[] { "A", "B", "C" })
            {
                TreeNode node = tree.Nodes.Add(parent);
                for (int i = 1; i <= 4; i++) { node.Nodes.Add(parent + i); }
            }
            tree.ExpandAll();
            // After each mouse release, the texts of SelectedNodes are joined with commas, such as
            // "A1,B3", or an empty line when nothing is selected.
            tree.MouseUp += (s, e) => Console.WriteLine(string.Join(",", tree.SelectedNodes.ConvertAll(n => n.Text)));

            // A manual start position with Point.Empty puts the form at the top-left of the
            // screen.
            var form = new Form { Text = "MultiSelectTreeView", ClientSize = new Size(240, 320), StartPosition = FormStartPosition.Manual, Location = Point.Empty };
            form.Controls.Add(tree);
            Application.Run(form);
        }
    }
}
