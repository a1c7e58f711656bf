/*
 * Borderless, always-on-top window with no taskbar entry that shows the window title and a
 * progress bar. Call Init with the range and step size before PerformStep; until then the bar
 * keeps the ProgressBar defaults of 0 to 100 in steps of 10. After that, each PerformStep advances
 * the bar by one step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace StandardCatalogue
{
    /// <summary>
    /// Shown while the catalogue loads its databases; its bar moves one step per loading stage.
    /// </summary>
    public class SplashScreen : Form
    {
        private readonly ProgressBar _progressBar = new ProgressBar();

        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = Color.White;
            Size = new Size(400, 120);
            Controls.Add(new Label { Text = CatalogueResource.WindowTitle, Font = new Font(Font.FontFamily, 14f), Location = new Point(20, 20), AutoSize = true });
            _progressBar.SetBounds(20, 70, 360, 20);
            Controls.Add(_progressBar);
        }

        public void Init(int minimum, int maximum, int step)
        {
            _progressBar.Minimum = minimum;
            _progressBar.Maximum = maximum;
            _progressBar.Step = step;
            _progressBar.Value = minimum;
        }

        public void PerformStep()
        {
            _progressBar.PerformStep();
            // Update repaints the form at once instead of waiting for the message loop, so the bar
            // moves even while the calling thread is busy.
            Update();
        }
    }
}
