using System.Drawing;
using System.Windows.Forms;
using CustomControl;
using Xunit;

namespace Tests
{
    public class CustomControlTests
    {
        [Fact]
        public void CostomButtonTurnsYellowOnLeaveAndBackOnMove()
        {
            var button = new ProbeButton();
            var original = button.BackColor;
            button.LeaveMouse();
            Assert.Equal(Color.FromArgb(255, 220, 32), button.BackColor);
            button.MoveMouse();
            Assert.Equal(original, button.BackColor);
        }

        class ProbeButton : CostomButton
        {
            public void LeaveMouse() => OnMouseLeave(System.EventArgs.Empty);
            public void MoveMouse() => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
        }
    }
}
