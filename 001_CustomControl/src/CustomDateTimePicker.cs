/*
 * Date picker that paints its own border and text after the system draws. Each paint message gets
 * a 2-pixel BorderColor frame. The message number is then cleared to zero, so the second block
 * also runs: it covers the text area with white and redraws Text in CustomForeColor.
 */
using System.Windows.Forms;
using System.Drawing;
namespace CustomControl
{
    public class CustomDateTimePicker : DateTimePicker
    {
        private Color _borderColor;
        private Color _customforeColor;

        /// <summary>
        /// Specifies the border color of the control
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        /// <summary>
        /// Specifies the ForeColor of the control
        /// </summary>
        public Color CustomForeColor
        {
            get { return _customforeColor; }
            set { _customforeColor = value; }
        }

        /// <summary>
        /// Reused by DefaultSize, which writes 150 by 21 into it on every read before returning it.
        /// </summary>
        Size size = new Size();
        protected override Size DefaultSize
        {
            get
            {
                size.Width = 150;
                size.Height = 21;
                return size;
            }
        }

        /// <summary>
        /// Constructor of CustomDateTimePicker
        /// </summary>
        public CustomDateTimePicker()
        {
            //Color Property
            BorderColor = System.Drawing.Color.DodgerBlue;
            CustomForeColor = System.Drawing.Color.DodgerBlue;
        }

        /// <summary>
        /// To process all window messages
        /// </summary>
        /// <param name="m">Message</param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // 0x000F is WM_PAINT; base.WndProc has already painted, so this frame is drawn over
            // the system's output.
            if (m.Msg == 0x000F)
            {
                Graphics g = this.CreateGraphics();
                Pen p = new Pen(BorderColor, 2);
                g.DrawRectangle(p,
                0, 0, Width - 4, Height - 4);
                p.Dispose();
                g.Dispose();
                // Zeroing the message makes the next check true, so the text is redrawn right
                // after every border paint.
                m.Msg = 0;
            }

            if (m.Msg == 0x0000)
            {
                Graphics g = this.CreateGraphics();
                Brush w = new SolidBrush(CustomForeColor);

                // The offsets leave room for the check box when it is shown: at the default 150
                // width the white area spans 125 pixels from x=4, or 105 pixels from x=15, each 11
                // pixels tall at height 21.
                if (ShowCheckBox == false)
                {
                    g.DrawRectangle(System.Drawing.Pens.White, 4, 2, Width - 25, Height - 10);
                    g.FillRectangle(System.Drawing.Brushes.White, 4, 2, Width - 25, Height - 10);
                    g.DrawString(Text, this.Font, w, 0, 2);
                }
                else if (ShowCheckBox == true)
                {
                    g.DrawRectangle(System.Drawing.Pens.White, 15, 2, Width - 45, Height - 10);
                    g.FillRectangle(System.Drawing.Brushes.White, 15, 2, Width - 45, Height - 10);
                    g.DrawString(Text, this.Font, w, 15, 2);
                }

                w.Dispose();
                g.Dispose();
            }
        }
    }
}
