/*
 * Masked text box that repaints its border in BorderColor after each system paint. It draws on the
 * whole-window device context, so the frame covers the nonclient edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControl
{
    public class CustomMaskedTextBox : MaskedTextBox
    {
        private Color _borderColor;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        public CustomMaskedTextBox()
        {
            // Necessary for WndProc referrence why cause...
            //the default Border style of this control has been 
            //changed to Fixed single in this control constructor
            BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            BorderColor = Color.DodgerBlue;
        }
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == 0x000F)
            {
                IntPtr hDC = GetWindowDC(m.HWnd);
                // The constructor sets FixedSingle, so the frame shows by default; any other style
                // skips drawing, but the context is still released.
                if (BorderStyle == System.Windows.Forms.BorderStyle.FixedSingle)
                {
                    using (Graphics g = Graphics.FromHdc(hDC))
                    {
                        using (Pen pen = new Pen(BorderColor, 2))
                            g.DrawRectangle(pen, 0, 0, Width, Height);

                        // True when the box is read-only or disabled; then the interior is filled
                        // with BackColor, inset one pixel, so a 100-pixel-wide box is filled from
                        // x=1 for 98 pixels.
                        if (!((!ReadOnly) && (Enabled)))
                        {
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
