/*
 * Shows one instance of each CustomControl control on a 400×300 form, laid out in a two-column
 * grid, then runs the form's message loop until it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControl;

namespace CustomControlExample
{
    /// <summary>
    /// One of each control of CustomControl on a form.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "CustomControl", ClientSize = new Size(400, 300) };
            var readOnly = new CustomTextBox { Text = "ReadOnly", ReadOnly = true, BackColor = Color.LightYellow };
            var tree = new CustomTreeView { Height = 60 };
            // Nodes.Add returns the new node, so the second Add makes a child under it, which
            // ExpandAll then shows.
            tree.Nodes.Add("CustomTreeView").Nodes.Add("node");
            tree.ExpandAll();
            var combo = new CustomComboBox();
            combo.Items.AddRange(new object[] { "CustomComboBox", "two" });
            combo.SelectedIndex = 0;
            Control[] controls =
            {
                new Lable { Text = "Lable" }, new CustomTextBox { Text = "CustomTextBox" },
                new CustomLable { Text = "CustomLable" }, readOnly,
                combo, new CustomNumericUpDown { Value = 42 },
                new CustomMaskedTextBox { Mask = "000-0000" }, new CustomDateTimePicker(),
                tree, new CostomButton { Text = "CostomButton" },
            };
            for (int i = 0; i < controls.Length; i++)
            {
                // Even indexes go in the left column at x 20 and odd ones at x 210, and each pair
                // moves down 50; e.g. index 5 lands at (210, 120).
                controls[i].Location = new Point(20 + i % 2 * 190, 20 + i / 2 * 50);
                controls[i].Width = 170;
            }
            form.Controls.AddRange(controls);
            Application.Run(form);
        }
    }
}
