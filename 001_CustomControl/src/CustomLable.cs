/*
 * Label that paints a 2-pixel BorderColor frame on top of its normal text rendering.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CustomControl
{
    public class CustomLable: Label
    {
        private Color _borderColor;
        //Border color property

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }

        public CustomLable()
        {
            // UserPaint makes the control draw itself through OnPaint, where the frame is added.
            this.SetStyle(ControlStyles.UserPaint, true);
            BorderStyle = BorderStyle.None;
            BorderColor = Color.DodgerBlue;
            //Color Property
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The frame is only drawn while BorderStyle is None, the constructor's default;
            // choosing another style drops it.
            if (BorderStyle == BorderStyle.None)
            {
                using (Pen pen = new Pen(BorderColor, 2))
                    e.Graphics.DrawRectangle(pen, 0, 0,Width , Height);
            }
        }
    }
}
