using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace ZalvaRa.UI.Dialogs
{
  /// <summary>
  /// This class provides dialogs which may appear on startup.
  /// </summary>
  public static class StartupDialogs
  {
    /// <summary>
    /// This method asks user whether to optimize database structure.
    /// </summary>
    /// <returns>True on success, false otherwise.</returns>
    public static bool AskUserOptimizeDatabaseStructure()
    {
      // Starts as None; only the OK button makes the method return true.
      DialogResult dr = DialogResult.None;

      // Only "ru" (the core's Russian code) picks the Russian text; any other value shows English.
      if (Program.GetBalanceCore().ActiveLanguage != "ru")
      {
        dr = XtraMessageBox.Show("Database structure optimization is recommended. Would you like to proceed?",
          "Database Structure Optimization", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
      }
      else
      {
        dr = XtraMessageBox.Show("Рекомендуется выполнить оптимизацию структуры базы данных. Продолжить?",
          "Оптимизация структуры базы данных", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
      }

      // True means the user chose OK, not that optimization ran or succeeded; Cancel or closing
      // the box returns false.
      return dr == DialogResult.OK;
    }
  }
}
