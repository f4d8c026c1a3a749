namespace ZalvaRa.UI.SplashScreen
{
    internal class FloatingWindow : System.Windows.Forms.Form { public enum AnimateMode { NONE } protected virtual void PerformPaint(System.Windows.Forms.PaintEventArgs e) { } }
}
