using System.Windows.Forms;
using System.Drawing;

namespace CustomControl
{
    /// <summary>
    /// Tree view that draws a colored border while BorderStyle is None.
    /// </summary>
    public class CustomTreeView : TreeView
    {
        private Color _borderColor;

        /// <summary>
        /// Provides the border color for the treeview control
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Constructor for the custom Treeview control
        /// </summary>
        public CustomTreeView()
        {
            BorderColor = System.Drawing.Color.DodgerBlue;
            // BorderStyle None removes the built-in border, so the custom one takes its place.
            BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// This method is used to process all window messages 
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The nodes are painted first so the border is drawn over them.
            base.WndProc(ref m);
            if (m.Msg == 0x000F)
            {
                if (BorderStyle == BorderStyle.None)
                {
                    // This draws a rectangle around the control box
                    // to set the custom border in this control box
                    using (Graphics g = this.CreateGraphics())
                    using (Pen pen = new Pen(BorderColor, 2))
                        g.DrawRectangle(pen, 0, 0, Width, Height);
                }
            }
        }
    }
}
