using System;
using System.Windows.Forms;
using System.Drawing;

namespace CustomControl
{
    /// <summary>
    /// Button that swaps its back color on hover; both colors are set only by the mouse handlers
    /// below.
    /// </summary>
    public class CostomButton : Button
    {
        private Color _backColor;

        public CostomButton()
        {
            // Captures the back color at construction time, so later changes to BackColor are not
            // remembered here.
            _backColor = BackColor;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            BackColor = Color.FromArgb(255, 220, 32); // This changes the button back to yellow when the mouse leaves the button
        }

        /// <summary>
        /// Runs on every mouse move, not only on enter, so the color is reapplied repeatedly while
        /// the pointer stays over the button.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            BackColor = _backColor; // This sets the button back to its original color when the mouse moves over the button
        }
    }
}
