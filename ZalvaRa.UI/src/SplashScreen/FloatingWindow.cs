using System.Drawing;
using System.Windows.Forms;

namespace ZalvaRa.UI.SplashScreen
{
    /// <summary>
    /// Borderless, topmost, double-buffered window that leaves all drawing to PerformPaint. The
    /// layered-window calls of User32/Gdi32 do not exist off Windows, so this is a plain Form.
    /// </summary>
    internal class FloatingWindow : Form
    {
        public enum AnimateMode
        {
            NONE
        }

        public FloatingWindow()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Gives the window the size of its picture.
        /// </summary>
        protected void CreateForm(Size size)
        {
            ClientSize = size;
        }

        protected void FormLeft(int x)
        {
            Left = x;
        }

        protected void FormTop(int y)
        {
            Top = y;
        }

        protected int FormWidth()
        {
            return Width;
        }

        protected int FormHeight()
        {
            return Height;
        }

        /// <summary>
        /// Shows the window; the only mode, NONE, shows it at once.
        /// </summary>
        protected void ShowAnimate(AnimateMode mode, uint time)
        {
            base.Show();
            Refresh();
        }

        /// <summary>
        /// Hides and closes the window; the only mode, NONE, does it at once.
        /// </summary>
        protected void HideAnimate(AnimateMode mode, uint time)
        {
            base.Hide();
            base.Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PerformPaint(e);
        }

        protected virtual void PerformPaint(PaintEventArgs e)
        {
        }
    }
}
