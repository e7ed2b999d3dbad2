using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Tests that print to the cups-pdf stand-in run one at a time.</summary>
    [CollectionDefinition("Printer", DisableParallelization = true)]
    public class PrinterCollection { }

    /// <summary>
    /// The PDF that the cups-pdf stand-in (stubs/printer) wrote for one print job, read back with
    /// poppler's pdftotext: the text of each page (-layout) and each word with its place (-bbox).
    /// </summary>
    public class PrintedPdf
    {
        public class Word { public int Page; public double X, Y, Right; public string Text; public double Mid => (X + Right) / 2; }

        /// <summary>cups-pdf's "Out ${HOME}/PDF" (/etc/cups/cups-pdf.conf) for the user printing.</summary>
        public static string Folder => Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

        public string File;
        public string[] Pages;
        public List<Word> Words = new List<Word>();

        /// <summary>Runs print, answering with OK any dialog it opens, and returns the PDF it printed.</summary>
        public static PrintedPdf Of(Action print, int timeoutSeconds = 60)
        {
            var before = new HashSet<string>(Pdfs());
            Dialogs.Answer(print, DialogResult.OK);
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < timeoutSeconds)
            {
                var fresh = Pdfs().Where(f => !before.Contains(f)).ToList();
                // cups-pdf makes the file readable to its owner only once ghostscript has finished
                if (fresh.Count > 0 && Run("pdfinfo", fresh[0]).Contains("Pages:"))
                {
                    Assert.Single(fresh);
                    return new PrintedPdf(fresh[0]);
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("no PDF in " + Folder + "; is the printer stand-in started (stubs/printer/start-printer.sh)?");
        }

        /// <summary>Runs print, closing any dialog it opens with Cancel, and says whether a PDF came.</summary>
        public static bool PrintsOnCancel(Action print)
        {
            var before = new HashSet<string>(Pdfs());
            Dialogs.Answer(print, DialogResult.Cancel);
            Thread.Sleep(3000);
            return Pdfs().Any(f => !before.Contains(f));
        }

        static IEnumerable<string> Pdfs() => Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.pdf") : new string[0];

        PrintedPdf(string file)
        {
            File = file;
            Pages = Run("pdftotext", "-layout " + file + " -").Split('\f').Where(p => p.Trim() != "").ToArray();
            int page = 0;
            foreach (var line in Run("pdftotext", "-bbox " + file + " -").Split('\n'))
            {
                if (line.Contains("<page ")) page++;
                var m = Regex.Match(line, "<word xMin=\"([\\d.]+)\" yMin=\"([\\d.]+)\" xMax=\"([\\d.]+)\" yMax=\"([\\d.]+)\">(.*)</word>");
                if (!m.Success) continue;
                var w = Words.LastOrDefault();
                // pdftotext splits a cell where its glyphs change font (CJK and Latin): join pieces that touch
                if (w != null && w.Page == page && Math.Abs(D(m, 2) - w.Y) < 4 && Math.Abs(D(m, 1) - w.Right) < 1.5)
                {
                    w.Right = D(m, 3);
                    w.Text += System.Net.WebUtility.HtmlDecode(m.Groups[5].Value);
                }
                else
                    Words.Add(new Word { Page = page, X = D(m, 1), Y = D(m, 2), Right = D(m, 3), Text = System.Net.WebUtility.HtmlDecode(m.Groups[5].Value) });
            }
        }

        static double D(Match m, int i) => double.Parse(m.Groups[i].Value, System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The one word with this text (on the given page, or anywhere).</summary>
        public Word Find(string text, int page = 0)
        {
            var found = Words.Where(w => w.Text == text && (page == 0 || w.Page == page)).ToList();
            Assert.True(found.Count == 1, "expected one \"" + text + "\" in the PDF, found " + found.Count + ":\n" + string.Join("\f", Pages));
            return found[0];
        }

        /// <summary>The words on the line of the given word, left to right.</summary>
        public List<Word> Line(Word word) => Words.Where(w => w.Page == word.Page && Math.Abs(w.Y - word.Y) < 4).OrderBy(w => w.X).ToList();

        public static string Run(string tool, string args)
        {
            var p = Process.Start(new ProcessStartInfo(tool, args) { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }

    /// <summary>
    /// Answers the modal dialogs (PrintPreviewDialog, PrintDialog, MessageBox forms) that code run
    /// on this thread opens: a WinForms timer ticks inside their modal loop, lets each dialog paint
    /// (so a preview renders its pages), then presses its accept button or sets its DialogResult.
    /// Gives the text of each dialog answered (a message box's message).
    /// </summary>
    public static class Dialogs
    {
        public static List<string> Answer(Action action, DialogResult result)
        {
            var texts = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        texts.Add((string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(form) ?? form.Text);
                        form.Refresh();
                        if (result == DialogResult.OK && form.AcceptButton != null) form.AcceptButton.PerformClick();
                        else form.DialogResult = result;
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }
    }
}
