/*
 * Label subclass whose paint override only defers to base Label painting.
 */
using System.Windows.Forms;
namespace CustomControl
{
    public class Lable : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
    }
}
