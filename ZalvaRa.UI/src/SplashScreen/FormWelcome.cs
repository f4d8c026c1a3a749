/*
 * Draws the startup splash window: a background picture chosen by language, a lime progress bar,
 * and a status line made of the current phrase and the build version. Show sizes the window to the
 * picture, centres it on the primary screen, and shows it either at once or through the animated
 * path. Callers then set Percent, UpdaterAction and ShowVersion and invalidate the window, and
 * PerformPaint redraws from those fields. Close hands off to the base class's hide animation.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalvaRa.UI.Utils;
using ZalvaRa.Options;
using ZalvaRa.UI.Properties;

namespace ZalvaRa.UI.SplashScreen
{
    internal class FormWelcome : FloatingWindow
    {
        private Font m_Font;
        private AnimateMode m_AnimateMode;

        private Brush m_Brush = new SolidBrush(System.Drawing.Color.Gold);
        /// <summary>
        /// Fraction of the bar to fill, from 0 to 1; PerformPaint multiplies it by the form width,
        /// so 0.25 on a 600-pixel form fills 150 pixels.
        /// </summary>
        private float m_Percent = 0.0F;
        private TextureBrush m_TextureBrush;
        private uint m_AnimationTimeToShow;
        private Rectangle m_ClienBounds;
        private StringFormat m_StringFormat;
        /// <summary>
        /// Phrase shown before the version; it stays null until a non-empty phrase is set.
        /// </summary>
        private string m_UpdaterAction = null;
        private bool m_ShowVersion = true;

        //-----------------------------------------------------------------------------

        public FormWelcome()
        {
        }

        // EventHandler
        //-----------------------------------------------------------------------------

        private void FormWelcome_Click(object sender, EventArgs e)
        {
        }

        public string UpdaterAction()
        {
            return m_UpdaterAction;
        }
        public void UpdaterAction( string x )
        {
            // Null or empty input is ignored, so the last non-empty phrase stays on screen.
            if( x != null && x.Length > 0 )
                m_UpdaterAction = x;
        }

        public bool get_ShowVersion()
        {
            return m_ShowVersion;
        }
        public void set_ShowVersion( bool x )
        {
            m_ShowVersion = x;
        }

        public float Percent() 
        {
            return m_Percent;
        }
        public void Percent(float x) 
        {
            m_Percent = x;
        }

        public void Show( AnimateMode animate, uint animationTimeToShow )
        {
            Image img;

                // Only "ru" gets the Russian picture; every other language falls back to the
                // English one.
                img = CommonOptions.CurrentLanguage == "ru" ? global::ZalvaRa.UI.Properties.Resources.a0static : global::ZalvaRa.UI.Properties.Resources.welcomestatic_en;

                // The texture brush tiles the picture; since the form is sized to that picture
                // below, filling the client area paints exactly one copy.
                m_TextureBrush = new TextureBrush(img);
            m_AnimateMode = animate;
            m_AnimationTimeToShow = animationTimeToShow;

            m_Font = new Font( FontFamily.GenericSansSerif, 12.0F, FontStyle.Regular, GraphicsUnit.Pixel);
            CreateForm(img.Size);

            m_ClienBounds = Screen.PrimaryScreen.Bounds;

            // The string format is built only on the first Show and is reused on later calls.
            if (m_StringFormat == null)
            {
                m_StringFormat = new StringFormat();
                m_StringFormat.Alignment = StringAlignment.Near;
                m_StringFormat.LineAlignment = StringAlignment.Near;
                m_StringFormat.Trimming = StringTrimming.EllipsisWord;
            }

            // Centres on the primary screen: on a 1920x1080 screen with a 600x300 picture, left is
            // 960 - 300 = 660 and top is 540 - 150 = 390.
            FormLeft( (m_ClienBounds.Left + m_ClienBounds.Width / 2) - FormWidth() / 2 );
            FormTop( (m_ClienBounds.Top + m_ClienBounds.Height / 2) - FormHeight() / 2 );
            
            // A zero time shows the window at once; any positive time takes the animated path,
            // even with AnimateMode.NONE.
            if (animationTimeToShow > 0)
                ShowAnimate(animate, animationTimeToShow);
            else
                base.Show();
        }

        public void Close(AnimateMode animate, uint animationTimeToShow)
        {
            HideAnimate(animate, animationTimeToShow);
        }

        protected override void PerformPaint(PaintEventArgs e)
        {
            if (Handle != IntPtr.Zero)
            {
                Graphics graphics = e.Graphics;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.FillRectangle( m_TextureBrush, ClientRectangle );
                     
                float width = FormWidth();

                // The bar image is clipped, not stretched, to the form width times m_Percent at a
                // fixed spot, so a percent of 0 draws nothing.
                graphics.DrawImageUnscaledAndClipped(Properties.Resources.img_progressbar_lime, new Rectangle(10, 206, (int)(width * m_Percent), Properties.Resources.img_progressbar_lime.Height));
                StringFormat centerString = new StringFormat();
                // Far alignment on both axes puts the text in the bottom-right corner of the
                // 580x195 box.
                centerString.LineAlignment = StringAlignment.Far;
                centerString.Alignment = StringAlignment.Far;

                String s = string.Empty;
                if( m_UpdaterAction != null )
                    s = UpdaterAction();
                if (m_ShowVersion)
                {
                    // With the phrase "Loading" the text reads "Loading, " followed by the
                    // version, build and kind; with no phrase the comma is left out.
                    s = String.Format("{0}{1}{2} {3} {4}", s, s.Length > 0 ? ", " : string.Empty, Program.VERSION_STRING, BalanceUtils.BuildVersion(), BalanceUtils.BuildVersionKind());
                }
                graphics.DrawString(s, new System.Drawing.Font("Verdana", 10f), Brushes.DarkGray, 
                        new RectangleF( 30,30, 580, 195), centerString);

            }
        }

    }
}
