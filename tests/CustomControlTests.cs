/*
 * Checks the CustomControl controls by showing each on a real form, copying the screen area under
 * it and testing pixel colours, plus one test that watches the working set across many repaints.
 * Show places a control on a white form, pumps messages around one extra invalidate and captures
 * the control. Count and Inked compare pixels with a colour tolerance. ProbeButton exposes the
 * protected mouse handlers, so the button's colour change runs without a real mouse. The pixel
 * tests read the screen, so the form must be visible and uncovered while they run.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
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

        [Fact]
        public void CustomTextBoxDrawsDodgerBlueBorderWhileFixedSingle()
        {
            var shown = Show(new CustomTextBox { Text = "text" });
            // The points (0, 10) and (60, 0) lie on the left and top edges of the capture, which
            // starts at the control's corner, so both must be border; with Fixed3D the left edge
            // must not be that blue.
            Assert.Equal(Color.DodgerBlue.ToArgb(), shown.GetPixel(0, 10).ToArgb());
            Assert.Equal(Color.DodgerBlue.ToArgb(), shown.GetPixel(60, 0).ToArgb());
            var plain = Show(new CustomTextBox { Text = "text", BorderStyle = BorderStyle.Fixed3D });
            Assert.NotEqual(Color.DodgerBlue.ToArgb(), plain.GetPixel(0, 10).ToArgb());
        }

        [Fact]
        public void CustomTextBoxFillsInsideWithBackColorWhenReadOnlyOrDisabled()
        {
            // When editable, the text puts non-yellow pixels into the sampled area; when read-only
            // or disabled, the whole area must stay yellow, so no text may show there.
            Assert.True(Inked(Show(new CustomTextBox { Text = "WWWW", BackColor = Color.Yellow })));
            Assert.False(Inked(Show(new CustomTextBox { Text = "WWWW", BackColor = Color.Yellow, ReadOnly = true })));
            Assert.False(Inked(Show(new CustomTextBox { Text = "WWWW", BackColor = Color.Yellow, Enabled = false })));
        }

        [Fact]
        public void BoxesDrawTheirBorderInBorderColor()
        {
            Control[] boxes = { new CustomComboBox { BorderColor = Color.Red }, new CustomMaskedTextBox { BorderColor = Color.Red },
                new CustomNumericUpDown { BorderColor = Color.Red } };
            foreach (var box in boxes)
            {
                var shown = Show(box);
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(0, 10).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(box.Width - 1, 10).ToArgb());
            }
        }

        // Each paint takes the window's DC; one never released stays allocated (under Mono's
        // user32 stand-in some 3 KB, so about 3 MB over 1000 repaints).
        [Fact]
        public void BoxesReleaseTheirWindowDCOnEveryRepaint()
        {
            Control[] boxes = { new CustomTextBox(), new CustomMaskedTextBox(), new CustomNumericUpDown(), new CustomComboBox() };
            foreach (var box in boxes)
                using (var form = new Form())
                {
                    form.Controls.Add(box);
                    form.Show();
                    // The first 100 refreshes run before the baseline, so allocations made once on
                    // early paints fall outside the measured 1000.
                    for (int i = 0; i < 100; i++)
                        box.Refresh();
                    long before = Memory();
                    for (int i = 0; i < 1000; i++)
                        box.Refresh();
                    // The limit is 1 << 20 bytes, 1 MiB; the type name labels which control
                    // failed.
                    Assert.True(Memory() - before < 1 << 20, box.GetType().Name);
                }
        }

        static long Memory()
        {
            // Collecting and running finalizers first keeps unreclaimed managed garbage from
            // counting as growth.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            return Process.GetCurrentProcess().WorkingSet64;
        }

        [Fact]
        public void CustomDateTimePickerDrawsBorderAndTextInCustomForeColor()
        {
            var shown = Show(new CustomDateTimePicker { BorderColor = Color.Red, CustomForeColor = Color.Lime });
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(0, 10).ToArgb());
            // More than 20 near-lime pixels inside the text area show that the text was drawn in
            // CustomForeColor.
            Assert.True(Count(shown, Color.Lime, new Rectangle(2, 2, 120, 15)) > 20);
        }

        [Fact]
        public void TreeViewAndLableDrawBorderWhileBorderStyleIsNone()
        {
            Control[] controls = { new CustomTreeView { BorderColor = Color.Red }, new CustomLable { BorderColor = Color.Red, Text = "text" } };
            foreach (var control in controls)
                Assert.Equal(Color.Red.ToArgb(), Show(control).GetPixel(0, 10).ToArgb());
            var framed = Show(new CustomLable { BorderColor = Color.Red, BorderStyle = BorderStyle.FixedSingle });
            Assert.NotEqual(Color.Red.ToArgb(), framed.GetPixel(0, 10).ToArgb());
        }

        [Fact]
        public void LableIsAPlainLabel()
        {
            var shown = Show(new Lable { Text = "WWWW", BackColor = Color.Yellow });
            Assert.True(Inked(shown));
            Assert.Equal(Color.Yellow.ToArgb(), shown.GetPixel(0, 10).ToArgb());
        }

        // Shows the control on a form, repaints its client area once more, and returns what the
        // screen shows of it. The repaint is for CustomNumericUpDown: on a first show Mono paints
        // a control's frame (WM_NCPAINT) after its WM_PAINT, the reverse of Windows, and covers it.
        static Bitmap Show(Control control)
        {
            control.Location = new Point(10, 10);
            control.Width = 150;
            // Disposing the form at the end also disposes the control it holds, so each control
            // can be shown only once.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = Point.Empty, BackColor = Color.White })
            {
                form.Controls.Add(control);
                form.Show();
                Pump();
                control.Invalidate();
                Pump();
                var shot = new Bitmap(control.Width, control.Height);
                using (var g = Graphics.FromImage(shot))
                    g.CopyFromScreen(form.PointToScreen(control.Location), Point.Empty, shot.Size);
                return shot;
            }
        }

        static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // True when anything but the yellow back colour shows where the text is.
        static bool Inked(Bitmap shot)
        {
            // The area leaves out 3 pixels at the top, bottom and left edges, where borders are
            // drawn. With a 23-pixel-tall shot it covers 40 x 17 = 680 pixels, and the shot counts
            // as inked when fewer than 680 of them are near yellow.
            var area = new Rectangle(3, 3, 40, shot.Height - 6);
            return Count(shot, Color.Yellow, area) < area.Width * area.Height;
        }

        static int Count(Bitmap shot, Color color, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    var c = shot.GetPixel(x, y);
                    // A pixel matches when its channel differences add up to less than 60: (250,
                    // 250, 10) against yellow (255, 255, 0) gives 5 + 5 + 10 = 20, so it counts.
                    if (Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60)
                        count++;
                }
            return count;
        }
    }
}
