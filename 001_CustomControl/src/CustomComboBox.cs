using System.Drawing;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace CustomControl
{
    /// <summary>
    /// Combo box that draws a colored frame after every paint message.
    /// </summary>
    public class CustomComboBox : ComboBox
    {

        private Color _borderColor;

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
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
        /// Construvtor for ComboBox
        /// </summary>
        public CustomComboBox()
        {

            //Color Property

            BorderColor = Color.DodgerBlue;

            //Border style is not settting because the .NET ComboBox
            //does not have FixedSingle style in it.
        }

        /// <summary>
        /// To process all window messages
        /// </summary>
        /// <param name="m">Message</param>
        protected override void WndProc(ref Message m)
        {
            // The base paint must finish first, or it would cover the frame drawn below.
            base.WndProc(ref m);

            if (m.Msg == 0x000F)//WM_PAINT
            {
                // This to draw a rectangle around the control
                IntPtr hDC = GetWindowDC(m.HWnd);
                // Unlike the text boxes, the frame is drawn without checking BorderStyle, so it
                // appears whatever the style.
                using (Graphics g = Graphics.FromHdc(hDC))
                {
                    // The 2 pixel pen is centered on the rectangle edges, so at 0,0,Width,Height
                    // part of the right and bottom lines falls outside the window.
                    using (Pen pen = new Pen(BorderColor, 2))
                        g.DrawRectangle(pen, 0, 0, Width, Height);
                    m.Result = IntPtr.Zero;
                }
                ReleaseDC(m.HWnd, hDC);
            }
        }
    }
}
