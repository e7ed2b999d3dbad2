using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomControl
{
    /// <summary>
    /// Text box that paints a colored border and repaints the inside when it cannot be edited.
    /// </summary>
    public class CustomTextBox: TextBox
    {

        private Color _borderColor;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// To get and set the border color
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Construvtor for Customtextbox
        /// </summary>
        public CustomTextBox()
        {

            //Necessary for WndProc referrence why cause...
            //the default Border style of this control has been 
            //changed to Fixed single in this control constructor
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            ////Color Property
            BorderColor = System.Drawing.Color.DodgerBlue;
        }

        /// <summary>
        /// To process all window messages
        /// </summary>
        /// <param name="m">Message</param>
        protected override void WndProc(ref Message m)
        {
            // The normal paint has to come first, so the custom drawing ends up on top.
            base.WndProc(ref m);

            //to handle the paint message we have to use the constant WM_PAINT 
            //because the paint method is not exposed so directly we could not access it
            if (m.Msg == 0x000F)
            {
                //This is to get the specified control window Device Context 
                IntPtr hDC = GetWindowDC(m.HWnd);
                // The border is skipped unless BorderStyle is still FixedSingle as the constructor
                // set it.
                if (BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    using (Graphics g = Graphics.FromHdc(hDC))
                    {

                        //Rectangle has to be drawed to specify the text box is updated

                        using (Pen pen = new Pen(BorderColor, 2))
                            g.DrawRectangle(pen, 0, 0, Width, Height);

                        // This is true when the box is ReadOnly or disabled; the inside is then
                        // overwritten with BackColor.
                        if (!((!ReadOnly) && (Enabled)))
                        {
                            // The fill starts at 1,1 and is 2 pixels smaller in each direction, so
                            // the one pixel border line stays visible.
                            using (SolidBrush brush = new SolidBrush(BackColor))
                                g.FillRectangle(brush, 1, 1, Width - 2, Height - 2);
                        }
                        m.Result = IntPtr.Zero;
                    }
                }
                ReleaseDC(m.HWnd, hDC);
            }
        }


    }
}
