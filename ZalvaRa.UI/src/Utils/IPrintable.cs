namespace ZalvaRa.UI.Utils
{
	/// <summary>
	/// Общий интерфейс для всех печатающих компонент.
	/// </summary>
	internal interface IPrintable
	{
	    /// <summary>
        /// Распечатать документ
        /// </summary>
        void Print ();
		/// <summary>
		/// Показать документ в режиме предварительного просмотра
		/// </summary>
		void PrintPreview ();
        /// <summary>
        /// Документ пересчитывается?
        /// </summary>
        bool Calculating { get; }
    } // interface IPrintable
    
    /// <summary>
    /// Printable components that also offer a page setup dialog.
    /// </summary>
    internal interface IPrintableEx: IPrintable
    {
        /// <summary>
        /// Настройки страницы
        /// </summary>
        void PageSetup ();
    } // interface IPrintableEx
}
