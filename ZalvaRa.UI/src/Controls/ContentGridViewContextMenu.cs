/*
 * Context menu for a content grid row, with two items that open the artifact given to the
 * constructor in the current tab or in a new one. Init must run before Show: it rebuilds the items
 * and moves focus to the clicked row, and Show then opens the menu over the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.ArtifactViews;

namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Контекстное меню строки документа в шпаргалке: открыть документ или открыть в новой вкладке.
    /// </summary>
    public class ContentGridViewContextMenu
    {
        private readonly GridView _view;
        private readonly Artifact _artifact;
        private readonly ContentArtifactView _artifactView;
        private readonly ContextMenuStrip _menu = new ContextMenuStrip();

        public ContentGridViewContextMenu(GridView view, Artifact artifact, ContentArtifactView artifactView)
        {
            _view = view;
            _artifact = artifact;
            _artifactView = artifactView;
        }

        /// <summary>Строит пункты меню; строка под курсором становится текущей.</summary>
        public void Init(GridHitInfo hitInfo)
        {
            string lang = Program.GetBalanceCore().ActiveLanguage;
            // Items are cleared and rebuilt on every Init, so repeated calls add no duplicates and
            // the labels follow the current language.
            _menu.Items.Clear();
            _menu.Items.Add(StringLocalizer.Instance.GetString("ContentMenuOpen", lang), null,
                delegate { _artifactView.DisplayDocument(_artifact); });
            _menu.Items.Add(StringLocalizer.Instance.GetString("ContentMenuOpenInNewTab", lang), null,
                delegate { _artifactView.DisplayDocumentNewTab(_artifact); });
            // A click outside a row, or a null hitInfo, leaves the focused row unchanged.
            if (hitInfo != null && hitInfo.InRow)
                _view.FocusedRowHandle = hitInfo.RowHandle;
        }

        /// <summary>Показывает меню в точке грида.</summary>
        public void Show(Point point)
        {
            // point is taken relative to the grid control.
            _menu.Show(_view.GridControl, point);
        }
    }
}
