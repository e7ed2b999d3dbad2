using System.Drawing;
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CustomControl
{
    /// <summary>
    /// Spinner that draws a colored frame over its FixedSingle border.
    /// </summary>
    public class CustomNumericUpDown : NumericUpDown
    {
        private Color _borderColor;

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hw);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hw, IntPtr hDC);

        /// <summary>
        /// To get and set the border color
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }


        public CustomNumericUpDown()
        {
            BorderStyle = BorderStyle.FixedSingle;

            // Color Property
            BorderColor = Color.DodgerBlue;
        }

        protected override void WndProc(ref Message m)
        {
            // Painting after the base call keeps the frame above the standard border.
            base.WndProc(ref m);
            // 0x000F is WM_PAINT.
            if (m.Msg == 0x000F)
            {
                IntPtr hDC = GetWindowDC(m.HWnd);
                // Changing BorderStyle away from FixedSingle removes the custom frame.
                if (BorderStyle == BorderStyle.FixedSingle)
                {
                    using (Graphics g = Graphics.FromHdc(hDC))
                    {
                        //This draws a rectangle around the control box 
                        //to set the custom border in this control
                        using (Pen pen = new Pen(BorderColor, 2))
                            g.DrawRectangle(pen, 0, 0, Width, Height);
                    }
                }
                ReleaseDC(m.HWnd, hDC);
                //Return the ouput
                m.Result = IntPtr.Zero;
            }
        }
    }
}
