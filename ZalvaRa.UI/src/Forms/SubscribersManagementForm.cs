/*
 * Manages subscribers in two grids. The upper grid is an editable table of subscriber rows, and
 * the lower one shows, for each edition, the subscription dates shared by the selected
 * subscribers. The data comes from three shared search results, one each for all subscribers,
 * groups and editions. The Load* methods copy a search result into a list once it has loaded, or
 * start it loading, and OnArtifactUpdated reloads when a search reports SyncDone. Each subscriber
 * row keeps a reference to its domain artifact. Cell edits are copied back onto that artifact by
 * the OnSubscribersRowArtifacting overloads and then saved, while group and subscription edits go
 * through the artifact collections. Selection changes switch the parent MainRibbonForm's buttons
 * and rebuild the subscriptions grid, and both grid layouts are restored from XML on Shown and
 * saved on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.CommonUI;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.UI.Controls;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Форма управления абонентами
    /// </summary>
    public partial class SubscribersManagementForm : DevExpress.XtraEditors.XtraForm, IArtifactView
    {
        /// <summary>
        /// Backing field of isActive; write it only through the property so the key-configuration
        /// ribbon button stays in step with it.
        /// </summary>
        bool isActive1;

        /// <summary>
        /// Редактор групп абонента во всплывающем окне
        /// </summary>
        SubscriberGroupEditorControl subscriberGroupEditor;

        //Данные
        SubscribersDS.SubscribersDataTable subscribersTable = new SubscribersDS.SubscribersDataTable();
        /// <summary>
        /// One row per loaded edition, rebuilt by RefreshSubscription on every selection change;
        /// InitGrid binds it to gSubscribtions, while the subscribers grid is bound later in
        /// LoadDataToGrid.
        /// </summary>
        SubscribersDS.SubscriptionsDataTable subscriptionsTable = new SubscribersDS.SubscriptionsDataTable();

        /// <summary>
        /// Filled by LoadSubscribers from the subscribers search; LoadDataToGrid builds one grid
        /// row per entry, and adding or deleting a subscriber in the grid also edits this list
        /// directly.
        /// </summary>
        List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();
        /// <summary>
        /// Filled by LoadGroups; it also feeds the group popup editor and is where the predefined
        /// group is looked up for new rows and for subscribers losing all their groups.
        /// </summary>
        List<GroupArtifact> groups = new List<GroupArtifact>();
        /// <summary>
        /// Holds only editions whose ID is at most 6, because LoadEditions filters on that;
        /// RefreshSubscription shows one subscription row per entry.
        /// </summary>
        List<EditionArtifact> editions = new List<EditionArtifact>();

        /// <summary>
        /// Путь к файлу настроек грида
        /// </summary>
        string gSubscribersSettingsPath = Path.Combine(FileUtility.GetAppdataPath(), "gSubscribersSettings.xml");

        /// <summary>
        /// Путь к файлу настроек грида
        /// </summary>
        string gSubscribtionsSettingsPath = Path.Combine(FileUtility.GetAppdataPath(), "gSubscribtionsSettings.xml");

        /// <summary>
        /// Состояние формы
        /// </summary>
        /// <remarks>
        /// На основании состояния формы активируется кнопка настройки ключа
        /// </remarks>
        bool isActive
        {
            // Only the getter is side-effect free; the setter below also touches the parent form.
            get { return isActive1; }
            set
            {
                // Requires the form to be hosted with a MainRibbonForm as ParentForm: any other
                // parent makes the cast throw InvalidCastException, and no parent gives a
                // NullReferenceException.
                if (!value)
                    ((MainRibbonForm)ParentForm).btnConfigureKey.Enabled = false;
                else
                    ((MainRibbonForm)ParentForm).btnConfigureKey.Enabled = true;

                // Stored after the button update, so if the cast above throws the field keeps its
                // previous value.
                isActive1 = value;
            }
        }

        /// <summary>
        /// Called once when the form is created; data loading itself waits for the Shown event.
        /// </summary>
        public SubscribersManagementForm()
        {
            // Must run before InitGrid, which uses repositoryItemGroupEditor and gSubscribtions
            // created by the designer code.
            InitializeComponent();

            // Registers the DevExpress bonus and Office skin libraries so their skins become
            // available to the application.
            DevExpress.UserSkins.BonusSkins.Register();
            DevExpress.UserSkins.OfficeSkins.Register();

            // Attaches the group popup editor and binds the subscriptions table; the subscribers
            // table is bound only once data has loaded.
            InitGrid();

            // было "RU-ru": ядро знает только "ru"/"en"
            Text = (Program.GetBalanceCore().ActiveLanguage == "ru") ? "Управление абонентами" : "Manage subscriber(s)";
        }

        /// <summary>
        /// Инициализация грида
        /// </summary>
        public void InitGrid()
        {
            // New subscribers are typed into the empty row at the bottom; OnSubscribersInitNewRow
            // pre-fills it and OnSubscribersRowUpdated saves it.
            gvSubscribers.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;

            // The popup editor of the group column shows this container, which hosts the group
            // checklist control; OnSubscribersRepositoryItemsPopup fills it and
            // OnSubscribersRepositoryItemsQueryResultValue reads the selection back.
            PopupContainerControl cc = new PopupContainerControl();
            subscriberGroupEditor = new SubscriberGroupEditorControl();
            cc.Controls.Add(subscriberGroupEditor);
            repositoryItemGroupEditor.PopupControl = cc;
            repositoryItemGroupEditor.ShowPopupCloseButton = false;
            // The popup opens at least as large as the editor control needs and, with
            // PopupSizeable off, cannot be resized.
            repositoryItemGroupEditor.PopupFormMinSize = subscriberGroupEditor.MinimumSize;
            repositoryItemGroupEditor.PopupSizeable = false;
            // The popup also closes when focus leaves it or the user clicks outside, since the
            // close button is hidden.
            repositoryItemGroupEditor.CloseOnLostFocus = true;
            repositoryItemGroupEditor.CloseOnOuterMouseClick = true;
            subscriberGroupEditor.SetParentForm(this);
            // The subscriptions grid is bound once here; RefreshSubscription later only clears and
            // refills the same table.
            gSubscribtions.DataSource = subscriptionsTable;
        }

        /// <summary>
        /// Reads the stored "isenabled" value as an integer and maps it: 1 gives true, 2 gives
        /// false, and anything else, including 0 from a null value, gives false.
        /// </summary>
        public static bool IsSubscriberEnabled(SubscriberArtifact a)
        {
            int te = Convert.ToInt32(a["isenabled"]);
            return GetIsEnabledValue(te);
        }

        /// <summary>
        /// Преобразует признак активности в значение для хранения
        /// </summary>
        /// <param name="isEnabled">Признак активности</param>
        /// <returns>1 если true, 2 если false</returns>
		public static int GetIsEnabledValue(bool isEnabled)
		{
			// Storage encoding used when writing back in OnSubscribersRowArtifacting: true is
			// stored as 1 and false as 2, never 0.
			return isEnabled ? 1 : 2;
		}

        /// <summary>
        /// Преобразует хранимое значение активности в признак активности
        /// </summary>
        /// <param name="isEnabled">Значение активности</param>
        /// <returns>True если 1 false если 2 или не 1</returns>
        /// <remarks>!Обратить внимание что если что то не 1, все равно falsе</remarks>      
        public static bool GetIsEnabledValue(int isEnabled)
        {
            // Only 1 counts as enabled; for example 0, 2 or 3 all give false.
            switch (isEnabled)
            {
                case 1: return true;
                case 2: return false;
                default: return false;
            }
        }

        /// <summary>
        /// Создание объекта с данными абонента
        /// </summary>
        public static SubscribersDS.SubscribersRow CreateSubscribersRow(SubscribersDS.SubscribersDataTable source, SubscriberArtifact subscriberArtifact)
        {
            // The row is created detached with the table's schema; the caller must add it to the
            // table, as LoadDataToGrid does with AddSubscribersRow.
            SubscribersDS.SubscribersRow row = source.NewSubscribersRow();
            return FillSubscribersRow(row, subscriberArtifact);            
        }

        /// <summary>
        /// Copies one subscriber artifact into a grid row and returns the same row. It is used for
        /// fresh detached rows and also to refresh an existing row after a new subscriber has been
        /// saved.
        /// </summary>
        public static SubscribersDS.SubscribersRow FillSubscribersRow(SubscribersDS.SubscribersRow row, SubscriberArtifact subscriber)
        {
            row.ID = subscriber.ID;
            row.email = Convert.ToString(subscriber["email"]);
            // A missing or empty key is shown as an empty string rather than left null.
            if (string.IsNullOrEmpty(Convert.ToString(subscriber["seckey"])))
            {
                row.securityKey = string.Empty;
            }
            else
            {
                try
                {
                    // The key is held as decimal text and shown as upper-case hexadecimal; for
                    // example "255" becomes "FF" and "4096" becomes "1000".
                    long netLicenseLong = long.Parse(Convert.ToString(subscriber["seckey"]));
                    row.securityKey = Convert.ToString(netLicenseLong, 16).ToUpper();
                }
                catch (FormatException x)
                {
                    // On a format error the warning is logged and securityKey is left untouched: a
                    // fresh row keeps its default, and a refreshed row keeps its previous text.
                    Logger.Warning(x, "Ошибка преобразования");
                }
            }
            row.FIO = Convert.ToString(subscriber["FIO"]);
            row.company = Convert.ToString(subscriber["company"]);
            row.appointment = Convert.ToString(subscriber["appointment"]);
            // The row shows the latest "lastupdate" among the subscriber's subscriptions; with no
            // subscriptions it stays DateTime.MinValue.
            DateTime lastupd = DateTime.MinValue;

            // A collection that has not loaded yet is loaded synchronously, so building rows can
            // block the UI thread while subscriptions load.
            SubscriptionCollection coll = ((SubscriptionCollection)subscriber["Subscriptions"]);
            if (!coll.IsLoaded)
                coll.StartLoadingSync();
            coll.Artifacts.ForEach
                (
                    delegate(Artifact s)
                    {
                        // Keeps the maximum; for example, subscriptions updated at times T1 < T2
                        // leave lastUpdate at T2 whatever their order.
                        if (((DateTime)s["lastupdate"]) > lastupd)
                            lastupd = ((DateTime)s["lastupdate"]);
                    }
                );

            row.lastUpdate = lastupd;
            row.OKPO = Convert.ToString(subscriber["OKPO"]);
            row.telephone = Convert.ToString(subscriber["tel"]);
            row.requisites = Convert.ToString(subscriber["requisites"]);

            // Convert.ToDateTime turns a null value into DateTime.MinValue, and Convert.ToInt32
            // below turns null into 0.
            row.lastKeyUpdate = Convert.ToDateTime(subscriber["lastkeyupdate"]);
            row.netLicense = Convert.ToInt32(subscriber["netlic"]);
            row.isEnabled = IsSubscriberEnabled(subscriber);
            
            // Both the display text and the list come from the same "Groups" collection; the first
            // call loads it if needed, so the second call finds it already loaded.
            row.group = GetGroupColumnTextForSubscriber(subscriber);
            row.groupList = GroupsList.FromSubscriber(subscriber);

            // Указатель на доменную логическую структуру вставляем в источник данных таблицы
            row.subscriberArtifact = subscriber;
            // The same row instance is returned so callers can chain this after NewSubscribersRow.
            return row;
        }

        /// <summary>
        /// Текст колонки групп абонента: имена его групп через ", "
        /// </summary>
        public static string GetGroupColumnTextForSubscriber(SubscriberArtifact subscriber)
        {
            // Names are joined in collection order; for example groups named "A" and "B" give "A,
            // B", and a subscriber with no groups gives an empty string.
            return GroupsList.FromSubscriber(subscriber).ToString();
        }

        #region Вспомогательные методы - функции поиска выделенных абонентов, получения их списка и загрузки информации

        /// <summary>
        /// Рекурсивно получаем строки абонентов, включая строки внутри строк группировки
        /// </summary>
        /// <param name="gView">Представление грида</param>
        /// <param name="gListIndex">Хэндл строки</param>
        /// <returns>Список строк абонентов</returns>
        public static List<SubscribersDS.SubscribersRow> GetSubRowsRecursive(DevExpress.XtraGrid.Views.Grid.GridView gView, int gListIndex)
        {
            // Walks the grid's grouping depth first: a group row is replaced by the rows under it,
            // at any depth, and a data row is returned as its SubscribersRow. If a group row and
            // one of its own rows are both selected, that row is returned twice.
            List<SubscribersDS.SubscribersRow> subscriberRows = new List<SubscribersDS.SubscribersRow>();
            if (gView.IsGroupRow(gListIndex))
            {
                for(int i = 0; i < gView.GetChildRowCount(gListIndex); i++)
                    subscriberRows.AddRange(GetSubRowsRecursive(gView, gView.GetChildRowHandle(gListIndex,i)));
            }
            else
            {
                subscriberRows.Add((SubscribersDS.SubscribersRow)gView.GetDataRow(gListIndex));
            }
            return subscriberRows;
        }

        /// <summary>
        /// Абонент в текущей строке грида
        /// </summary>
        /// <returns>Указатель на абонента</returns>
        public SubscriberArtifact GetFocusedSubscriber()
        {
            // Requires the focused handle to be a data row; the row view is cast without a null
            // check, so a focused row with no row object makes this throw.
            int focus = gvSubscribers.FocusedRowHandle;
            DataRowView dr = (DataRowView)gvSubscribers.GetRow(focus);
            SubscribersDS.SubscribersRow row = (SubscribersDS.SubscribersRow)dr.Row;
            return (SubscriberArtifact)row.subscriberArtifact;
        }

        /// <summary>
        /// Загруженный список групп
        /// </summary>
        public List<GroupArtifact> GetGroups()
        {
            // Returns the form's live list, so changes made by the caller change what the form
            // itself uses.
            return groups;
        }

        /// <summary>
        /// Заполняет список абонентов из результата поиска
        /// </summary>
        /// <returns>True если результат поиска уже загружен</returns>
        private bool LoadSubscribers()
        {
            // Cleared first so the list never mixes old and new results. When the search is not
            // loaded, it only starts loading and returns false, and the list fills on the next
            // call, made from OnArtifactUpdated once SyncDone arrives.
            subscribers.Clear();
            if (SearchArtifact.GetAllSubscribers.Result.IsLoaded)
            {
                if (SearchArtifact.GetAllSubscribers.Result.Artifacts.Count != 0)
                {
                    foreach (Artifact a in SearchArtifact.GetAllSubscribers.Result.Artifacts)
                    {
                        subscribers.Add((SubscriberArtifact)a);
                        // Each subscriber's subscriptions are started loading asynchronously here;
                        // if they have not finished by the time rows are built, FillSubscribersRow
                        // loads them synchronously.
                        if (!((SubscriptionCollection)a["Subscriptions"]).IsLoaded)
                        {
                            ((SubscriptionCollection)a["Subscriptions"]).StartLoading();
                        }
                    }
                }
                return true;
            }
            else
            {
                SearchArtifact.GetAllSubscribers.Result.StartLoading();
                return false;
            }
        }

        /// <summary>
        /// Заполняет список групп из результата поиска
        /// </summary>
        /// <returns>True если результат поиска уже загружен</returns>
        private bool LoadGroups()
        {
            // Same pattern as LoadSubscribers: copy when loaded, otherwise start loading and
            // return false; each group's subscriber collection is also started loading.
            groups.Clear();
            if (SearchArtifact.GetAllGroups.Result.IsLoaded)
            {
                foreach (Artifact a in SearchArtifact.GetAllGroups.Result.Artifacts)
                {
                    groups.Add((GroupArtifact)a);
                    if (!((SubscribersCollection)a["Subscribers"]).IsLoaded)
                    {
                        ((SubscribersCollection)a["Subscribers"]).StartLoading();
                    }
                }
                return true;
            }
            else
            {
                SearchArtifact.GetAllGroups.Result.StartLoading();
                return false;
            }
        }

        /// <summary>
        /// Заполняет список изданий из результата поиска
        /// </summary>
        /// <returns>True если результат поиска уже загружен</returns>
        private bool LoadEditions()
        {
            // Same pattern again; editions with an ID above 6 are skipped here and so never get a
            // row in the subscriptions grid.
            editions.Clear();
            if (SearchArtifact.GetAllEditions.Result.IsLoaded)
            {
                foreach (Artifact a in SearchArtifact.GetAllEditions.Result.Artifacts)
                {
                    if (a.ID <= 6)
                    {
                        editions.Add((EditionArtifact)a);
                        if (!((SubscriptionCollection)a["Subscriptions"]).IsLoaded)
                        {
                            ((SubscriptionCollection)a["Subscriptions"]).StartLoading();
                        }
                    }
                }
                return true;
            }
            else
            {
                SearchArtifact.GetAllEditions.Result.StartLoading();
                return false;
            }
        }

        /// <summary>
        /// Получаем список хэндлов строк абонентов, выделенных в гриде
        /// </summary>
        /// <returns>Список хэндлов строк</returns>
        /// <remarks>Строки группировки раскрываются до входящих в них строк абонентов</remarks>
        private List<int> GetSelectedRowHandles()
        {
            // Expands the selection into data row handles, opening group rows to their rows; it
            // works like GetSelectedSubscribersRows but returns handles instead of rows.
            List<int> rowHandles = new List<int>();
            int[] selRow = gvSubscribers.GetSelectedRows();
            foreach (int i in selRow)
            {
                rowHandles.AddRange(GetRowHandlesRecursive(gvSubscribers, i));
            }
            return rowHandles;
        }

        /// <summary>
        /// A group row contributes the handles of all rows below it, a data row contributes its own
        /// handle.
        /// </summary>
        private List<int> GetRowHandlesRecursive(DevExpress.XtraGrid.Views.Grid.GridView gView, int gListIndex)
        {
            List<int> rowHandles = new List<int>();
            if (gView.IsGroupRow(gListIndex))
            {
                for (int i = 0; i < gView.GetChildRowCount(gListIndex); i++)
                    rowHandles.AddRange(GetRowHandlesRecursive(gView, gView.GetChildRowHandle(gListIndex, i)));
            }
            else
            {
                rowHandles.Add(gListIndex);
            }
            return rowHandles;
        }

        /// <summary>
        /// Получаем список выделенных абонентов в виде списка строк в таблице механизма Data.
        /// </summary>
        /// <returns>Список строк</returns>
        public List<SubscribersDS.SubscribersRow> GetSelectedSubscribersRows()
        {
            // Uses the grid's current selection, with group rows expanded, so the result follows
            // the grid's current grouping and filtering.
            List<SubscribersDS.SubscribersRow> newRows = new List<SubscribersDS.SubscribersRow>();
            int[] selRow = gvSubscribers.GetSelectedRows();
            foreach(int i in selRow)
            {
                newRows.AddRange(GetSubRowsRecursive(gvSubscribers, i));
            }            
            return newRows;
        }
        
        /// <summary>
        /// Получаем список выделенных абонентов для работы с ними в функциях менеджера.
        /// </summary>
        /// <returns>Список абонентов в котором получаем указатели на абонентов выделенных</returns>
        public List<SubscriberArtifact> GetSelectedSubscribers()
        {
            // This local list hides the field of the same name. Rows without an artifact
            // reference, such as a row added in the grid that is still being saved, are skipped,
            // so the count can be lower than the number of selected rows.
            List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();
            List<SubscribersDS.SubscribersRow> rows = GetSelectedSubscribersRows();

            foreach (SubscribersDS.SubscribersRow row in rows)
            {
                if (row != null && !row.IssubscriberArtifactNull())
                {
                    subscribers.Add((SubscriberArtifact)row.subscriberArtifact);
                }

            }
            return subscribers;
        }

        /// <summary>
        /// Получение списка обновленных абонентов
        /// </summary>
        /// <returns>Список абонентов</returns>
        /// <remarks>Получает из таблицы в памяти строки, которые были модифицированны</remarks>
        private List<SubscribersDS.SubscribersRow> GetModifiedSubscribersRows()
        {
            // Because rows are marked with AcceptChanges after every save and after loading, only
            // edits that have not been saved yet show up as Modified.
            List<SubscribersDS.SubscribersRow> subscribersRows = new List<SubscribersDS.SubscribersRow>();

            SubscribersDS.SubscribersDataTable dt = subscribersTable;
            foreach (SubscribersDS.SubscribersRow row in dt.Rows)
            {
                if (DataRowState.Modified == row.RowState)
                {
                    subscribersRows.Add(row);
                }
            }

            return subscribersRows;
        }

        /// <summary>
        /// Получение списка удаленных абонентов
        /// </summary>
        /// <returns>Список абонентов</returns>
        /// <remarks>Получает из таблицы в памяти строки, которые были удалены</remarks>
        private List<SubscribersDS.SubscribersRow> GetDeletedSubscribersRows()
        {
            // Returns rows in Deleted state; rows removed with RemoveSubscribersRow leave the
            // table entirely and are not listed here.
            List<SubscribersDS.SubscribersRow> subscribersRows = new List<SubscribersDS.SubscribersRow>();

            SubscribersDS.SubscribersDataTable dt = subscribersTable;
            foreach (SubscribersDS.SubscribersRow row in dt.Rows)
            {
                if (DataRowState.Deleted == row.RowState)
                {
                    subscribersRows.Add(row);
                }
            }

            return subscribersRows;
        }

        /// <summary>
        /// Получение указателей на абонентов из модифицированных строк таблицы
        /// </summary>
        /// <returns>Список абонентов</returns>
        private List<SubscriberArtifact> GetModifiedSubscribers()
        {
            // Each artifact is cast from the row's reference column, so every modified row must
            // carry one.
            List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();

            List<SubscribersDS.SubscribersRow> rows = GetModifiedSubscribersRows();
            
            foreach (SubscribersDS.SubscribersRow row in rows)
            {
                subscribers.Add((SubscriberArtifact)row.subscriberArtifact);
            }
            return subscribers;
        }

        /// <summary>
        /// Получаем список абонентов по одному указателю
        /// </summary>
        /// <param name="subscriber">Указатель абонента</param>
        /// <returns>Список абонентов</returns>
        private List<SubscribersDS.SubscribersRow> GetSubscribersRow(SubscriberArtifact subscriber)
        {
            // Wraps the single subscriber so the list overload does the search.
            List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();
            subscribers.Add(subscriber);

            return GetSubscribersRow(subscribers);
        }

        /// <summary>
        /// Получаем список абонентов по списку указателей
        /// </summary>
        /// <param name="subscribers">Указатели абонентов</param>
        /// <returns>Список абонентов</returns>
        private List<SubscribersDS.SubscribersRow> GetSubscribersRow(List<SubscriberArtifact> subscribers)
        {
            // Linear scan of the whole table for each subscriber, matching by == on the stored
            // reference; a subscriber with no row contributes nothing.
            List<SubscribersDS.SubscribersRow> rows = new List<SubscribersDS.SubscribersRow>();
            SubscribersDS.SubscribersDataTable source = subscribersTable;

            foreach (SubscriberArtifact subscriber in subscribers)
            {
                for (int i = 0; i < source.Rows.Count; i++)
                {
                    if (((SubscribersDS.SubscribersRow)source.Rows[i]).subscriberArtifact == subscriber)
                    {
                        rows.Add((SubscribersDS.SubscribersRow)source.Rows[i]);                        
                    }
                }
            }
            return rows;
        }
        #endregion
        #region Работа с группами. Методы перекачки групп и их отображения

        /// <summary>
        /// Условие выборки предопределенной группы с ID = 1
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        static bool GroupDefas(GroupArtifact group)
        {
            return group.ID == 1;
        }

        /// <summary>
        /// Lets the same test serve as a predicate over collections typed as Artifact; an element
        /// that is not a GroupArtifact makes the cast throw.
        /// </summary>
        static bool GroupDefas(Artifact group)
        {
            return GroupDefas((GroupArtifact)group);
        }

        /// <summary>
        /// Removing a subscriber from its last remaining group deletes the subscriber instead of
        /// disconnecting it: DeleteChild runs, the subscriber leaves the local list, the subscriber
        /// search is invalidated and the loop stops. The count is checked again after each
        /// disconnect. For example, a subscriber in G1 and G2 asked to leave both is disconnected
        /// from G1, and if its Groups collection then reports one group, it is deleted through G2.
        /// </summary>
        public void DisconnectSubscriberFromGroups(SubscriberArtifact subscriber, List<GroupArtifact> groups)
        {
            bool deleteSubscriber = false;

            // The count comes from the subscriber's "Groups" collection as it stands now, before
            // any group is processed.
            if (((ArtifactCollection)subscriber["Groups"]).Artifacts.Count == 1)
                deleteSubscriber = true;

            foreach (GroupArtifact group in groups)
            {
                // The group's subscriber collection must be loaded before a child can be deleted
                // or disconnected through it.
                if (!((SubscribersCollection)group["Subscribers"]).IsLoaded)
                {
                    ((SubscribersCollection)group["Subscribers"]).StartLoadingSync();
                }

                if (deleteSubscriber)
                {
                    ((SubscribersCollection)group["Subscribers"]).DeleteChild(subscriber);
                    subscribers.Remove(subscriber);
                    SearchArtifact.GetAllSubscribers.Result.Invalidate();
                    // After a deletion any remaining groups in the list are ignored.
                    break;
                }
                else
                {
                    ((SubscribersCollection)group["Subscribers"]).DisconnectChild(subscriber);
                    if (((ArtifactCollection)subscriber["Groups"]).Artifacts.Count == 1)
                        deleteSubscriber = true;
                }
            }
        }

        /// <summary>
        /// Groups whose subscriber collection already contains the subscriber are skipped, so
        /// connecting twice does not add a duplicate.
        /// </summary>
        public void ConnectSubscriberToGroups(SubscriberArtifact subscriber, List<GroupArtifact> groups)
        {
            foreach (GroupArtifact group in groups)
            {
                if (!((SubscribersCollection)group["Subscribers"]).Artifacts.Contains(subscriber))
                    ((SubscribersCollection)group["Subscribers"]).AddExistingChild(subscriber);
            }
        }
            
        /// <summary>
        /// Adds each subscriber to the given groups and then takes it out of the predefined group
        /// if that group is not one of the targets; an empty group list does nothing. The
        /// predefined group is found before connecting. Connecting first means the subscriber
        /// already has another group when the predefined one is removed, so
        /// DisconnectSubscriberFromGroups disconnects rather than deletes, as long as the Groups
        /// collection reflects the new connection.
        /// </summary>
        private void OnSubscribersReloadedOnBackThread(List<SubscriberArtifact> subscribers, List<GroupArtifact> groups)
        {
            if (groups.Count > 0)
            {
                foreach(SubscriberArtifact subscriber in subscribers)
                {
                    if (!((ArtifactCollection)subscriber["Groups"]).IsLoaded)
                        ((ArtifactCollection)subscriber["Groups"]).StartLoadingSync();

                    GroupArtifact f = (GroupArtifact)((ArtifactCollection)subscriber["Groups"]).Artifacts.Find(GroupDefas);
                    ConnectSubscriberToGroups(subscriber, groups);
                    if (f != null && !groups.Contains(f))
                    {
                        List<GroupArtifact> l = new List<GroupArtifact>();
                        l.Add(f);
                        DisconnectSubscriberFromGroups(subscriber, l);
                    }
                }
            }
        }
        
        /// <summary>
        /// Отключение абонентов от указанных групп
        /// </summary>
        /// <param name="subscribers">Абоненты</param>
        /// <param name="groups">Группы, от которых отключаются абоненты</param>
        /// <remarks>Если абонент отключается от всех своих групп, он подключается к предопределенной группе</remarks>
        private void OnSubscribersGroupsChanging(List<SubscriberArtifact> subscribers, List<GroupArtifact> groups)
        {
            // Takes subscribers out of the given groups without ever leaving them in none. If
            // every current group would be removed, the predefined group is connected first, and
            // this connect-then-disconnect order keeps the last disconnect from becoming a
            // deletion. For example, old groups {G1, G2} with {G1} removed only disconnect G1,
            // while removing {G1, G2} first adds the predefined group. A subscriber with no groups
            // at all matches 0 == 0 and is added to the predefined group.
            if (groups.Count > 0)
            {
                foreach (SubscriberArtifact subscriber in subscribers)
                {
                    List<GroupArtifact> toDisconnect = new List<GroupArtifact>();
                    List<GroupArtifact> toConnect = new List<GroupArtifact>();
                    List<GroupArtifact> oldgroups = new List<GroupArtifact>();

                    if (!((ArtifactCollection)subscriber["Groups"]).IsLoaded)
                    {
                        ((ArtifactCollection)subscriber["Groups"]).StartLoadingSync();
                    }

                    foreach (Artifact groupu in ((ArtifactCollection)subscriber["Groups"]).Artifacts)
                    {
                        oldgroups.Add((GroupArtifact)groupu); //конвертим Artifacts в GroupArtifact
                    }

                    foreach (GroupArtifact a in oldgroups)
                    {
                        if (groups.Contains(a))
                        {
                            toDisconnect.Add(a);
                        }
                    }
                    if (toDisconnect.Count == oldgroups.Count)
                    {
                        toConnect.Add(this.groups.Find(GroupDefas));
                    }

                    ConnectSubscriberToGroups(subscriber, toConnect);
                    DisconnectSubscriberFromGroups(subscriber, toDisconnect);
                }
            }
        }
        #endregion

        #region Работа с подписками. Похожие методы на свои аналоги в работе с группами

        /// <summary>
        /// Writes one edited subscription row, which stands for one edition, to every given
        /// subscriber. Where the subscriber has no subscription to that edition, one is created;
        /// otherwise the dates entered overwrite its dates. Clearing both dates deletes that
        /// subscription.
        /// </summary>
        private void OnSubscribersHavingNewSubscription(List<SubscriberArtifact> subscribers, SubscribersDS.SubscriptionsRow subscription)
        {
            foreach (SubscriberArtifact subscriber in subscribers)
            {
                SubscriptionCollection collection = (SubscriptionCollection)subscriber["Subscriptions"];
                if (!collection.IsLoaded)
                {
                    collection.StartLoadingSync();
                }

                List<Artifact> subscriptions = (collection).Artifacts;
                SubscriptionArtifact subscriptionToEdit = (SubscriptionArtifact)subscriptions.Find(delegate(Artifact source)
                {
                    bool result = false;

                    // The stored "editionid" must be a boxed int for this unboxing cast to work.
                    result = (int)source["editionid"] == subscription.editionID;

                    return result;
                });

                if (subscriptionToEdit == null)
                {
                    // Only this branch moves the end to 23:59:59 of its day; for example an end of
                    // 15 March becomes 15 March 23:59:59. An edited subscription stores its end as
                    // entered. Begin is read without a null check here, which relies on
                    // OnSubscriptionValidateRow requiring both dates whenever any selected
                    // subscriber lacks the edition (state 3).
                    DateTime editedSubscriptionEnds = new DateTime(subscription.end.Year, subscription.end.Month, subscription.end.Day, 23, 59, 59);

                    ArtifactStub stub = collection.AddNewChild();
                    stub["subscribes"] = subscription.begin;
                    stub["subscribtos"] = editedSubscriptionEnds;
                    stub["editionid"] = subscription.editionID;

                    // The stub becomes a real subscription only when SaveChild runs; setting its
                    // fields alone does not save anything.
                    collection.SaveChild(stub);
                }
                else
                {
                    // A blank date means "keep each subscriber's own date", which is how a state-2
                    // cell can be left blank while the other date is changed.
                    if (!subscription.IsbeginNull())
                    {
                        subscriptionToEdit["subscribes"] = subscription.begin;
                    }
                    if (!subscription.IsendNull())
                    {
                        subscriptionToEdit["subscribtos"] = subscription.end;
                    }
                    if (subscription.IsbeginNull() && subscription.IsendNull())
                    {
                        collection.DeleteChild(subscriptionToEdit);
                    }
                    else
                    {
                        subscriptionToEdit.SaveSync();
                    }
                }
            }

            // Marks the dates just written as common to the selection, so
            // OnSubscribersRowCellStyle stops shading them grey.
            if (!subscription.IsendNull())
                subscription.endState = 1;
            if (!subscription.IsbeginNull())
                subscription.beginState = 1;
        }

        /// <summary>
        /// Изменение подписки одного абонента
        /// </summary>
        /// <param name="subscriber">Абонент</param>
        /// <param name="dateFrom">Начало подписки</param>
        /// <param name="dateTo">Окончание подписки</param>
        /// <param name="idEdition">ID издания</param>
        private void OnSubscribersChangingSubscribtion(SubscriberArtifact subscriber, DateTime dateFrom, DateTime dateTo, int idEdition)
        {
            List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();
            subscribers.Add(subscriber);
            OnSubscribersChangingSubscribtion(subscriber, dateFrom, dateTo, idEdition);
        }

        /// <summary>
        /// Обновляем строки-грида подписок новыми данными
        /// </summary>
        private void RefreshSubscription()
        {
            // Returns before clearing, so the subscriptions grid keeps its previous rows until all
            // three lists are loaded.
            if (editions.Count == 0 || groups.Count == 0 || this.subscribers.Count == 0)
                return;

            // Cleared before the selection is checked, so an empty selection leaves an empty grid.
            subscriptionsTable.Clear();

            List<SubscriberArtifact> subscribers = GetSelectedSubscribers();
            if (subscribers.Count == 0)
                return;

            // Builds one row per loaded edition, whether or not any selected subscriber subscribes
            // to it.
            using (List<EditionArtifact>.Enumerator ie = editions.GetEnumerator())
            {
                while (ie.MoveNext())
                {
                    EditionArtifact edition = ie.Current;
                    SubscribersDS.SubscriptionsRow row = subscriptionsTable.NewSubscriptionsRow();
                    row.editionID = edition.ID;

                    // узнаем какой язык используется в системе
                    row.editionName = (Program.GetBalanceCore().ActiveLanguage == "ru") ? (string)edition["NameRus"] : (string)edition["NameUkr"]; // ключи издания: NameRus/NameUkr
                    // Begin state must be computed before end state: it is the one that loads
                    // subscription collections, and the end-state check reads them without
                    // loading.
                    row.beginState = GetSubscriptionBeginState(edition, subscribers);
                    row.endState = GetSubscriptionEndState(edition, subscribers);

                    // When all selected subscribers share the begin date, it is read from the
                    // first one's subscription to this edition; states 2 and 3 leave the cell
                    // null.
                    if (row.beginState == 1)
                    {
                        row.begin =
                            (DateTime)
                            ((ArtifactCollection)subscribers[0]["Subscriptions"]).
                                Artifacts.Find(delegate(Artifact ar)
                                {
                                    return (int)ar["editionid"] == edition.ID;
                                })["subscribes"];
                    }
                    // Same rule for the end date; a null cell with state 2 shows a differing value
                    // that is kept unless the user types a new one.
                    if (row.endState == 1)
                    {
                        row.end =
                            (DateTime)
                            ((ArtifactCollection) subscribers[0]["Subscriptions"]).
                                Artifacts.Find(delegate(Artifact ar)
                                {
                                    return (int) ar["editionid"] == edition.ID;
                                })["subscribtos"];
                    }
                    // Rows are added in the order of the editions list.
                    subscriptionsTable.AddSubscriptionsRow(row);
                }
            }
        }

        /// <summary>
        /// Определяет, имеет ли выделенный набор абонентов (subscribers) подписку edition и начало подписки
        /// </summary>
        /// <param name="edition"></param>
        /// <param name="subscribers"></param>
        /// <returns>1 - начало совпадает у всех, 2 - различается, 3 - подписки нет</returns>
        private int GetSubscriptionBeginState(EditionArtifact edition, List<SubscriberArtifact> subscribers)
        {
            // Returns 3 as soon as any selected subscriber lacks this edition, even if others have
            // it. Otherwise every subscriber's begin is compared with the first subscriber's, and
            // one mismatch fixes the result at 2. For example begins d1, d1 give 1; d1, d1, d2
            // give 2; a single subscriber always gives 1 or 3.
            bool compareResult = true;
            foreach (SubscriberArtifact subscriber in subscribers)
            {
                if (!((SubscriptionCollection)subscriber["Subscriptions"]).IsLoaded)
                    ((SubscriptionCollection)subscriber["Subscriptions"]).StartLoadingSync();

                SubscriptionArtifact subscriberWithSubscribtion =
                    (SubscriptionArtifact)
                    ((SubscriptionCollection)subscriber["Subscriptions"]).Artifacts.Find(
                        delegate(Artifact source)
                        {
                            return (int)source["editionid"] == edition.ID;
                        });

                if (subscriberWithSubscribtion == null)
                    return 3;

                DateTime subscriptionBegin = Convert.ToDateTime(subscriberWithSubscribtion["subscribes"]);

                List<Artifact> firstSubscriberSubscriptions = ((SubscriptionCollection)subscribers[0]["Subscriptions"]).Artifacts;
                DateTime firstSubscriptionBegin = Convert.ToDateTime(firstSubscriberSubscriptions.Find(
                        delegate(Artifact source)
                        {
                            return (int)source["editionid"] == edition.ID;
                        })["subscribes"]);

                if (firstSubscriptionBegin == subscriptionBegin && compareResult)
                    compareResult = true;
                else
                    compareResult = false;
            }

            return compareResult ? 1 : 2;
        }

        /// <summary>
        /// Определяет, имеет ли выделенный набор абонентов(subscribers) подписку edition и окончание подписки
        /// </summary>
        /// <param name="edition"></param>
        /// <param name="subscribers"></param>
        /// <returns>1 - окончание совпадает у всех, 2 - различается, 3 - подписки нет</returns>
        private int GetSubscriptionEndState(EditionArtifact edition, List<SubscriberArtifact> subscribers)
        {
            // Same comparison for end dates. It does not load collections and depends on
            // GetSubscriptionBeginState having run first; when that returned early at subscriber
            // k, this loop also returns 3 at k, before it reaches any collection that was not
            // loaded.
            bool compareResult = true;
            foreach (SubscriberArtifact subscriber in subscribers)
            {
                SubscriptionArtifact subscriberWithSubscribtion =
                    (SubscriptionArtifact)
                    ((SubscriptionCollection)subscriber["Subscriptions"]).Artifacts.Find(
                        delegate(Artifact source)
                        {
                            return (int)source["editionid"] == edition.ID;
                        });

                if (subscriberWithSubscribtion == null)
                    return 3;

                DateTime subscriptionEnd = Convert.ToDateTime(subscriberWithSubscribtion["subscribtos"]);

                List<Artifact> firstSubscriberSubscriptions = ((SubscriptionCollection)subscribers[0]["Subscriptions"]).Artifacts;
                DateTime firstSubscriptionEnd = Convert.ToDateTime(firstSubscriberSubscriptions.Find(
                        delegate(Artifact source)
                        {
                            return (int)source["editionid"] == edition.ID;
                        })["subscribtos"]);

                if (firstSubscriptionEnd == subscriptionEnd && compareResult)
                    compareResult = true;
                else
                    compareResult = false;
            }

            return compareResult ? 1 : 2;
        }
        #endregion
        #region Работа с абонентами. Метод перевода из таблицы в памяти в домен-логическую структуру Artifact и обратно.

        /// <summary>
        /// Group overload, chosen when the argument is typed SubscriberArtifact. It compares the
        /// row's group list with the subscriber's current groups, connects the added ones, then
        /// disconnects the removed ones. Connecting first keeps a swap such as {G1} to {G2} from
        /// deleting the subscriber. Clearing every group disconnects all but one, and the last one
        /// deletes the subscriber through DisconnectSubscriberFromGroups.
        /// </summary>
        private void OnSubscribersRowArtifacting(SubscribersDS.SubscribersRow row, SubscriberArtifact subscriber)
        {
            List<GroupArtifact> addGroup = new List<GroupArtifact>();
            List<GroupArtifact> delGroup = new List<GroupArtifact>();

            // The row's groupList must hold a GroupsList; the cast fails for any other value.
            List<GroupArtifact> groups = (GroupsList)row.groupList;
            List<GroupArtifact> oldGroups = new List<GroupArtifact>();

            if (!((ArtifactCollection)subscriber["Groups"]).IsLoaded)
            {
                ((ArtifactCollection)subscriber["Groups"]).StartLoadingSync();
            }

            //Получаем старую коллекцию груп абонентов
            foreach (Artifact a in ((ArtifactCollection)subscriber["Groups"]).Artifacts)
            {
                oldGroups.Add((GroupArtifact)a);
            }

            //Строим список на добавление груп
            foreach (GroupArtifact aGroup in groups)
            {
                if (!oldGroups.Contains(aGroup))
                {
                    addGroup.Add(aGroup);
                }
            }

            //Строим список на удаление груп
            foreach (GroupArtifact aGroup in oldGroups)
            {
                if (!groups.Contains(aGroup))
                {
                    delGroup.Add(aGroup);
                }
            }

            //Подключаем
            ConnectSubscriberToGroups(subscriber, addGroup);

            //Отключаем
            DisconnectSubscriberFromGroups(subscriber, delGroup);
        }

        /// <summary>
        /// Field overload, chosen when the argument is typed Artifact. Each non-null column is
        /// copied to its artifact key, and null columns leave the artifact's value untouched. ID,
        /// securityKey and the group columns are never written back, and isEnabled is stored as 1
        /// or 2.
        /// </summary>
        private void OnSubscribersRowArtifacting(SubscribersDS.SubscribersRow row, Artifact subscriber)
        {
            if (!row.IsemailNull())
                subscriber["email"] = row.email;
            if (!row.IsFIONull())
                subscriber["FIO"] = row.FIO;
            if (!row.IscompanyNull())
                subscriber["company"] = row.company;
            if (!row.IsappointmentNull())
                subscriber["appointment"] = row.appointment;
            if (!row.IslastUpdateNull())
                subscriber["lastupdate"] = row.lastUpdate;
            if (!row.IsOKPONull())
                subscriber["OKPO"] = row.OKPO;
            if (!row.IstelephoneNull())
                subscriber["tel"] = row.telephone;
            if (!row.IsrequisitesNull())
                subscriber["requisites"] = row.requisites;
            if (!row.IslastKeyUpdateNull())
                subscriber["lastkeyupdate"] = row.lastKeyUpdate;
            if (!row.IsnetLicenseNull())
                subscriber["netlic"] = row.netLicense;
            if (!row.IsisEnabledNull())
                subscriber["isenabled"] = GetIsEnabledValue(row.isEnabled);
        }

        /// <summary>
        /// Обновление данных с сервера
        /// </summary>
        public void ReloadData()
        {
            // Clears both tables first, so the grids go empty even when data is not ready. Because
            // of short-circuit evaluation, when subscribers are not loaded, groups and editions
            // are not even started here. The grid is filled only when all three are already
            // loaded, and otherwise the next SyncDone through OnArtifactUpdated calls this again.
            ClearGridsDataTables(); // Принудительная очитка гридов

            if (!LoadSubscribers() ||
                !LoadGroups() ||
                !LoadEditions())
            {                
            }
            else
            {
                // Загрузка таблиц в оперативную память на основании загруженных указателей
                LoadDataToGrid();
            }
        }

        /// <summary>
        /// When the subscribers search is loaded, adds one row per entry in the subscribers list
        /// and rebinds the grid. Otherwise it only starts loading the search.
        /// </summary>
        internal void LoadDataToGrid()
        {
            //NOTE помним, что указатель на абонента имеет свою коллекцию груп и подписок со своими указателями, которые тоже будут загружаться

            if (!SearchArtifact.GetAllSubscribers.Result.IsLoaded)
            {
                SearchArtifact.GetAllSubscribers.Result.StartLoading();
            }
            else
            {
                SubscribersDS.SubscribersDataTable x = subscribersTable;

                #region Загрузка данных абонентов
                foreach (Artifact a in subscribers)
                {
                    // Building each row may load that subscriber's subscriptions and groups
                    // synchronously.
                    SubscribersDS.SubscribersRow xe = CreateSubscribersRow(x, a as SubscriberArtifact);
                    x.AddSubscribersRow(xe);
                }
                #endregion
                // Marks every loaded row Unchanged, so that OnSubscribersRowUpdated later tells
                // new rows (Added) from user edits (Modified).
                x.AcceptChanges();
                gSubscribers.DataSource = x;
            }
        }

        /// <summary>
        /// Only empties the tables; the artifact lists are kept.
        /// </summary>
        public void ClearGridsDataTables()
        {
            subscribersTable.Clear();
            subscriptionsTable.Clear();
        }

        /// <summary>
        /// Starts or copies the three searches without touching the grids.
        /// </summary>
        public void Initialize()
        {
            LoadSubscribers();
            LoadGroups();
            LoadEditions();
        }

        /// <summary>
        /// Unlike FormClosing, this also clears the editions list.
        /// </summary>
        public void Shutdown()
        {
            ClearGridsDataTables();
            subscribers.Clear();
            groups.Clear();
            editions.Clear();
        }

        #endregion
        #region Обработка событий


        /// <summary>
        /// When one of the three searches reports SyncDone, its list is refreshed, and an empty
        /// subscriber result shows a message. Any update of those searches, of any kind, then
        /// triggers ReloadData, which fills the grid only once all three are loaded. A Loading
        /// update for a subscriber refreshes the focused row only.
        /// </summary>
        public void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind reason)
        {
            #region Обновление абонентов, групп или подписок
            if (artifact.Equals(SearchArtifact.GetAllSubscribers) && reason == ArtifactUpdateKind.SyncDone)
            {
                LoadSubscribers();

                if (SearchArtifact.GetAllSubscribers.Result.IsLoaded && SearchArtifact.GetAllSubscribers.Result.Artifacts.Count == 0)
                {
                    string message = (Program.GetBalanceCore().ActiveLanguage == "ru") ? "Список абонентов пуст" : "There are no subscribers";
                    DevExpress.XtraEditors.XtraMessageBox.Show(message);
                }
            }
            if (artifact.Equals(SearchArtifact.GetAllGroups) && reason == ArtifactUpdateKind.SyncDone)
            {
                LoadGroups();
            }
            if (artifact.Equals(SearchArtifact.GetAllEditions) && reason == ArtifactUpdateKind.SyncDone)
            {
                LoadEditions();
            }

            if ((artifact.Equals(SearchArtifact.GetAllSubscribers) || artifact.Equals(SearchArtifact.GetAllGroups) || artifact.Equals(SearchArtifact.GetAllEditions)) && (groups != null && subscribers != null && editions != null))
            {
                ReloadData();
            }
            #endregion
            #region Обработка обновлений, пришедших с сервера
            if (artifact is SubscriberArtifact && reason == ArtifactUpdateKind.Loading)
            {
                // Only a focused data row, with handle 0 or above, is checked; other rows of the
                // same subscriber keep their old values.
                int focus = gvSubscribers.FocusedRowHandle;
                if (focus >= 0)
                {
                    DataRowView dr = (DataRowView)gvSubscribers.GetRow(focus);
                    DataRow drow = dr.Row;
                    SubscribersDS.SubscribersRow srow = (SubscribersDS.SubscribersRow)drow;
                    if (srow.ID == artifact.ID)
                    {

                        // The key is copied here as the text read, without the hexadecimal
                        // formatting that FillSubscribersRow applies.
                        srow.netLicense = Convert.ToInt32(artifact["netlic"]);
                        string secKey = Convert.ToString(artifact["seckey"]);
                        srow.securityKey = (string.IsNullOrEmpty(secKey)) ? string.Empty : secKey;

                    }
                }
            }
            #endregion
        }

        public void OnActiveArtifactChanged(Artifact currentArtifact, Artifact oldArtifact, IArtifactView requestingView)
        {
        }

        /// <summary>
        /// Sets the form, group box and column captions from StringLocalizer for the new culture;
        /// oldCulture is not used.
        /// </summary>
        public void OnCurentCultureChanged(string newCulture, string oldCulture)
        {
            StringLocalizer loc = StringLocalizer.Instance;

            this.Text = loc.GetString("SubscribersForm_Title", newCulture);
            gSubscribersGroup.Text = loc.GetString("SubscribersForm_Group_Title", newCulture);
            colID.Caption = loc.GetString("gSubscribers_ID", newCulture);


            colemail.Caption = loc.GetString("gSubscribers_Email", newCulture);
            colsecuritykey.Caption = loc.GetString("SubscriberForm_SecurityKey", newCulture);
            colFIO.Caption = loc.GetString("gSubscribers_FIO", newCulture);
            colcompany.Caption = loc.GetString("gSubscribers_Company", newCulture);
            colappointment.Caption = loc.GetString("gSubscribers_Appointment", newCulture);
            collastUpdate.Caption = loc.GetString("gSubscribers_LastUpdate", newCulture);
            colOKPO.Caption = loc.GetString("gSubscribers_OKPO", newCulture);
            coltelephone.Caption = loc.GetString("gSubscribers_Telephone", newCulture);
            colrequisites.Caption = loc.GetString("gSubscribers_Requisites", newCulture);
            collastKeyUpdate.Caption = loc.GetString("gSubscribers_Lastkeyupdate", newCulture);
            colnetLicense.Caption = loc.GetString("gSubscribers_NetLicense", newCulture);
            col_group.Caption = loc.GetString("SubscribersForm_Groups", newCulture);


            gSubscribtionsGroup.Text = loc.GetString("SubscribersForm_Subscriptions_Title", newCulture);
            // The subscription columns are found by their designer Name values, "colEditionName",
            // "subscribes" and "subscribtos", so renaming them there must be matched here.
            gvSubscribtions.Columns.ColumnByName("colEditionName").Caption = loc.GetString("SubscribersForm_Edition_Name", newCulture);
            gvSubscribtions.Columns.ColumnByName("subscribes").Caption = loc.GetString("SubscribersForm_SubscriptionBegin", newCulture);
            gvSubscribtions.Columns.ColumnByName("subscribtos").Caption = loc.GetString("SubscribersForm_SubscriptionEnd", newCulture);
        }
        #endregion


        #region Работа с кнопками


        /// <summary>
        /// For each selected row, the flag is set and the whole row is copied to the artifact
        /// through the field overload, so groups are untouched. The artifact is then saved, and
        /// AcceptChanges keeps the row from counting as Modified afterwards. Rows are saved one at
        /// a time in selection order.
        /// </summary>
        private void SetIsEnabledForSelectedSubscribers(bool isEnabled)
        {
            List<SubscribersDS.SubscribersRow> subscriberRows = GetSelectedSubscribersRows();

            // по очереди сохраняем всех абонентов
            foreach (SubscribersDS.SubscribersRow subscriberRow in subscriberRows)
            {
                subscriberRow.isEnabled = isEnabled;
                SubscriberArtifact subscriber = (SubscriberArtifact)subscriberRow.subscriberArtifact;
                OnSubscribersRowArtifacting(subscriberRow, (Artifact)subscriber);
                subscriber.Save();
                subscriberRow.AcceptChanges();
            }
            subscribersTable.AcceptChanges();
        }

        /// <summary>
        /// Добавляем выделенных абонентов в групп
        /// </summary>
        /// <param name="groups"></param>
        internal void AddSelectedSubscribersToGroups(List<GroupArtifact> groups)
        {
            // After the groups change, the whole grid is rebuilt so the group column shows the new
            // membership.
            List<SubscriberArtifact> subscribers = GetSelectedSubscribers();
            OnSubscribersReloadedOnBackThread(subscribers, groups);
            ReloadData();
        }

        /// <summary>
        /// Удаляем выделенных абонентов из групп
        /// </summary>
        /// <param name="groups"></param>
        internal void RemoveSelectedSuscribersFromGroups(List<GroupArtifact> groups)
        {
            // Same flow as adding, but through OnSubscribersGroupsChanging, which keeps every
            // subscriber in at least one group.
            List<SubscriberArtifact> subscribers = GetSelectedSubscribers();
            OnSubscribersGroupsChanging(subscribers, groups);
            ReloadData();
        }

        /// <summary>
        /// Делаем выделенных абонентов активными
        /// </summary>
        public void SetSelectedSubscribersEnabled()
        {
            // Wired to the ribbon button, which is enabled only while more than one subscriber row
            // is selected.
            SetIsEnabledForSelectedSubscribers(true);
        }

        /// <summary>
        /// Делаем выделенных абонентов неактивными
        /// </summary>
        public void SetSelectedSubscribersDisabled()
        {
            SetIsEnabledForSelectedSubscribers(false);
        }
        #endregion


        #region Работа с событиями

        /// <summary>
        /// Attached to the subscriptions grid. A begin or end cell whose state is 2, meaning the
        /// selected subscribers differ, is painted with a grey gradient. Any NullReferenceException
        /// while reading the row is swallowed, and the cell keeps its default look.
        /// </summary>
        private void OnSubscribersRowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                if (e.RowHandle >= 0)
                {
                    DataRowView dr = (DataRowView)gvSubscribtions.GetRow(e.RowHandle);
                    DataRow drow = dr.Row;
                    SubscribersDS.SubscriptionsRow trow = (SubscribersDS.SubscriptionsRow)drow;
                    if (e.Column == colsubscribtedFrom)
                    {
                        if (trow.beginState == 2)
                        {
                            e.Appearance.BackColor = System.Drawing.Color.Gray;
                            e.Appearance.BackColor2 = System.Drawing.Color.DarkGray;
                        }
                    }
                    if (e.Column == colsubscribtedTo)
                    {
                        if (trow.endState == 2)
                        {
                            e.Appearance.BackColor = System.Drawing.Color.Gray;
                            e.Appearance.BackColor2 = System.Drawing.Color.DarkGray;
                        }
                    }
                }
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// A new row starts enabled and in the predefined group, so OnSubscribersRowUpdated always
        /// has a first group to create the subscriber in.
        /// </summary>
        private void OnSubscribersInitNewRow(object sender, InitNewRowEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            view.SetRowCellValue(e.RowHandle, colisEnabled, true);
            view.SetRowCellValue(e.RowHandle, col_group, new GroupsList(groups.Find(GroupDefas)));
        }

        /// <summary>
        /// An Added row is saved as a new subscriber in the first group of its list, and the
        /// remaining groups are connected afterwards through the group overload. For example,
        /// groups {G1, G3} create it in G1 and then connect G3. The row is refilled from the saved
        /// artifact, so ID and key appear. Rows in other states are ignored.
        /// </summary>
        private void OnSubscribersRowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row;
            SubscribersDS.SubscribersRow row = (SubscribersDS.SubscribersRow)drv.Row;
            switch (row.RowState)
            {
                case DataRowState.Added:
                    // The new row holds no artifact reference until SaveChild returns one.
                    row.SetsubscriberArtifactNull();

                    SubscribersCollection groupCollection = ((SubscribersCollection)((GroupsList)row.groupList)[0]["Subscribers"]);
                    ArtifactStub x = groupCollection.AddNewChild();
                    OnSubscribersRowArtifacting(row, x);

                    Artifact newsubscriber = groupCollection.SaveChild(x);
                    // The cast to SubscriberArtifact selects the group overload, which connects
                    // the groups after the first.
                    OnSubscribersRowArtifacting(row, (SubscriberArtifact)newsubscriber);
                    FillSubscribersRow(row, (SubscriberArtifact)newsubscriber);

                    subscribers.Add((SubscriberArtifact)newsubscriber);
                    row.AcceptChanges();
                    subscribersTable.AcceptChanges();

                    // Both searches are invalidated because a subscriber was created and a group
                    // gained a member.
                    SearchArtifact.GetAllSubscribers.Result.Invalidate();
                    SearchArtifact.GetAllGroups.Result.Invalidate();
                    break;

                case DataRowState.Modified:
                    SubscriberArtifact subscriber = (SubscriberArtifact)row.subscriberArtifact;
                    // The cast to Artifact selects the field overload, and the next call, typed
                    // SubscriberArtifact, applies group changes; both run before the single Save.
                    OnSubscribersRowArtifacting(row, (Artifact)subscriber);
                    OnSubscribersRowArtifacting(row, subscriber);

                    subscriber.Save();
                    row.AcceptChanges();
                    subscribersTable.AcceptChanges();
                    break;
            }
        }

        /// <summary>
        /// An empty date is rejected when its state is missing or 3, because some selected
        /// subscriber lacks the edition and a new subscription needs both dates. With state 1 or 2
        /// an empty date is allowed and keeps existing values. For example, state 3 with an empty
        /// end is invalid, while state 2 with an empty begin and a new end is valid.
        /// </summary>
        private void OnSubscriptionValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row;
            SubscribersDS.SubscriptionsRow row = (SubscribersDS.SubscriptionsRow)drv.Row;

            if ((row.IsbeginNull() && (row.IsbeginStateNull() || row.beginState == 3)) ||
                (row.IsendNull() && (row.IsendStateNull() || row.endState == 3)))
            {
                e.Valid = false;
                e.ErrorText = (Program.GetBalanceCore().ActiveLanguage == "ru") ? "Изменяемые даты должны содержать значения" : "The edited dates should contain a value";
            }
            else
                e.Valid = true;
        }

        /// <summary>
        /// The edited row is applied to whatever subscribers are selected when the edit is
        /// committed.
        /// </summary>
        private void OnSubscriptionRowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row;
            SubscribersDS.SubscriptionsRow row = (SubscribersDS.SubscriptionsRow)drv.Row;

            OnSubscribersHavingNewSubscription(GetSelectedSubscribers(), row);
        }

        /// <summary>
        /// Only a non-negative handle, which is a data row, enables the key button; every negative
        /// handle, such as -1, disables it, whichever branch it takes.
        /// </summary>
        private void OnSubscribersFocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (e.FocusedRowHandle == Int32.MinValue || e.FocusedRowHandle == -999997 || e.FocusedRowHandle == -2147483647)
            {
                isActive = false;
            }
            else if (e.FocusedRowHandle >= 0)
            {
                isActive = true;
            }
            else
            {
                isActive = false;
            }
        }

        /// <summary>
        /// The four group and enable buttons are enabled only when more than one subscriber row is
        /// selected, counting rows inside selected group rows; a single selected row disables them.
        /// The subscriptions grid is then rebuilt for the new selection.
        /// </summary>
        private void OnSubscribersSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (GetSelectedSubscribersRows().Count > 1)
            {
                ((MainRibbonForm)ParentForm).btnEnableSubscribers.Enabled = true;
                ((MainRibbonForm)ParentForm).btnDisableSubscribers.Enabled = true;
                ((MainRibbonForm)ParentForm).btnAddSubscribersToGroups.Enabled = true;
                ((MainRibbonForm)ParentForm).btnRemoveSubscribersFromGroups.Enabled = true;
            }
            else
            {
                ((MainRibbonForm)ParentForm).btnEnableSubscribers.Enabled = false;
                ((MainRibbonForm)ParentForm).btnDisableSubscribers.Enabled = false;
                ((MainRibbonForm)ParentForm).btnAddSubscribersToGroups.Enabled = false;
                ((MainRibbonForm)ParentForm).btnRemoveSubscribersFromGroups.Enabled = false;
            }
            RefreshSubscription();
        }

        /// <summary>
        /// The editor first gets every loaded group, then the focused row's groups are marked; with
        /// no row object an empty list is used.
        /// </summary>
        private void OnSubscribersRepositoryItemsPopup(object sender, EventArgs e)
        {
            int c = gvSubscribers.FocusedRowHandle;
            var dr = (DataRowView)gvSubscribers.GetRow(c);
            subscriberGroupEditor.SetGroups(groups);

            if (dr != null)
            {
                SubscribersDS.SubscribersRow trow = (SubscribersDS.SubscribersRow)(dr.Row);
                subscriberGroupEditor.RefreshAvailableGroupItems((List<GroupArtifact>)trow.groupList);
            }
            else
            {
                subscriberGroupEditor.RefreshAvailableGroupItems(new GroupsList());
            }
        }

        /// <summary>
        /// The editor's choice becomes the cell value as a GroupsList, whose ToString gives the
        /// comma-separated names and whose CompareTo makes the column sortable.
        /// </summary>
        private void OnSubscribersRepositoryItemsQueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            List<GroupArtifact> result = subscriberGroupEditor.GetSelectedGroups();
            GroupsList outResult = new GroupsList(result);
            e.Value = outResult;
        }

        private void OnSubscribersFormLoad(object sender, EventArgs e)
        {
            // Applies the captions for the core's active language when the form loads; "ru" is
            // passed as the old culture.
            OnCurentCultureChanged(Program.GetBalanceCore().ActiveLanguage, "ru");
        }

        private void OnSubsribersFormShown(object sender, EventArgs e)
        {
            // The grid is forced to initialize so its columns exist before the saved layout is
            // applied.
            gSubscribers.ForceInitialize();

            try
            {
                // A missing or unreadable layout file is only logged, and the designer layout
                // stays.
                gvSubscribers.RestoreLayoutFromXml(gSubscribersSettingsPath);
            }
            catch(Exception x)
            {
                Logger.Warning(x, "Возникла ошибка при попытке восстановить макет грида абонентов из XML-документа. ");
            }

            gSubscribtions.ForceInitialize();

            try
            {
                gvSubscribtions.RestoreLayoutFromXml(gSubscribtionsSettingsPath);
            }
            catch(Exception x)
            {
                Logger.Warning(x, "Возникла ошибка при попытке восстановить макет грида подписчиков из XML-документа. ");
            }
            // Registering before ReloadData means the view is already registered when the searches
            // that ReloadData starts are loading.
            isActive = true;
            Program.GetBalanceCore().RegisterView(this);
            ReloadData();
        }

        private void OnSubscribersFormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears tables, subscribers and groups and stops receiving updates before the layouts
            // are saved; editions are kept.
            ClearGridsDataTables();
            subscribers.Clear();
            groups.Clear();
            Program.GetBalanceCore().UnregisterView(this);

            try
            {
                // A failed save is only logged, so closing is never cancelled by it.
                gvSubscribers.SaveLayoutToXml(gSubscribersSettingsPath);
            }
            catch (Exception x)
            {
                Logger.Warning(x, "Ошибка сохранения настроек грида абонентов. Не удается сохранить макет грида в XML-документ, при закрытой форме. ");
            }

            try
            {
                gvSubscribtions.SaveLayoutToXml(gSubscribtionsSettingsPath);
            }
            catch (Exception x)
            {
                Logger.Warning(x, "Ошибка сохранения настроек грида подписки. Не удается сохранить макет грида в XML-документ, при закрытой форме. ");
            }
        }

        /// <summary>
        /// On Delete, the selected rows and artifacts are gathered before the confirmation dialog.
        /// On OK, each subscriber is disconnected from all its groups, which, through
        /// DisconnectSubscriberFromGroups, ends in deleting it through its last group. The rows are
        /// then removed from the table and the list. Cancel changes nothing.
        /// </summary>
        private void OnSubscriptionKeyDown(object sender, KeyEventArgs e)
        {
            Keys keyCode = e.KeyCode;
            switch (keyCode)
            {
                case Keys.Delete:
                    List<SubscribersDS.SubscribersRow> grows = GetSelectedSubscribersRows();
                    List<SubscriberArtifact> subs = GetSelectedSubscribers();

                    string message = (Program.GetBalanceCore().ActiveLanguage == "ru") ? "Вы действительно хотите удалить выделенные строки?" : "Are you sure that you want to delete selected row(s)?";
					string caption = (Program.GetBalanceCore().ActiveLanguage == "ru") ? "Удалить выделенные данные?" : "Delete selected rows?";
                    DialogResult dr = DevExpress.XtraEditors.XtraMessageBox.Show(message, caption, MessageBoxButtons.OKCancel);

                    if(dr == DialogResult.OK)
                    {
                        foreach(SubscriberArtifact sa in subs)
                        {
                            List<GroupArtifact> pergroups = new List<GroupArtifact>();
                            // Groups are copied into a separate list first, so the loop does not
                            // enumerate the collection that disconnecting alters.
                            foreach (Artifact agroup in ((ArtifactCollection)sa["Groups"]).Artifacts)
                            {
                                pergroups.Add((GroupArtifact)agroup);
                            }
                            DisconnectSubscriberFromGroups(sa, pergroups);
                        }
                        foreach (SubscribersDS.SubscribersRow srow in grows)
                        {
                            subscribers.Remove((SubscriberArtifact)srow.subscriberArtifact);
                            // RemoveSubscribersRow takes the row out of the table, so it never
                            // appears in Deleted state.
                            subscribersTable.RemoveSubscribersRow(srow);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Telephone, e-mail and FIO are required; only null values fail the check, so an empty
        /// string passes. A row that passes keeps the default Valid value.
        /// </summary>
        private void OnSubscribersValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            DataRowView drv = (DataRowView)e.Row;
            SubscribersDS.SubscribersRow row = (SubscribersDS.SubscribersRow)drv.Row;
            //Если значение пустое, будем кидать текст.

            if (row.IstelephoneNull() || row.IsemailNull() || row.IsFIONull()) // третьим проверялся снова телефон, а не ФИО
            {
                e.Valid = false;
                if (Program.GetBalanceCore().ActiveLanguage == "ru")
                    e.ErrorText = "Обязательные поля должны содержать значение";
                else
                    e.ErrorText = "There should be the value";
            }
        }

        private void OnSubscriptionValidate(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Список групп абонента, отображаемый в ячейке грида
        /// </summary>
        private sealed partial class GroupsList : List<GroupArtifact>, IComparable
        {
            /// <summary>
            /// Single-group list, used for a new row's predefined group.
            /// </summary>
            public GroupsList(GroupArtifact group)
            {
                Add(group);
            }

            /// <summary>
            /// Copies the given groups so later changes to the source list do not affect this one.
            /// </summary>
            public GroupsList(List<GroupArtifact> groups)
            {
                AddRange(groups);
            }

            public GroupsList()
            {
            }

            /// <summary>
            /// Группы абонента (коллекция "groups", загружается синхронно при необходимости)
            /// </summary>
            public static GroupsList FromSubscriber(SubscriberArtifact subscriber)
            {
                // The collection is loaded synchronously if needed, and its items are copied, so
                // the list does not follow later membership changes.
                ArtifactCollection coll = (ArtifactCollection)subscriber["Groups"];
                if (!coll.IsLoaded)
                    coll.StartLoadingSync();
                GroupsList list = new GroupsList();
                foreach (Artifact a in coll.Artifacts)
                    list.Add((GroupArtifact)a);
                return list;
            }

            /// <summary>
            /// For example groups "A", "B" and "C" give "A, B, C"; no groups give an empty string.
            /// </summary>
            public override string ToString()
            {
                string text = string.Empty;
                foreach (GroupArtifact group in this)
                {
                    if (text.Length > 0)
                        text += ", ";
                    text = string.Concat(text, group["name"]);
                }
                return text;
            }

            /// <summary>
            /// Orders by the joined names text, so sorting the group column compares, for example,
            /// "A, B" before "B"; a null argument throws.
            /// </summary>
            public int CompareTo(object obj)
            {
                return ToString().CompareTo(obj.ToString());
            }
        }
    }
}
