/*
 * Collects subscribers, chooses the documents each one should receive, and delivers them as update
 * packages written to a folder, mailed, queued in a schedule file for a service, or recorded
 * directly in the database. State lives in two dictionaries keyed by subscriber: _update holds the
 * selected documents (null while they are still loading), and _updateNumbers holds the past update
 * number chosen for that subscriber, with -1 meaning a new update. _subscriberTable and
 * _updateTable mirror this state for the two grids. Selecting subscribers calls
 * SelectedArtifacts(list), whose RefreshTables shows only the documents shared by all selected
 * subscribers, and edits to that grid are written back to each selected list. Ribbon items on the
 * main window are wired in the constructor and unwired when the form closes, and each background
 * job suspends OnArtifactUpdated until its completion handler removes the subscribers that
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net.Mail;

using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.Data;

using Evderen.PExplorer.Collections;

using ZalvaRa.PelrinorKeys;

using ZalvaRa.DomainLogic;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Localization;
using ZalvaRa.DomainLogic.Interfaces;


using ZalvaRa.DomainLogic.FileUtility;

using ZalvaRa.DomainLogic.Mailing;
using ZalvaRa.DomainLogic.Update;
using ZalvaRa.DomainLogic.UpdateService;

using ZalvaRa.Options;

using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.Forms
{
    using static ZalvaRa.UI.UpdateDSTableAdapters.UpdateDS;
    /// <summary>
    /// Registered with the core as an IArtifactView, the form receives load notifications for
    /// groups and subscribers through OnArtifactUpdated, and it reacts to them only while no
    /// background job is running.
    /// </summary>
    public class UpdateSender : XtraForm, IArtifactView
    {
        #region Fields

        /// <summary>
        /// Коллекция выбранных подписчиков.
        /// </summary>
        List<Artifact> _subscribers = new List<Artifact>();

        /// <summary>
        /// Таблица, содержащая подписчиков, для отображения в гриде.
        /// </summary>
        SubscriberDataTable _subscriberTable = new SubscriberDataTable();

        /// <summary>
        /// Коллекция отбиравемых документов для каждого подписчика.
        /// </summary>
        Dictionary<Artifact, List<Artifact>> _update = new Dictionary<Artifact, List<Artifact>>();

        /// <summary>
        /// Коллекция, содержащая выбранные сроки для каждого одтобранного документа ля каждого подписчика.
        /// </summary>
        Dictionary<Artifact, int> _updateNumbers = new Dictionary<Artifact,int>();

        /// <summary>
        /// Таблица содержащая одобранные документы для отображения в гриде.
        /// </summary>
        UpdateDataTable _updateTable = new UpdateDataTable();

        /// <summary>
        /// Имя файла, содержащего настройки грида UpdateView.
        /// </summary>
        string _layout1 = Path.Combine(FileUtility.GetAppdataPath(), "UpdateView_layout1.xml");

        /// <summary>
        /// Имя файла, содержащего настройки грида SubscriberView.
        /// </summary>
        string _layout2 = Path.Combine(FileUtility.GetAppdataPath(), "UpdateView_layout2.xml");

        /// <summary>
        /// Истина, если формирование обновлений в процессе.
        /// </summary>
        bool _updating = false;

        /// <summary>
        /// Истина, если необходимо обновить подпискчиков после полной загрузки.
        /// </summary>
        bool _reloadOnLoad = false;

        /// <summary>
        /// Контейнер.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        public UpdateSender()
        {
            // MainWindow is set first because RegistrateControlEvents and every later button
            // update reach the shared ribbon items through it; calling those before this
            // assignment would work on a null window.
            MainWindow = (MainRibbonForm)Program.GetBalanceCore().MainWindow;
            // MailerSettings.Instance (SMTP, texts, part size) is read from its file, made on first use.
            SMTPSettings.LoadMailerSettings();
            // The grids must exist before their data sources are bound below. The ribbon handlers
            // registered next also touch btSubscriberUpdates and the combo box, so those controls
            // must exist first too.
            InitializeComponent();
            RegistrateControlEvents();
            // The names cross over here: the subscriberView grid control shows _subscriberTable
            // through the subscriberDocsView view, while the subscriberDocs grid control shows
            // _updateTable through the updatesView view.
            subscriberView.DataSource = _subscriberTable;
            subscriberDocs.DataSource = _updateTable;
            // Registration makes the core deliver OnArtifactUpdated calls to this form; the
            // matching UnregisterView happens in UpdateSender_FormClosing.
            Program.GetBalanceCore().RegisterView(this);
        }

        #region ControlMessageBoxApi

        private void DisplayErrorMessage(string message)
        {
            // The message argument is a localization key, not text; both it and the caption key
            // are resolved in the active language. Code running on a background worker reaches
            // this method through BeginInvoke with DisplayErrorMessageDelegate.
            XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(message, Program.GetBalanceCore().ActiveLanguage),
                                   StringLocalizer.Instance.GetString("MessageError", Program.GetBalanceCore().ActiveLanguage),
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Error);
        }

        private void DisplayInformationMessage(string message)
        {
            // Uses the same key lookup as DisplayErrorMessage but shows an information icon; it
            // reports scheduling results and the warning about an earlier resend list.
            XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(message, Program.GetBalanceCore().ActiveLanguage),
                                StringLocalizer.Instance.GetString("MessageInformation", Program.GetBalanceCore().ActiveLanguage),
                                                                    MessageBoxButtons.OK,
                                                                    MessageBoxIcon.Information);
        }

        #endregion

        #region InnerUpdateManipulation API

        /// <summary>
        /// Перечислить выбранные издания.
        /// </summary>
        /// <returns>Список выбранных изданий.</returns>
        private List<Artifact> SelectedArtifacts()
        {
            // Returns the field itself, so callers see the current selection list object;
            // SelectedArtifacts(list) replaces that object rather than editing it.
            return _subscribers;
        }

        private void SelectedArtifacts(List<Artifact> argument)
        {
            // Every selection change ends here: the new list is stored, RefreshTables rebuilds the
            // document grid and combo box for it, and UpdateControls sets the ribbon buttons.
            _subscribers = argument;
            RefreshTables();
            UpdateControls();
        }

        /// <summary>
        /// Выебрать текущий подписчик.
        /// </summary>
        /// <returns>Текущий подписчик.</returns>
        private Artifact CurrentSelectedArtifact()
        {
            // The first selected subscriber serves as the current one, and callers that act on it
            // first check that exactly one is selected. An empty selection gives null.
            return (SelectedArtifacts().Count == 0) ? null : SelectedArtifacts()[0];
        }

        /// <summary>
        /// Выбрать текущий подписчик.
        /// </summary>
        /// <param name="argument">Подписчик для выбора.</param>
        private void SelectCurrentArtifact(Artifact argument)
        {
            // A null argument clears the selection; otherwise a one-element list is selected,
            // which refreshes the tables and controls through the setter.
            if (argument == null)
            {
                SelectedArtifacts(new List<Artifact>());
                return;
            }

            List<Artifact> list = new List<Artifact>();
            list.Add(argument);
            SelectedArtifacts(list);
        }

        /// <summary>
        /// Проверить текущий подписчик выбран.
        /// </summary>
        /// <param name="cArtifact">Подписчик для проверки.</param>
        /// <returns>Выбран ли подписчик?</returns>
        private bool ContainsSelectedArtifact(Artifact cArtifact)
        {
            // The comparison uses Equals, so the result follows the artifact's own equality.
            // UpdateUpdateTable relies on it to rebuild the grids only when the changed subscriber
            // is on screen.
            foreach (Artifact artifact in SelectedArtifacts())
            {
                if (artifact.Equals(cArtifact)) return true;
            }

            return false;
        }

        /// <summary>
        /// Используется в основном ифнтерфейсе.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private List<SubscriberRow> GetSubscribers(int row)
        {
            List<SubscriberRow> tmpList = new List<SubscriberRow>();

            // A row handle may belong to a group row; its children are walked recursively, so
            // selecting a group yields every subscriber row under it. A data row handle yields its
            // own row, and the selection handler skips any null rows that come back.
            if (subscriberDocsView.IsGroupRow(row))
            {
                for (int i = 0; i < subscriberDocsView.GetChildRowCount(row); i++)
                    tmpList.AddRange(GetSubscribers(subscriberDocsView.GetChildRowHandle(row, i)));
            }
            else
                tmpList.Add((SubscriberRow)subscriberDocsView.GetDataRow(row));

            return tmpList;
        }

        private List<Artifact> GetSubscribers(List<SubscriberRow> rows)
        {
            List<Artifact> tmpList = new List<Artifact>();

            Artifact cur;
            // A subscriber has one row per group it was added under, so the same artifact can
            // arrive several times; only its first occurrence is kept, in row order.
            foreach (SubscriberRow row in rows)
            {
                cur = (Artifact)row.Subscriber;
                if (!tmpList.Contains(cur)) tmpList.Add(cur);
            }

            return tmpList;
        }

        /// <summary>
        /// Перечислить подписчиков.
        /// </summary>
        /// <param name="artifacts"></param>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        /// <returns></returns>
        private List<SubscriberRow> EnumSubscribers(List<Artifact> artifacts)
        {
            List<SubscriberRow> tmpList = new List<SubscriberRow>();

            // Matches by ID rather than by reference and returns every row of each given
            // subscriber, one per group. The work grows with the number of rows times the number
            // of artifacts.
            foreach (SubscriberRow row in _subscriberTable.Rows)
            {
                foreach (Artifact artifact in artifacts)
                {
                    if (row.SubscriberID == artifact.ID) tmpList.Add(row);
                }
            }

            return tmpList;
        }

        /// <summary>
        /// Перечислить подписчиков для изданий.
        /// </summary>
        /// <param name="artifact">Издания</param>
        /// <returns>Подписчики.</returns>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private List<SubscriberRow> EnumSubscribers(Artifact artifact)
        {
            List<Artifact> tmpList = new List<Artifact>();
            tmpList.Add(artifact);

            return EnumSubscribers(tmpList);
        }

        /// <summary>
        /// Проверить наличие издания в подписчике.
        /// </summary>
        /// <param name="subscriberID">Индетификатор подписчика.</param>
        /// <param name="groupID">Индетификатор издания.</param>
        /// <returns>Добавлено ли множество издание в искомый подписчик.</returns>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private bool SubscriberContainsArtifact(int subscriberID, int groupID)
        {
            // A linear scan over all rows; AddSubscriber calls it so that a subscriber is listed
            // at most once under each group.
            foreach (SubscriberRow row in _subscriberTable.Rows)
            {
                if (row.SubscriberID == subscriberID && row.GroupID == groupID) return true;
            }

            return false;
        }

        /// <summary>
        /// Добавить подписчика.
        /// </summary>
        /// <param name="subscriber">Подписчик для добавления.</param>
        /// <param name="group">Издание, в котором состоит подписчик</param>
        /// <param name="setAll">Если состоит в полном множестве.</param>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private void AddSubscriber(Artifact subscriber, GroupArtifact group, bool setAll)
        {
            SubscriberRow row = _subscriberTable.NewSubscriberRow();
            row.SubscriberID = subscriber.ID;
            // A trailing star marks a subscriber whose document list is still loading, so a
            // subscriber named A shows as A*. UpdateUpdateTable strips the star once the documents
            // arrive.
            row.SubscriberName = (setAll) ? subscriber[Strings.Name].ToString() + "*" : subscriber[Strings.Name].ToString();
            row.Subscriber = subscriber;
            row.GroupID = group.ID;
            row.GroupName = group.GetName(Program.GetBalanceCore().ActiveLanguage);
            row.Group = group;
            _subscriberTable.AddSubscriberRow(row);
        }

        /// <summary>
        /// Удалить подписчика.
        /// </summary>
        /// <param name="subscriber">Подписчик для удаления.</param>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private void DeleteSubscriber(Artifact subscriber)
        {
            // Removes the subscriber's rows under every group and both of its dictionary entries,
            // so it leaves the form entirely.
            List<SubscriberRow> rows = EnumSubscribers(subscriber);
            foreach (SubscriberRow row in rows)
            {
                _subscriberTable.RemoveSubscriberRow(row);
            }

            _update.Remove(subscriber);
            _updateNumbers.Remove(subscriber);
            // Selecting the focused row again gives the grid a selection after rows disappear.
            // That selection change runs subscriberView_SelectionChanged, which rebuilds
            // SelectedArtifacts from what is left.
            subscriberDocsView.SelectRow(subscriberDocsView.FocusedRowHandle);
        }

        /// <summary>
        /// Удалить подписчик
        /// </summary>
        /// <param name="subscribers">Подписчики для удаления.</param>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private void DeleteSubscriber(List<Artifact> subscribers)
        {
            foreach (Artifact subscriber in subscribers)
            {
                DeleteSubscriber(subscriber);
            }
        }

        /// <summary>
        /// Добавить подписчиков.
        /// </summary>
        /// <param name="subscriber">Подписчик для добавления.</param>
        /// <param name="group">Множество, в котором состоит подписчик.</param>
        /// <param name="setAll">Если состоит в полном множестве.</param>
        /// <param name="skip">Пропустить сообщения?</param>
        ///<remarks>Используется в основном ифнтерфейсе.</remarks>
        private void AddSubscriber(Artifact subscriber, GroupArtifact group, bool setAll, bool skip)
        {
            List<Artifact> documents = null;
            // With setAll, the subscriber's pending documents become its selection. Without it, as
            // for the demo stub, the selection starts empty and is filled by hand.
            if (setAll)
            {
                UpdateDocumentsCollection updates = (UpdateDocumentsCollection)subscriber[Strings.Documents];
                // A loaded collection is copied into a new list so that later removals edit this
                // form's selection and not the collection. An unloaded collection is loaded in the
                // background, and the entry stays null until OnArtifactUpdated delivers the
                // documents.
                if (updates.IsLoaded)
                {
                    documents = new List<Artifact>();
                    documents.AddRange(updates.Artifacts);
                }
                else
                {
                    // SetGenerationMethod(true) is applied before loading starts, just as
                    // EnumerateUpdates does before its synchronous load.
                    updates.SetGenerationMethod(true);
                    updates.StartLoading();
                }

                UpdateCollection updates2 = (UpdateCollection)subscriber[Strings.Updates];
                // The past updates are loaded too, because OnArtifactUpdated acts on a subscriber
                // only once both its documents and its updates are loaded, and the combo box lists
                // those updates.
                if (!updates2.IsLoaded) updates2.StartLoading();

                // With skip on, a subscriber whose documents are already loaded and empty is not
                // added at all. One that is still loading is added, and may be dropped later when
                // its empty list arrives.
                if (documents != null && documents.Count == 0 && skip) return;
            }
            else
            {
                documents = new List<Artifact>();
            }
            // Only the first group adds the dictionary entries, with -1 for a new update. Later
            // groups for the same subscriber keep its existing list and number.
            if (!_update.ContainsKey(subscriber))
            {
                _update.Add(subscriber, documents);
                _updateNumbers.Add(subscriber, -1);
            }
            // The star flag passed on is documents == null, so it marks a pending load, not setAll
            // itself.
            if (!SubscriberContainsArtifact(subscriber.ID, group.ID))
                AddSubscriber(subscriber, group, (documents == null));
        }

        /// <summary>
        /// Перечислить документы.
        /// </summary>
        /// <param name="row">Строка, отображающая их в гриде.</param>
        /// <returns>Список документов.</returns>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private List<UpdateRow> GetDocuments(int row)
        {
            List<UpdateRow> tmpList = new List<UpdateRow>();

            // Uses the same recursive walk as GetSubscribers over the document grid, which groups
            // on two levels; a group handle expands to every document row beneath it.
            if (updatesView.IsGroupRow(row))
            {
                for (int i = 0; i < updatesView.GetChildRowCount(row); i++)
                    tmpList.AddRange(GetDocuments(updatesView.GetChildRowHandle(row, i)));
            }
            else
                tmpList.Add((UpdateRow)updatesView.GetDataRow(row));

            return tmpList;
        }

        /// <summary>
        /// Перечислить доументы.
        /// </summary>
        /// <returns>Список документов.</returns>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private List<UpdateRow> GetSelectedDocuments()
        {
            // Selected handles can be group rows that overlap with their own selected children, so
            // each row is collected once, in order of first appearance.
            int[] selectedRows = updatesView.GetSelectedRows();
            List<UpdateRow> tmpList = new List<UpdateRow>();


            foreach (int row in selectedRows)
            {
                List<UpdateRow> cRows = GetDocuments(row);
                foreach (UpdateRow cRow in cRows)
                {
                    if (!tmpList.Contains(cRow)) tmpList.Add(cRow);
                }
            }
            return tmpList;
        }

        /// <summary>
        /// Удалить выбранные документы.
        /// </summary>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private void DeleteSelectedDocuments()
        {
            if (updatesView.SelectedRowsCount <= 0)
                return;

            List<UpdateRow> rows = GetSelectedDocuments();
            // The parent group of the first selected handle is taken before any row is removed, so
            // that focus and selection can return to that group afterwards.
            int curRow = updatesView.GetParentRowHandle(updatesView.GetSelectedRows()[0]);
            List<Artifact> documents = GetDocuments(rows);
            DeleteDocument(documents, rows);
            updatesView.SelectRow(curRow);
            updatesView.FocusedRowHandle = curRow;
        }

        /// <summary>
        /// Перечислить документы.
        /// </summary>
        /// <param name="cdocuments">Выбранные строки в гриде.</param>
        /// <returns>Список докмуентов.</returns>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private List<UpdateRow> EnumDocuments(List<Artifact> cdocuments)
        {
            List<UpdateRow> tmpList = new List<UpdateRow>();

            // Returns every grid row whose document ID matches one of the given documents.
            foreach (UpdateRow row in _updateTable.Rows)
            {
                foreach (Artifact artifact in cdocuments)
                {
                    if (row.DocumentID == artifact.ID) tmpList.Add(row);
                }
            }

            return tmpList;
        }

        /// <summary>
        /// Перечислить документы.
        /// </summary>
        /// <param name="rows">Выбранные строки (документы В гриде).</param>
        /// <returns>Список документов.</returns>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private List<Artifact> GetDocuments(List<UpdateRow> rows)
        {
            List<Artifact> tmpList = new List<Artifact>();

            Artifact cur;
            // Returns the distinct documents of the given rows, in row order.
            foreach (UpdateRow row in rows)
            {
                cur = (Artifact)row.Document;
                if (!tmpList.Contains(cur)) tmpList.Add(cur);
            }

            return tmpList;
        }

        /// <summary>
        /// Удалить документы.
        /// </summary>
        /// <param name="documents">Список документов.</param>
        /// <param name="rows">Строки документов в гриде.</param>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        private void DeleteDocument(List<Artifact> documents, List<UpdateRow> rows)
        {
            // The grid shows only documents shared by all selected subscribers, so each removal is
            // applied to every selected subscriber's list as well as to the grid table.
            foreach (UpdateRow row in rows)
            {
                _updateTable.RemoveUpdateRow(row);
            }

            foreach (Artifact subscriber in SelectedArtifacts())
            {
                List<Artifact> tmpList = _update[subscriber];
                foreach (Artifact artifact in documents)
                {
                    tmpList.Remove(artifact);
                }
            }
        }

        /// <summary>
        /// Удалить документы.
        /// </summary>
        /// <param name="cdocuments">Список документов.</param>
        private void DeleteDocument(List<Artifact> cdocuments)
        {
            // Finds the grid rows of the given documents by ID, then removes both the rows and the
            // documents from the selected lists.
            DeleteDocument(cdocuments, EnumDocuments(cdocuments));
        }

        /// <summary>
        /// Восстановить разметки таблицы.
        /// </summary>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        public void RestoreLayoutConfiguration()
        {
            // Each view is forced to initialize before its layout is restored. Each restore has
            // its own try block, so a missing or unreadable file only logs a warning and the other
            // grid is still restored; _layout2 belongs to the subscriber view and _layout1 to the
            // document view.
            subscriberView.ForceInitialize();

            try
            {
                subscriberDocsView.RestoreLayoutFromXml(_layout2);

            }
            catch (Exception e) { Logger.Warning(e, "Не удалось восстановить конфигурацию интерфейса."); }

            subscriberDocs.ForceInitialize();

            try
            {
                updatesView.RestoreLayoutFromXml(_layout1);
            }
            catch (Exception e) { Logger.Warning(e, "Не удалось восстановить конфигурацию интерфейса."); }
        }

        /// <summary>
        /// Сохранить разметки таблиц.
        /// </summary>
        ///<remarks>Используется в главном интерфейсе.</remarks>
        public void SaveLayoutConfiguration()
        {
            try
            {
                // Saves each view separately, so one failure does not stop the other file from
                // being written; this is called while the form closes.
                subscriberDocsView.SaveLayoutToXml(_layout2);
            }
            catch (Exception e) { Logger.Warning(e, "Не удалось сохранить конфигурацию интерфейса подписчиков."); }

            try
            {
                updatesView.SaveLayoutToXml(_layout1);
            }
            catch (Exception e) { Logger.Warning(e, "Не удалось сохранить конфигурацию интерфейса документов."); }
        }
        #endregion

        #region Hardcoded Constants.

        /// <summary>
        /// Индетификатор представителя.
        /// </summary>
        /// <returns></returns>
        public static string ViewName() { return "UpdateSender"; }
        #endregion

        #region Control management
        /// <summary>
        /// Backed by the mainWindow field; the constructor sets it from the core's main window.
        /// </summary>
        MainRibbonForm MainWindow { get { return mainWindow; } set { mainWindow = value; } }

        /// <summary>
        /// Подписываемся на события интерфейса.
        /// </summary>
        private void RegistrateControlEvents()
        {
            // The ribbon items belong to the main window and outlast this form, so every handler
            // added here is removed again in UnregistrateControlEvents when the form closes.
            MainWindow.bAddSubscriber.ItemClick += new ItemClickEventHandler(bAddSubscriber_ItemClick);
            MainWindow.bRemoveSubscriber.ItemClick += new ItemClickEventHandler(bRemoveSubscriber_ItemClick);
            MainWindow.bAddDocument.ItemClick += new ItemClickEventHandler(bAddDocument_ItemClick);
            MainWindow.bRemoveDocument.ItemClick += new ItemClickEventHandler(bRemoveDocument_ItemClick);
            MainWindow.bRemoveAllDocs.ItemClick += new ItemClickEventHandler(bRemoveAllDocs_ItemClick);
            MainWindow.bToDisk.ItemClick += new ItemClickEventHandler(bToDisk_ItemClick);
            MainWindow.bSendUpdate.ItemClick += new ItemClickEventHandler(bSendUpdate_ItemClick);
            MainWindow.bEnqueueMail.ItemClick += new ItemClickEventHandler(bEnqueueMail_ItemClick);
            MainWindow.bEnqueueServer.ItemClick += new ItemClickEventHandler(bEnqueueServer_ItemClick);
            MainWindow.cbDemo.CheckedChanged += new ItemClickEventHandler(cbDemo_CheckedChanged);
            MainWindow.cbNewOnly.CheckedChanged += new ItemClickEventHandler(cbNewOnly_CheckedChanged);
            MainWindow.bResendUpdates.ItemClick += new ItemClickEventHandler(bResendUpdates_ItemClick);
            MainWindow.bUpdateToDb.ItemClick += new ItemClickEventHandler(bUpdateDb_ItemClick);
        }

        /// <summary>
        /// Удаляем все события с кнопок интерфейса.
        /// </summary>
        private void UnregistrateControlEvents()
        {
            // Removing with a new delegate instance works because delegates with the same target
            // and method compare equal, so the handler added at registration is taken off.
            MainWindow.bAddSubscriber.ItemClick -= new ItemClickEventHandler(bAddSubscriber_ItemClick);
            MainWindow.bRemoveSubscriber.ItemClick -= new ItemClickEventHandler(bRemoveSubscriber_ItemClick);
            MainWindow.bAddDocument.ItemClick -= new ItemClickEventHandler(bAddDocument_ItemClick);
            MainWindow.bRemoveDocument.ItemClick -= new ItemClickEventHandler(bRemoveDocument_ItemClick);
            MainWindow.bRemoveAllDocs.ItemClick -= new ItemClickEventHandler(bRemoveAllDocs_ItemClick);
            MainWindow.bToDisk.ItemClick -= new ItemClickEventHandler(bToDisk_ItemClick);
            MainWindow.bSendUpdate.ItemClick -= new ItemClickEventHandler(bSendUpdate_ItemClick);
            MainWindow.bEnqueueMail.ItemClick -= new ItemClickEventHandler(bEnqueueMail_ItemClick);
            MainWindow.bEnqueueServer.ItemClick -= new ItemClickEventHandler(bEnqueueServer_ItemClick);
            MainWindow.cbDemo.CheckedChanged -= new ItemClickEventHandler(cbDemo_CheckedChanged);
            MainWindow.cbNewOnly.CheckedChanged -= new ItemClickEventHandler(cbNewOnly_CheckedChanged);
            MainWindow.bResendUpdates.ItemClick -= new ItemClickEventHandler(bResendUpdates_ItemClick);
            MainWindow.bUpdateToDb.ItemClick -= new ItemClickEventHandler(bUpdateDb_ItemClick);
        }

        /// <summary>
        /// Истина, если необходимо пропускать подпискчиков без документов в обновлении.
        /// </summary>
        /// <returns>Истина или ложь</returns>
        private bool SkipCount()
        {
            // True when some selected subscriber has a past update number chosen or its documents
            // still loading, as set by UpdateComboAndCount; document editing is then disabled.
            return _updating;
        }

        /// <summary>
        /// Установка для обновления.
        /// </summary>
        /// <param name="argument"></param>
        private void SkipCount(bool argument)
        {
            _updating = argument;
            // Adding, removing and clearing documents are disabled whenever the flag is set, and
            // enabled again when it is cleared.
            MainWindow.bRemoveAllDocs.Enabled = MainWindow.bRemoveDocument.Enabled = MainWindow.bAddDocument.Enabled = !argument;
            // The reload button needs exactly one selected subscriber, nothing pending, and
            // neither demo nor new-only mode.
            btSubscriberUpdates.Enabled = (SelectedArtifacts() != null && SelectedArtifacts().Count == 1 && !_updating && !Demo() && !NewOnly()) ? true : false;
        }

        /// <summary>
        /// Обновление интерфейса.
        /// </summary>
        private void UpdateControls()
        {
            // Removing subscribers needs a selection, and adding documents also needs new-only
            // mode off. In new-only mode the combo box, its caption and the document grid are
            // disabled; the disk and mail paths then pack an empty document list instead of the
            // selection.
            MainWindow.bRemoveSubscriber.Enabled = (SelectedArtifacts() != null && SelectedArtifacts().Count != 0) ? true : false;
            MainWindow.bAddDocument.Enabled = (SelectedArtifacts() != null && SelectedArtifacts().Count != 0 && !NewOnly()) ? true : false;
            subscriberSelectionBoxCaption.Enabled = subscriberSelectionBox.Enabled = subscriberDocs.Enabled = !NewOnly();
            btSubscriberUpdates.Enabled = (SelectedArtifacts() != null && SelectedArtifacts().Count == 1 && !SkipCount() && !Demo() && !NewOnly()) ? true : false;
        }

        /// <summary>
        /// Запросить продолжить ли обновление.
        /// </summary>
        /// <returns>Истина если пользоваетль подтвердил, ложь в противном случае.</returns>
        private bool CanContinue()
        {
            // Only subscribers whose documents are still loading (a null list) make the user
            // confirm. With none pending, the answer is yes without asking, and
            // UpdateSender_FormClosing cancels the close on a no.
            bool cond = true;
            foreach (KeyValuePair<Artifact, List<Artifact>> obj in _update)
                if (obj.Value == null) cond = false;
            if (cond) return true;

            return XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("MessageSelectedSubscribers", Program.GetBalanceCore().ActiveLanguage),
                StringLocalizer.Instance.GetString("MessageInformation", Program.GetBalanceCore().ActiveLanguage),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
        /// <summary>
        /// Добавить подписчиков издания в обновление.
        /// </summary>
        /// <param name="group">Издание.</param>
        private void SubscriberUpdatesSelected(GroupArtifact group)
        {
            // Adds every subscriber of the group except the one named Демо, with setAll and skip
            // on, so subscribers whose loaded document list is empty are left out.
            SubscribersCollection subscribers = (SubscribersCollection)group[Strings.Subscribers];

            foreach (Artifact subscriber in subscribers.Artifacts)
            {
                if (subscriber[Strings.Name].ToString() != "Демо")
                    AddSubscriber(subscriber, group, true, true);
            }
            // With nothing selected yet, the focused row is selected so the grid has a current
            // subscriber; then all groups are expanded.
            if (CurrentSelectedArtifact() == null) subscriberDocsView.SelectRow(subscriberDocsView.FocusedRowHandle);
            subscriberDocsView.ExpandAllGroups();
        }

        private void UsersLoaded()
        {
            // For each group, subscribers that are already loaded are handled at once by calling
            // OnArtifactUpdated as if the notification had arrived. Otherwise loading starts, and
            // the real notification reaches OnArtifactUpdated later.
            foreach (Artifact group in SearchArtifact.GetAllGroups.Result.Artifacts)
            {
                ArtifactCollection subscribers = (ArtifactCollection)group[Strings.Subscribers];
                if (subscribers.IsLoaded) OnArtifactUpdated(group, ArtifactUpdateKind.SubscrbersRecieved);
                else subscribers.StartLoading();
            }
        }

        private List<Artifact> EnumerateUpdates(Artifact subscriber, int row)
        {
            // Row -1 means a new update: the subscriber's pending documents are loaded
            // synchronously and returned. Any other value is a past update number, found by
            // comparing its text with each update's Number. For row 5, the update whose Number
            // prints as 5 has its Letters collection loaded and returned; no match gives null.
            if (row == -1)
            {
                UpdateDocumentsCollection collection = (UpdateDocumentsCollection)subscriber[Strings.Documents];
                if (!collection.IsLoaded)
                {
                    collection.SetGenerationMethod(true);
                    collection.StartLoadingSync();
                }
                return collection.Artifacts;
            }
            else
            {
                UpdateCollection collection = (UpdateCollection)subscriber[Strings.Updates];
                foreach (Artifact update in collection.Artifacts)
                {
                    if (row.ToString() == update[Strings.Number].ToString())
                    {
                        ArtifactCollection lettersColl = (ArtifactCollection)update[Strings.Letters];
                        if (!lettersColl.IsLoaded)
                            lettersColl.StartLoadingSync();
                        return lettersColl.Artifacts;
                    }
                }

                return null;
            }
        }

        private void UpdateDocs(int row, bool records)
        {
            // Works only with exactly one selected subscriber. The chosen number is stored first,
            // so UpdateComboAndCount and the senders see it, and then that subscriber's list is
            // replaced.
            if (SelectedArtifacts().Count == 1)
            {
                _updateNumbers[CurrentSelectedArtifact()] = row;
                UpdateUpdateTable(CurrentSelectedArtifact(), EnumerateUpdates(CurrentSelectedArtifact(), row), records);
            }
        }

        private void UpdateUpdateTable(Artifact subscriber, List<Artifact> artifacts, bool skip)
        {
            // With skip on, an empty result removes the subscriber from the form. Otherwise only a
            // subscriber still in _update gets the new list, so results arriving for a removed
            // subscriber are ignored; the stored list is a copy, and the pending-load star is
            // stripped from its rows.
            if (artifacts.Count == 0 && skip)
                DeleteSubscriber(subscriber);
            else
            {
                if (_update.ContainsKey(subscriber))
                {
                    List<Artifact> tmpList = new List<Artifact>();
                    tmpList.AddRange(artifacts);
                    _update[subscriber] = tmpList;
                    List<SubscriberRow> rows = EnumSubscribers(subscriber);
                    foreach (SubscriberRow row in rows)
                    {
                        row.SubscriberName = row.SubscriberName.Replace("*", string.Empty);
                    }
                }
            }
            // Tables are rebuilt only when the subscriber is part of the current selection,
            // because the grid and combo box show nothing else.
            if (ContainsSelectedArtifact(subscriber)) RefreshTables();
        }

        private void UpdateUpdateTable(List<Artifact> artifacts)
        {
            List<Artifact> tmpList = new List<Artifact>();
            Artifact art;

            // Collects the documents currently in the grid, which are those shared by all selected
            // subscribers.
            foreach (UpdateRow row in _updateTable.Rows)
            {
                art = row.Document;
                if (!tmpList.Contains(art)) tmpList.Add(art);
            }

            List<Artifact> toDelete = new List<Artifact>();
            List<Artifact> toAdd = new List<Artifact>();
            // The picker's result is compared with what the grid shows: documents picked but not
            // shown are added, and documents shown but not picked are removed. If the grid shows A
            // and B and the pick is B and C, A is removed and C added in every selected
            // subscriber's list.
            foreach (Artifact artifact in artifacts)
            {
                art = artifact;
                if (!tmpList.Contains(art)) toAdd.Add(art);
            }
            foreach (Artifact artifact in tmpList)
            {
                if (!artifacts.Contains(artifact)) toDelete.Add(artifact);
            }

            foreach (Artifact subscriber in SelectedArtifacts())
            {
                List<Artifact> list = _update[subscriber];
                foreach (Artifact artifact in toDelete)
                {
                    list.Remove(artifact);
                }
                list.AddRange(toAdd);
            }

            RefreshTables();
        }

        private List<DocumentArtifact> ToDocumentArtifacts(List<Artifact> list)
        {
            // Counts how many selected subscribers have each document and keeps those counted at
            // least once per selected subscriber, which is the intersection shown in the grid. For
            // two subscribers holding X, Y and Y, Z, the counts are X 1, Y 2, Z 1, so only Y
            // remains.
            Dictionary<DocumentArtifact, int> dict = new Dictionary<DocumentArtifact, int>();
            if (list == null) return new List<DocumentArtifact>();
            foreach (Artifact subscriber in list)
            {
                // A subscriber that is absent from _update or still loading adds no counts but
                // still counts in list.Count, the threshold every document must reach.
                if (!_update.ContainsKey(subscriber))
                    continue;
                List<Artifact> cList = _update[subscriber];
                if (cList == null)
                    continue;
                foreach (Artifact artifact in cList)
                {
                    if (dict.ContainsKey((DocumentArtifact)artifact)) dict[(DocumentArtifact)artifact]++;
                    else dict[(DocumentArtifact)artifact] = 1;
                }
            }
            List<DocumentArtifact> result = new List<DocumentArtifact>();
            foreach (KeyValuePair<DocumentArtifact, int> doc in dict)
            {
                if (doc.Value >= list.Count)
                    result.Add(doc.Key);
            }
            return result;
        }

        private void UpdateUpdateTable()
        {
            // The table is cleared and refilled from the intersection on every refresh. Each row
            // carries the document, its issue and that issue's edition, with names in the active
            // language.
            _updateTable.Clear();
            List<DocumentArtifact> artifacts = ToDocumentArtifacts(SelectedArtifacts());
            Artifact issue;
            Artifact edition;
            foreach (Artifact artifact in artifacts)
            {
                UpdateRow row = _updateTable.NewUpdateRow();
                row.DocumentID = artifact.ID;
                row.DocumentName = artifact.GetName(Program.GetBalanceCore().ActiveLanguage);
                row.Document = artifact;
                issue = (Artifact)artifact[Strings.Issue];
                row.IssueID = issue.ID;
                row.IssueName = issue.GetName(Program.GetBalanceCore().ActiveLanguage);
                row.Issue = issue;
                edition = (Artifact)issue[Strings.Edition];
                row.EditionID = edition.ID;
                row.EditionName = edition.GetName(Program.GetBalanceCore().ActiveLanguage);
                row.Edition = edition;
                _updateTable.AddUpdateRow(row);
            }

            // After everything is collapsed, each data row's handle is walked up through
            // GetParentRowHandle until the result is int.MinValue, the grid's invalid handle,
            // which leaves the top-level group. That group is expanded without its children, so
            // only the outer level opens.
            updatesView.CollapseAllGroups();

            int cur;
            int parent;
            for (int i = 0; i < _updateTable.Rows.Count; i++)
            {
                cur = updatesView.GetRowHandle(i);
                parent = cur;
                while (parent != int.MinValue)
                {
                    cur = parent;
                    parent = updatesView.GetParentRowHandle(cur);
                }
                updatesView.ExpandGroupRow(cur, false);
            }
        }

        private void UpdateComboAndCount()
        {
            // The combo box is rebuilt from scratch. For one selected SubscriberArtifact it lists
            // "#n" for each past update, followed by a final entry for all documents worded in the
            // active language.
            subscriberSelectionBox.Properties.Items.Clear();
            subscriberSelectionBox.Text = string.Empty;
            if (SelectedArtifacts().Count == 1 && (CurrentSelectedArtifact() is SubscriberArtifact))
            {
                UpdateCollection collection = (UpdateCollection)CurrentSelectedArtifact()[Strings.Updates];
                if (collection.Artifacts == null) return;
                foreach (Artifact artifact in collection.Artifacts)
                {
                    subscriberSelectionBox.Properties.Items.Add("#" + artifact[Strings.Number].ToString());
                }
                subscriberSelectionBox.Properties.Items.Add(Program.GetBalanceCore().ActiveLanguage == "ru" ? "Всё" : "All");

                // The stored number picks the entry: -1 selects the last entry, and any other n
                // selects "#n". For updates 1 and 2 the items are #1, #2 and All, so a stored 2
                // selects index 1. Setting the index raises SelectedIndexChanged, whose handler
                // returns at once because the number has not changed.
                int selectedIndex = _updateNumbers[CurrentSelectedArtifact()];
                if (selectedIndex == -1)
                    subscriberSelectionBox.SelectedIndex = subscriberSelectionBox.Properties.Items.Count - 1;
                else
                    subscriberSelectionBox.SelectedIndex = subscriberSelectionBox.Properties.Items.IndexOf("#" + selectedIndex.ToString());
            }
            // The flag is cleared, then set again if any selected subscriber has a past update
            // chosen or a list still loading.
            SkipCount(false);
            foreach (Artifact artifact in SelectedArtifacts())
            {
                if (_updateNumbers[artifact] != -1 || _update[artifact] == null)
                    SkipCount(true);
            }
        }

        private void RefreshTables()
        {
            // The document table is rebuilt before the combo box and the skip flag, which read the
            // same selection.
            UpdateUpdateTable();

            UpdateComboAndCount();
        }

        private bool Demo()
        {
            // Demo and new-only modes are read from the ribbon check boxes, not stored in this
            // form.
            return MainWindow.cbDemo.Checked;
        }

        private void Demo(bool argument)
        {
            MainWindow.cbDemo.Checked = argument;
        }

        private void bRemoveSubscriber_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Removes every selected subscriber together with all its group rows.
            DeleteSubscriber(SelectedArtifacts());
        }

        private bool NewOnly()
        {
            return MainWindow.cbNewOnly.Checked;
        }

        private void NewOnly(bool argument)
        {
            MainWindow.cbNewOnly.Checked = argument;
        }

        private void cbDemo_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Switching demo mode in either direction discards every subscriber, list, number and
            // grid row, so nothing from one mode carries over into the other.
            _update.Clear();
            _updateNumbers.Clear();
            _subscriberTable.Clear();
            _updateTable.Clear();

            NewOnly(false);
            // In demo mode, new-only is turned off and locked, and adding subscribers, sending and
            // mail queuing are disabled; unchecking demo enables them again.
            MainWindow.cbNewOnly.Enabled = !Demo();
            MainWindow.bAddSubscriber.Enabled = MainWindow.bSendUpdate.Enabled = MainWindow.bEnqueueMail.Enabled = !Demo();

            if (Demo())
            {
                Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusCreatingDemoUpdate", Program.GetBalanceCore().ActiveLanguage));
                // A stub named Демо is added under the group with ID 1 with an empty list (setAll
                // off), so its documents are picked by hand. All groups are loaded synchronously
                // first so that this group can be found.
                ArtifactStub demo = new ArtifactStub();
                // The stub takes the columns of the subscribers table.
                demo.GeneratePropertiesStub(SubscriberArtifact.SourceTable, SubscriberArtifact.PrimaryKey, typeof(SubscriberArtifact));
                demo[Strings.Name] = "Демо";
                if (SearchArtifact.GetAllGroups.Result.IsLoaded == false) SearchArtifact.GetAllGroups.Result.StartLoadingSync();
                AddSubscriber(demo, (GroupArtifact)PLinq.FirstOrDefault<Artifact>(SearchArtifact.GetAllGroups.Result.Artifacts, art => art.ID == 1), false, false);
                Program.GetBalanceCore().MainWindow.ResetState();
            }
        }

        private void cbNewOnly_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Only the enabled state of the controls changes; the subscribers and their lists stay
            // as they are.
            UpdateControls();
        }

        private void bResendUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            ProccessResendUpdates();
        }

        private void bAddDocument_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The documents already in the grid are handed to the picker as its preselection. On
            // OK, the picker's full result is compared with the grid by UpdateUpdateTable.
            List<Artifact> tmpList = new List<Artifact>();
            Artifact cArtifact;
            UpdateRow row;
            foreach (object item in _updateTable)
            {
                row = (UpdateRow)item;
                cArtifact = row.Document;
                if (!tmpList.Contains(cArtifact)) tmpList.Add(cArtifact);
            }

            PickIssueForm dialog = new PickIssueForm();
            dialog.setDocumentsAndSelections(tmpList);
            dialog.Owner = this;
            if (dialog.ShowDialog() == DialogResult.OK) UpdateUpdateTable(dialog.getSelectedDocuments());
        }

        private void bRemoveDocument_ItemClick(object sender, ItemClickEventArgs e)
        {
            DeleteSelectedDocuments();
        }

        private void bRemoveAllDocs_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only lists of selected subscribers that are loaded and set to a new update are
            // emptied; a subscriber showing a past update keeps its list.
            foreach (Artifact ca in SelectedArtifacts())
                if (_update[ca] != null && _updateNumbers[ca] == -1)
                    _update[ca].Clear();
            RefreshTables();
        }

        private void bAddSubscriber_ItemClick(object sender, ItemClickEventArgs e)
        {
            // All subscribers are loaded synchronously so the picker can list them, and the ones
            // already on the form are passed in as its current selection.
            if (SearchArtifact.GetAllSubscribers.Result.IsLoaded == false) SearchArtifact.GetAllSubscribers.Result.StartLoadingSync();

            Artifact ca;
            List<SubscriberArtifact> tmpList = new List<SubscriberArtifact>();
            foreach (Artifact artifact in SearchArtifact.GetAllSubscribers.Result.Artifacts)
            {
                ca = artifact;
                tmpList.Add((SubscriberArtifact)ca);
            }
            List<SubscriberArtifact> fixedList = new List<SubscriberArtifact>();
            foreach (Artifact artifact in _update.Keys)
            {
                ca = artifact;
                fixedList.Add((SubscriberArtifact)ca);
            }
            PickSubscriberForm dialog = new PickSubscriberForm();
            dialog.SelectedSubscribers = fixedList;
            dialog.SelectableSubscribers = tmpList;
            dialog.ShowDialog();

            ArtifactCollection subGroups;
            // Whatever the dialog leaves in SelectedSubscribers is applied. A newly chosen
            // subscriber is added once per group it belongs to, with setAll on and skip off, so it
            // appears even with no pending documents; subscribers already on the form are left as
            // they are.
            foreach (SubscriberArtifact subscriber in dialog.SelectedSubscribers)
            {
                if (!_update.ContainsKey((Artifact)subscriber))
                {
                    subGroups = (ArtifactCollection)((Artifact)subscriber)[Strings.SubscriberGroups];
                    if (!subGroups.IsLoaded) subGroups.StartLoadingSync();
                    foreach (Artifact subGroup in subGroups.Artifacts)
                    {
                        AddSubscriber((Artifact)subscriber, (GroupArtifact)subGroup, true, false);
                    }
                }
            }

            // Subscribers deselected in the dialog are gathered into a separate list before
            // removal, because DeleteSubscriber removes _update entries, and changing a dictionary
            // while enumerating its keys throws.
            List<Artifact> toDelete = new List<Artifact>();
            foreach (Artifact key in _update.Keys)
            {
                if (!dialog.SelectedSubscribers.Contains((SubscriberArtifact)key)) toDelete.Add(key);
            }
            DeleteSubscriber(toDelete);
        }

        /// <summary>
        /// Обновляем список выбранных подписчиков при изменении выделения.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subscriberView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selected handle, group rows included, expands to its subscriber rows. Null rows
            // and repeats are skipped, the rows are reduced to distinct subscribers, and the
            // setter then refreshes the grids and buttons.
            int[] selectedRows = subscriberDocsView.GetSelectedRows();
            List<SubscriberRow> tmpList = new List<SubscriberRow>();


            foreach (int row in selectedRows)
            {
                List<SubscriberRow> cRows = GetSubscribers(row);
                foreach (SubscriberRow value in cRows)
                {
                    if (value != null && !tmpList.Contains(value))
                        tmpList.Add(value);
                }
            }
            SelectedArtifacts(GetSubscribers(tmpList));
        }

        /// <summary>
        /// Восстанавливаем расстановку таблиц при загрузке формы.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSender_Load(object sender, EventArgs e)
        {
            // Grid layouts are restored when the form loads, before it is first shown.
            RestoreLayoutConfiguration();
        }

        /// <summary>
        /// Обновляем интерфейс при показе формы.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateSender_Shown(object sender, EventArgs e)
        {
            // Button states are set once the form is visible and the selection is known.
            UpdateControls();
        }

        /// <summary>
        /// Обрабатывем изменение номера выпуска выбранного подписчика и посылаем запрос базе данных.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subscriberSelectionBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedArtifacts().Count == 1)
            {
                // Only update numbers start with "#"; the "Всё"/"All" entry has none and means -1.
                int row = !subscriberSelectionBox.Text.StartsWith("#") ?
                    -1 : int.Parse(subscriberSelectionBox.Text.Replace("#", string.Empty));
                // For "#12" the number is 12. Returning when it equals the stored number stops the
                // programmatic selection made by UpdateComboAndCount from reloading the list.
                if (_updateNumbers[CurrentSelectedArtifact()] == row) return;
                // Skip is false here, so an empty result leaves the subscriber on the form with an
                // empty list.
                UpdateDocs(row, false);
            }
        }

        /// <summary>
        /// Обработка нажатия кнопки "Обновиться"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btSubscriberUpdates_Click(object sender, EventArgs e)
        {
            if (SelectedArtifacts().Count == 1)
            {
                // Uses the same parsing as the combo handler. For a new update the pending
                // documents are invalidated first, so EnumerateUpdates loads them again
                // synchronously; a past update's Letters collection is loaded only if it is not
                // loaded already.
                int row = !subscriberSelectionBox.Text.StartsWith("#") ?
                    -1 : int.Parse(subscriberSelectionBox.Text.Replace("#", string.Empty));
                if (row == -1)
                {
                    ArtifactCollection col = (ArtifactCollection)CurrentSelectedArtifact()[Strings.Documents];
                    col.Invalidate();
                }
                UpdateDocs(row, false);
            }
        }

        /// <summary>
        /// Обработка нажатия клавиши "Удалить".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subscriberView_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key acts only while the matching ribbon button is enabled; the handlers
            // receive null event arguments and do not read them.
            if (e.KeyData == Keys.Delete && MainWindow.bRemoveSubscriber.Enabled)
                bRemoveSubscriber_ItemClick(sender, null);
        }

        /// <summary>
        /// Обработка нажатия клавиши "Удалить".
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subscriberDocs_KeyDown(object sender, KeyEventArgs e)
        {
            // Same rule for the document grid: Delete removes the selected documents only while
            // the ribbon's remove button is enabled.
            if (e.KeyData == Keys.Delete && MainWindow.bRemoveDocument.Enabled)
                bRemoveDocument_ItemClick(sender, null);
        }

        private void UpdateSender_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The layout is saved before the user is asked, so it is written even when closing is
            // cancelled.
            SaveLayoutConfiguration();
            e.Cancel = !CanContinue();
            if (!e.Cancel)
            {
                // Demo and new-only are unchecked while the handlers are still attached, so their
                // handlers run, and the demo handler clears the form's state if demo was on. Only
                // then are the ribbon handlers detached, the view unregistered and the core's
                // execution queue cancelled.
                MainWindow.cbDemo.Checked = false;
                MainWindow.cbNewOnly.Checked = false;
                UnregistrateControlEvents();

                Program.GetBalanceCore().UnregisterView(this);
                Program.GetBalanceCore().CancelExecutionQueue();
            }
        }

        #endregion

        #region IArtifactView Members

        string IArtifactView.Name
        {
            // The explicit interface member returns the form's Control.Name, which
            // InitializeComponent sets to UpdateSender.
            get { return Name; }
        }

        public void Initialize()
        {
        }

        public void Shutdown()
        {
        }

        /// <summary>
        /// Set while a background job runs and cleared by the completion handlers, so load
        /// notifications arriving in the meantime are ignored.
        /// </summary>
        private bool _suspended = false;

        private bool Suspended()
        {
            return _suspended;
        }

        private void Suspended(bool argument)
        {
            _suspended = argument;
        }

        /// <summary>
        /// Обновляем Интерфейс, если получен ответ от базы данных.
        /// </summary>
        /// <param name="artifact">Полученный подписчик.</param>
        /// <param name="updateKind">Тип полученного представителя.</param>
        public void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind updateKind)
        {
            // No notification changes _update or the grids while a background job is walking them.
            if (Suspended()) return;

            // The cases are checked in order. The all-groups search finishing starts UsersLoaded,
            // and a group whose subscribers arrived adds them; both act only when _reloadOnLoad is
            // set, and the first only outside demo mode.
            if (artifact.Equals(SearchArtifact.GetAllGroups) && SearchArtifact.GetAllGroups.Result.IsLoaded && !Demo() && _reloadOnLoad)
                UsersLoaded();
            else if (artifact is GroupArtifact && updateKind == ArtifactUpdateKind.SubscrbersRecieved && (((ArtifactCollection)artifact[Strings.Subscribers]).IsLoaded) && _reloadOnLoad)
            {
                SubscriberUpdatesSelected((GroupArtifact)artifact);
            }
            else if (artifact is SubscriberArtifact
                    && ((ArtifactCollection)artifact[Strings.Documents]).IsLoaded
                    && (((ArtifactCollection)artifact[Strings.Updates]).IsLoaded))
            {
                UpdateUpdateTable(artifact, ((ArtifactCollection)artifact[Strings.Documents]).Artifacts, _reloadOnLoad);
            }
        }

        public void OnActiveArtifactChanged(Artifact activeArtifact, Artifact oldArtifact, IArtifactView sender)
        {
        }

        public void OnCurentCultureChanged(string newCulture, string oldCulture)
        {
            foreach (object row in _subscriberTable.Rows)
            {
                // The demo stub is skipped and keeps the fixed name it was given when demo mode
                // was switched on. RefreshTables then rebuilds the document rows and the combo
                // box.
                SubscriberRow cRow = (SubscriberRow)row;
                // The name is fetched in the new culture.
                if (!(cRow.Subscriber is ArtifactStub)) cRow.SubscriberName = ((Artifact)cRow.Subscriber).GetName(newCulture);
            }

            RefreshTables();
        }
        /// <summary>
        /// Кнопка Обновить БД выбрана. Заносим отобранные документы в обновления каждого подписчика.
        /// </summary>
        private void UpdateDatabase()
        {
            // The same checks as for sending come first. The job runs the worker overload below,
            // and its completion goes to OnDiskCompleeted, which removes subscribers that
            // succeeded and ends the suspension set just before the progress dialog is shown.
            if (!CanCreateUpdates()) return;

            Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusGeneratingUpdate", Program.GetBalanceCore().ActiveLanguage));
            AsyncExecutionForm executor = new AsyncExecutionForm("StatusGeneratingUpdate", new AsyncExecutionForm.AsyncExecDeleg(UpdateDatabase), null, true);
            executor.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(OnDiskCompleeted);
            Suspended(true);
            executor.ShowDialog(this);
        }

        private void UpdateDatabase(object argument, BackgroundWorker worker, out object cArgument)
        {
            using (new MasterKey(false))
            {
                // The step is 100 divided by the subscriber count, rounded up, so the total can
                // pass 100 (3 subscribers give 34 per step, 102 in all): reports stop at 100. With no
                // subscribers the division gives infinity, and the cast to int does not yield a
                // usable step.
                int progress = (int)Math.Ceiling(100.0 / (double)_update.Keys.Count);
                int iProgress = 0;

                List<Artifact> success = new List<Artifact>();

                foreach (KeyValuePair<Artifact, List<Artifact>> pair in _update)
                {
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    Artifact cArtifact = pair.Key;
                    // remaining is the list object held in _update, so the loop below empties the
                    // subscriber's selection in place as chunks are stored.
                    List<Artifact> remaining = pair.Value;
                    int selectedUpdate = _updateNumbers[cArtifact];
                    Logger.Info(string.Format("Обновление базы для подписчика {0} ({1}).", cArtifact.ID, pair.Key.GetName("ru-RU")));
                    // A subscriber with a past update chosen is skipped and not reported as a
                    // success, so it stays on the form, and progress does not advance for it.
                    if (selectedUpdate != -1)
                    {
                        Logger.Warning("Выбран конкретный номер обновления, подписчик пропущен.");
                    }
                    else
                    {
                        Logger.Info(string.Format("Подписчик {0}: документов для обновления {1}.", cArtifact.ID, remaining.Count));
                        int part = 0;
                        while (remaining.Count != 0)
                        {
                            // Chunks hold at most 4000 documents, so 9000 documents without
                            // repeats become parts of 4000, 4000 and 1000, each stored as its own
                            // new update.
                            List<Artifact> chunk = remaining.GetRange(0, remaining.Count > 4000 ? 4000 : remaining.Count);
                            remaining.RemoveRange(0, chunk.Count);
                            Logger.Info(string.Format("Часть {0}: отобрано документов {1}.", part, chunk.Count));
                            UpdateFormatter formatter = UpdateFormatter.CreateVirtualUpdate(chunk);
                            PLinq.ForEach<Artifact>(formatter.Documents, delegate(Artifact document)
                            {
                                // The chunk is already gone from remaining; this also drops later
                                // entries whose ID matches a document the formatter produced, so a
                                // later part does not repeat it.
                                remaining.RemoveAll(item => item.ID == document.ID);
                            });
                            Logger.Info(string.Format("Часть {0}: сформировано документов {1}.", part, formatter.Documents.Count));
                            UpdateCollection updates = (UpdateCollection)cArtifact[Strings.Updates];
                            // Each part becomes a new update of the subscriber. The pending
                            // documents are then invalidated and reloaded synchronously, so the
                            // collection reflects what was just stored.
                            updates.AddNewUpdate(formatter.Documents);
                            ((ArtifactCollection)cArtifact[Strings.Documents]).Invalidate();
                            ((ArtifactCollection)cArtifact[Strings.Documents]).StartLoadingSync();
                            Logger.Info(string.Format("Часть {0}: сохранено документов {1}.", part, formatter.Documents.Count));
                            part++;
                        }
                        success.Add(cArtifact);
                        iProgress += progress;
                        // Progress grows by one step per finished subscriber, capped at 100.
                        worker.ReportProgress(Math.Min(iProgress, 100));
                    }
                }
                cArgument = success;
            }
        }

        /// <summary>
        /// Проверить, можно ли формировать обновления для выбранных подписчиков.
        /// </summary>
        /// <returns>Истина, если можно продолжать.</returns>
        private bool CanCreateUpdates()
        {
            // Outside demo mode, the security key must pass first. Then every subscriber's
            // documents must have loaded, and none may already have an item in the update
            // schedule; the first problem shows its message and stops the check. A schedule that
            // cannot be loaded (null) skips the second test.
            if (!Demo() && !CheckSecurityKey()) return false;

            UpdateSchedule schedule = UpdateSchedule.LoadSchedule(GetSubscriberFile());
            foreach (KeyValuePair<Artifact, List<Artifact>> pair in _update)
            {
                if (pair.Value == null)
                {
                    DisplayErrorMessage("MessageUpdateNotLoaded");
                    return false;
                }
                if (schedule != null)
                {
                    UpdateItem item = PLinq.FirstOrDefault<UpdateItem>(schedule.UpdateItems, scheduled => scheduled.SubscriberID == pair.Key.ID);
                    if (item != null)
                    {
                        DisplayErrorMessage("MessageUpdateAlreadyScheduled");
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Sending

        #region Sending On Disk

        private void OnDisk()
        {
            if (!CanCreateUpdates()) return;
            // The folder dialog opens at the last folder used, and the chosen folder is stored
            // back in the options.
            folderBrowserDialog1.SelectedPath = CommonOptions.UpdateSaveFolder;
            if (folderBrowserDialog1.ShowDialog(this) != DialogResult.OK) return;
            string folder = folderBrowserDialog1.SelectedPath;
            CommonOptions.UpdateSaveFolder = folder;

            Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusSendingUpdates", Program.GetBalanceCore().ActiveLanguage));
            // Demo mode writes the single demo package; otherwise one package is written per
            // subscriber. Both finish in OnDiskCompleeted.
            AsyncExecutionForm executor = (Demo()) ? new AsyncExecutionForm("StatusSendingUpdates", new AsyncExecutionForm.AsyncExecDeleg(OnDiskDemo), folder, true) :
                new AsyncExecutionForm("StatusSendingUpdates", new AsyncExecutionForm.AsyncExecDeleg(OnDiskSubscribers), folder, true);
            executor.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(OnDiskCompleeted);
            Suspended(true);
            executor.ShowDialog(this);
        }

        private void OnDiskSubscribers(object argument, BackgroundWorker worker, out object cArgument)
        {
            using (MasterKey key = new MasterKey(false))
            {
                // The key stays open for the whole run, and a user key is created on it for each
                // subscriber from its ID and trial flag.
                int progress = (int)Math.Ceiling(100.0 / (double)_update.Keys.Count);
                int iProgress = 0;

                List<Artifact> success = new List<Artifact>();

                foreach (KeyValuePair<Artifact, List<Artifact>> pair in _update)
                {
                    Logger.Info("Подготовка обновления для подписчика" + pair.Key.GetName("ru-RU"));
                    if (worker.CancellationPending)
                    {
                        break;
                    }
                    Artifact cArtifact = pair.Key;
                    // New-only mode packs an empty document list instead of the selection.
                    List<Artifact> updates = (NewOnly()) ? new List<Artifact>() : pair.Value;
                    // The number is passed by ref into GenerateUpdateName, so CreatePackedUpdate
                    // receives whatever value that call leaves. UpdateArtifact below still reads
                    // the stored number to decide whether a new update is recorded.
                    int selectedUpdate = _updateNumbers[cArtifact];
                    bool result = true;

                    UpdateFormatter formatter = null;
                    try
                    {
                        key.CreateUserKey((uint)cArtifact.ID, ((SubscriberArtifact)cArtifact).IsTrial());
                        UpdateFormatter.CreatePackedUpdate(Path.Combine((string)argument, UpdateFormatter.GenerateUpdateName((SubscriberArtifact)cArtifact, ref selectedUpdate, updates)),
                            updates, selectedUpdate, key, MailerSettings.Instance.MaxUpdateSize, NewOnly(), ref formatter);
                    }
                    catch (SevenZipWrapper.SZipWrapper.FileExists)
                    {
                        // An existing target file makes this subscriber fail and leaves it on the
                        // form. The error is shown on the UI thread through BeginInvoke, because
                        // this code runs on the worker. Other exceptions leave the method and end
                        // the job.
                        result = false;
                        BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), "MessageFileExists");
                    }
                    if (result)
                    {
                        // Only subscribers whose package was written are recorded and reported as
                        // successes; progress advances for every subscriber either way.
                        UpdateArtifact(cArtifact, _updateNumbers[cArtifact], formatter.Documents);
                        success.Add(pair.Key);
                    }
                    iProgress += progress;
                    worker.ReportProgress(Math.Min(iProgress, 100));
                }
                cArgument = success;
            }
        }

        private void OnDiskDemo(object argument, BackgroundWorker worker, out object cArgument)
        {
            List<Artifact> success = new List<Artifact>();

            // In demo mode _update holds only the stub, so the first key is the stub; an empty
            // form ends with no successes.
            Artifact demo = PLinq.FirstOrDefault<Artifact>(_update.Keys);
            if (demo == null)
            {
                cArgument = success;
                return;
            }
            List<Artifact> updates = _update[demo];
            bool result = true;
            // An empty or unloaded list writes nothing and reports no success. Otherwise the
            // documents go into a fixed-name archive with update number 1, no key and the new-only
            // flag set. Progress jumps to 100 either way.
            if ((updates != null) && (updates.Count != 0))
            {
                UpdateFormatter formatter = null;
                try
                {
                    UpdateFormatter.CreatePackedUpdate(Path.Combine((string)argument, "Отобранные документы.7z"), updates, 1, null, MailerSettings.Instance.MaxUpdateSize, true, ref formatter);
                }
                catch (SevenZipWrapper.SZipWrapper.FileExists)
                {
                    result = false;
                    BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), "MessageFileExists");
                }
                if (result) success.Add(demo);
            }
            worker.ReportProgress(100);
            cArgument = success;
        }

        private void UpdateArtifact(Artifact subscriber, int num, List<Artifact> documents)
        {
            // Only a new update (-1) is recorded in the subscriber's updates, using the documents
            // the formatter actually packed. The pending documents are invalidated in both cases,
            // so their next load is fresh.
            if (num == -1)
            {
                UpdateCollection collection = (UpdateCollection)subscriber[Strings.Updates];
                collection.AddNewUpdate(documents);
            }
            ((ArtifactCollection)subscriber[Strings.Documents]).Invalidate();
        }

        private void OnDiskCompleeted(bool wasCanceled, Exception error, object cArgument)
        {
            // Only subscribers that succeeded are removed from the form, so failed ones stay and
            // can be retried. With no key device the work's MasterKey refuses: no result, the
            // refusal is shown.
            if (error is KeyException)
                DisplayErrorMessage("Forms.KeyConfigDlg.Message.KeyException");
            else
                foreach (Artifact cArtifact in (List<Artifact>)cArgument)
                {
                    DeleteSubscriber(cArtifact);
                }
            // The suspension set before the job ends here, after the removals, so notifications
            // resume on the trimmed form.
            Suspended(false);
            Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusReady", Program.GetBalanceCore().ActiveLanguage));
        }
        #endregion

        #region Server/Mailing Sending

        private string CreateTemporaryFolder()
        {
            // Each run gets a new random folder under the temporary Updates folder, and the parent
            // folder is created too if needed; SendUpdates deletes the run folder afterwards.
            string root = Path.Combine(FileUtility.BalanceTemporaryFolder, Strings.Updates);
            if (!Directory.Exists(root)) Directory.CreateDirectory(root);
            string folder = Path.Combine(root, Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private void SendUpdates(object argument, BackgroundWorker worker, out object cArgument)
        {
            using (MasterKey key = new MasterKey(false))
            {
                // Packages are built in this temporary folder rather than in one the user picks,
                // and are mailed from there.
                string folder = CreateTemporaryFolder();
                int progress = (int)Math.Ceiling(100.0 / (double)_update.Keys.Count);
                int iProgress = 0;

                List<Artifact> success = new List<Artifact>();

                foreach (KeyValuePair<Artifact, List<Artifact>> pair in _update)
                {
                    bool result = true;
                    Artifact cArtifact = pair.Key;
                    List<Artifact> updates = (NewOnly()) ? new List<Artifact>() : pair.Value;
                    int selectedUpdate = _updateNumbers[cArtifact];
                    // The user key is created outside the try block, so any exception it raises
                    // leaves the method instead of being treated as a file clash.
                    key.CreateUserKey((uint)cArtifact.ID, ((SubscriberArtifact)cArtifact).IsTrial());
                    UpdateFormatter formatter = null;
                    string[] files = null;
                    try
                    {
                        files = UpdateFormatter.CreatePackedUpdate(Path.Combine(folder, UpdateFormatter.GenerateUpdateName((SubscriberArtifact)cArtifact, ref selectedUpdate, updates)),
                            updates, selectedUpdate, key, MailerSettings.Instance.MaxUpdateSize, NewOnly(), ref formatter);
                    }
                    catch (SevenZipWrapper.SZipWrapper.FileExists)
                    {
                        result = false;
                        BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), "MessageFileExists");
                    }
                    if (result)
                    {
                        // When SendMail returns false, the whole run stops: this subscriber is not
                        // counted, and subscribers not yet reached stay on the form untouched.
                        if (!SendMail(cArtifact, files, selectedUpdate))
                        {
                            break;
                        }
                        // The update is recorded only after SendMail returns true for all of this
                        // subscriber's files.
                        UpdateArtifact(cArtifact, _updateNumbers[cArtifact], formatter.Documents);
                        success.Add(pair.Key);
                    }
                    iProgress += progress;
                    worker.ReportProgress(Math.Min(iProgress, 100));
                }
                // A failure to delete the temporary folder is ignored, so the results are still
                // returned.
                try
                {
                    Directory.Delete(folder, true);
                }
                catch
                {
                }
                cArgument = success;
            }
        }

        /// <summary>
        /// Отправить части обновления подписчику по электронной почте.
        /// </summary>
        /// <param name="subscriber">Подписчик.</param>
        /// <param name="files">Файлы обновления.</param>
        /// <param name="number">Номер обновления.</param>
        /// <returns>Ложь, если отправку нужно прекратить.</returns>
        private bool SendMail(Artifact subscriber, string[] files, int number)
        {
            // Each file becomes its own message, with parts counted from 1: three files go out as
            // parts 1, 2 and 3 of 3. These numbers, the update number and the body are handed to
            // InsertMacros for each message.
            int part = 1;
            foreach (string file in files)
            {
                // A new sender is built for each part from the mailer settings, and the recipient
                // address comes from the subscriber's EMail property.
                MailSender sender = new MailSender(MailerSettings.Instance.SMTP, MailerSettings.Instance.SMTPPort, MailerSettings.Instance.EMail, MailerSettings.Instance.Password);
                string body = MailerSettings.Instance.Body;
                UpdateFormatter.InsertMacros(ref body, (SubscriberArtifact)subscriber, part, files.Length, number, false);
                MailMessage message = sender.CreateMailMessage(subscriber["EMail"].ToString(), MailerSettings.Instance.Subject, body);
                sender.AddAttachment(ref message, file);
                try
                {
                    sender.SendMail(message);
                }
                catch (InvalidOperationException)
                {
                    BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), "MessageNoSmtp");
                    return false;
                }
                catch (SmtpException)
                {
                    BeginInvoke(new DisplayErrorMessageDelegate(DisplayErrorMessage), "MessageSmtpError");
                    return false;
                }
                catch (Exception e)
                {
                    Logger.Warning(e, "Не удалось отправить обновление подписчику.");
                }
                part++;
            }
            return true;
        }

        private void SendUpdatesCompleeted(bool wasCanceled, Exception error, object cArgument)
        {
            // Every subscriber that was mailed is removed; then the suspension ends and the status
            // line is updated.
            foreach (Artifact cArtifact in (List<Artifact>)cArgument)
            {
                DeleteSubscriber(cArtifact);
            }
            Suspended(false);
            Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusUpdatesSent", Program.GetBalanceCore().ActiveLanguage));
        }

        private string GetSubscriberFolder()
        {
            // The schedule file and the lock file live in the folder of the mailing service's
            // settings file.
            return Path.GetDirectoryName(FileUtility.BalanceMailingServiceSettingsFile);
        }

        private string GetSubscriberFile()
        {
            return Path.Combine(GetSubscriberFolder(), "EvderenLog");
        }

        private string GetBlockingFile()
        {
            // While this file exists, scheduling and resending refuse to change the schedule.
            return Path.Combine(GetSubscriberFolder(), "EvderenLocked");
        }

        private void CreateSubscriberFolder()
        {
            if (!Directory.Exists(GetSubscriberFolder())) Directory.CreateDirectory(GetSubscriberFolder());
            // Nothing else makes the schedule: it is created empty on first use.
            if (!System.IO.File.Exists(GetSubscriberFile())) UpdateSchedule.SaveSchedule(new UpdateSchedule(), GetSubscriberFile());
        }

        /// <summary>
        /// Кнопка На Сервер выбрана.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bEnqueueServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Items scheduled from here get SendByMail set to false.
            AddUpdatesToScheduler(false);
        }

        /// <summary>
        /// Кнопка На E-mail выбрана.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bEnqueueMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Items scheduled from here get SendByMail set to true.
            AddUpdatesToScheduler(true);
        }

        /// <summary>
        /// Добавляем обновления в расписание.
        /// </summary>
        /// <param name="email">Если в расписание обновлений зносится рассылка.</param>
        private void AddUpdatesToScheduler(bool email)
        {
            // The checks run in order: valid mailer settings, folder and schedule file in place,
            // schedule loaded, no lock file, then CanCreateUpdates. The schedule is then extended
            // once and saved once, and a success message is shown.
            if (!MailerSettings.Instance.CheckValid())
            {
                DisplayErrorMessage("MessageNoSmtp");
                return;
            }
            CreateSubscriberFolder();
            UpdateSchedule schedule = UpdateSchedule.LoadSchedule(GetSubscriberFile());
            if (schedule == null)
            {
                DisplayErrorMessage("MessageCouldntLoadUpdateSettings");
                return;
            }
            else if (System.IO.File.Exists(GetBlockingFile()))
            {
                DisplayErrorMessage("MessageServiceLockedNow");
                return;
            }

            if (!CanCreateUpdates()) return;

            ProcessAddUpdatesToScheduler(schedule, email);
            UpdateSchedule.SaveSchedule(schedule, GetSubscriberFile());

            DisplayInformationMessage("MessageScheduledSuccess");
        }

        private void ProccessResendUpdates()
        {
            if (!MailerSettings.Instance.CheckValid())
            {
                DisplayErrorMessage("MessageNoSmtp");
                return;
            }
            CreateSubscriberFolder();
            UpdateSchedule schedule = UpdateSchedule.LoadSchedule(GetSubscriberFile());
            if (schedule == null)
            {
                DisplayErrorMessage("MessageCouldntLoadUpdateSettings");
                return;
            }
            else if (System.IO.File.Exists(GetBlockingFile()))
            {
                DisplayErrorMessage("MessageServiceLockedNow");
                return;
            }
            // The user is told before an earlier resend list is overwritten. Confirming the dialog
            // with at least one choice replaces that list entirely with one item per subscriber,
            // listing the IDs of the chosen updates. The schedule is saved whether or not the
            // dialog changed it.
            if ((schedule.ReSendItems != null) && (schedule.ReSendItems.Count != 0))
                DisplayInformationMessage("MessageLastReSendFoundOverride");
            ResendUpdateForm resendForm = new ResendUpdateForm();
            if ((resendForm.ShowDialog() == DialogResult.OK) && (resendForm.ToSend.Count != 0))
            {
                schedule.ReSendItems = new List<ReSendUpdateItem>();

                foreach (KeyValuePair<SubscriberArtifact, List<UpdateArtifact>> item in resendForm.ToSend)
                {
                    ReSendUpdateItem curItem = new ReSendUpdateItem();
                    curItem.SubscriberID = item.Key.ID;
                    curItem.UpdateNumbers = new List<int>();
                    foreach (UpdateArtifact update in item.Value)
                        curItem.UpdateNumbers.Add(update.ID);
                    schedule.ReSendItems.Add(curItem);
                }
            }

            UpdateSchedule.SaveSchedule(schedule, GetSubscriberFile());
        }

        private void ProcessAddUpdatesToScheduler(UpdateSchedule schedule, bool email)
        {
            // A missing item list is created first. Subscribers with no list or an empty one are
            // skipped and stay on the form, even in new-only mode. Every other subscriber gets one
            // item carrying its chosen number and, outside new-only mode, its document IDs.
            schedule.UpdateItems = schedule.UpdateItems ?? new List<UpdateItem>();

            List<Artifact> toDelete = new List<Artifact>();

            UpdateItem item;
            foreach (KeyValuePair<Artifact, List<Artifact>> pair in _update)
            {
                if (pair.Value == null || pair.Value.Count == 0)
                    continue;
                item = new UpdateItem();
                item.SubscriberID = pair.Key.ID;
                item.SendByMail = email;
                item.UpdateNumber = _updateNumbers[pair.Key];
                item.DocumentsUpdates = new List<int>();
                UpdateItem cItem = item;
                if (!NewOnly())
                {
                    foreach (Artifact cArtifact in pair.Value)
                    {
                        cItem.DocumentsUpdates.Add(cArtifact.ID);
                    }
                }
                schedule.UpdateItems.Add(cItem);
                toDelete.Add(pair.Key);
            }

            // Scheduled subscribers are removed only after the loop, because DeleteSubscriber
            // changes _update, which the loop enumerates.
            foreach (Artifact ca in toDelete)
            {
                DeleteSubscriber(ca);
            }
        }

        private string GetSerialFile()
        {
            // This file holds, as text, the security key serial the user last confirmed.
            return Path.Combine(FileUtility.GetCommonData(), "KeySerial");
        }

        private int ReadUpdateNumber()
        {
            // A missing file reads as -1, and contents that are not an integer make int.Parse
            // throw.
            if (!System.IO.File.Exists(GetSerialFile())) return -1;
            return int.Parse(System.IO.File.ReadAllText(GetSerialFile()));
        }

        private void WriteUpdateNumber(int number)
        {
            System.IO.File.WriteAllText(GetSerialFile(), number.ToString());
        }

        private bool CheckSecurityKey()
        {
            // A key that fails TestKey stops the check here. Otherwise its serial is read through
            // a MasterKey disposed right after and compared with the stored one. On a mismatch the
            // user is asked, and a yes stores the new serial so later checks pass without asking.
            if (!SecurityKey.TestKey()) return false;

            int serial = -1;
            MasterKey key = new MasterKey(false);
            try
            {
                serial = Convert.ToInt32(key.Serial);
            }
            finally
            {
                if (key != null) key.Dispose();
            }

            if (serial != ReadUpdateNumber())
            {
                if (XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("MessageSubscriberKeyWarn", Program.GetBalanceCore().ActiveLanguage), StringLocalizer.Instance.GetString("MessageAttention", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    WriteUpdateNumber(serial);
                else return false;
            }

            return true;
        }

        #endregion
        #endregion

        #region Cleanup
        protected override void Dispose(bool disposing)
        {
            // Frees the designer components; the ribbon handlers and the view registration are
            // removed in UpdateSender_FormClosing, not here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout: a split container holds the subscriber grid on one side and, on the
        /// other, the combo box, its caption, the reload button and the document grid. The
        /// subscriber view allows multiple selection and routes selection and Delete key events to
        /// this form. The document view groups on two levels, inverts selection and also handles
        /// Delete.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSender));
            this.panelControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.subscriberView = new DevExpress.XtraGrid.GridControl();
            this.subscriberDocsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSuscriberName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSuscriberMagazine = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSuscriberDocumentName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSuscriberIssueName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSuscriberIssueNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSuscriberDocumentID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.subscriberView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btSubscriberUpdates = new DevExpress.XtraEditors.SimpleButton();
            this.subscriberSelectionBoxCaption = new DevExpress.XtraEditors.LabelControl();
            this.subscriberSelectionBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.subscriberDocs = new DevExpress.XtraGrid.GridControl();
            this.updatesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colEditionID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEdition = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIssueID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIssueName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIssue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDocument = new DevExpress.XtraGrid.Columns.GridColumn();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberDocsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberSelectionBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberDocs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updatesView)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.AccessibleDescription = null;
            this.panelControl1.AccessibleName = null;
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // panelControl1.Panel1
            // 
            this.panelControl1.Panel1.Controls.Add(this.subscriberView);
            resources.ApplyResources(this.panelControl1.Panel1, "panelControl1.Panel1");
            // 
            // panelControl1.Panel2
            // 
            this.panelControl1.Panel2.Controls.Add(this.btSubscriberUpdates);
            this.panelControl1.Panel2.Controls.Add(this.subscriberSelectionBoxCaption);
            this.panelControl1.Panel2.Controls.Add(this.subscriberSelectionBox);
            this.panelControl1.Panel2.Controls.Add(this.subscriberDocs);
            resources.ApplyResources(this.panelControl1.Panel2, "panelControl1.Panel2");
            this.panelControl1.SplitterPosition = 266;
            // 
            // subscriberView
            // 
            this.subscriberView.AccessibleDescription = null;
            this.subscriberView.AccessibleName = null;
            resources.ApplyResources(this.subscriberView, "subscriberView");
            this.subscriberView.BackgroundImage = null;
            // 
            // subscriberView.EmbeddedNavigator
            // 
            this.subscriberView.EmbeddedNavigator.AccessibleDescription = null;
            this.subscriberView.EmbeddedNavigator.AccessibleName = null;
            this.subscriberView.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("resource.Anchor")));
            this.subscriberView.EmbeddedNavigator.BackgroundImage = null;
            this.subscriberView.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("resource.BackgroundImageLayout")));
            this.subscriberView.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("resource.ImeMode")));
            this.subscriberView.EmbeddedNavigator.Name = "";
            this.subscriberView.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("resource.TextLocation")));
            this.subscriberView.EmbeddedNavigator.ToolTip = resources.GetString("resource.ToolTip");
            this.subscriberView.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("resource.ToolTipIconType")));
            this.subscriberView.EmbeddedNavigator.ToolTipTitle = resources.GetString("resource.ToolTipTitle");
            this.subscriberView.Font = null;
            this.subscriberView.MainView = this.subscriberDocsView;
            this.subscriberView.Name = "subscriberView";
            this.subscriberView.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.subscriberDocsView,
            this.subscriberView1});
            // 
            // subscriberDocsView
            // 
            resources.ApplyResources(this.subscriberDocsView, "subscriberDocsView");
            this.subscriberDocsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSuscriberName,
            this.colSuscriberMagazine,
            this.colSuscriberDocumentName,
            this.colSuscriberIssueName,
            this.colSuscriberIssueNumber,
            this.colSuscriberDocumentID});
            this.subscriberDocsView.GridControl = this.subscriberView;
            this.subscriberDocsView.GroupCount = 1;
            this.subscriberDocsView.Name = "subscriberDocsView";
            this.subscriberDocsView.OptionsBehavior.Editable = false;
            this.subscriberDocsView.OptionsSelection.MultiSelect = true;
            this.subscriberDocsView.OptionsView.ShowAutoFilterRow = true;
            this.subscriberDocsView.OptionsView.ShowGroupPanel = false;
            this.subscriberDocsView.OptionsView.ShowIndicator = false;
            this.subscriberDocsView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSuscriberIssueNumber, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSuscriberMagazine, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.subscriberDocsView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.subscriberView_SelectionChanged);
            this.subscriberDocsView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.subscriberView_KeyDown);
            // 
            // colSuscriberName
            // 
            resources.ApplyResources(this.colSuscriberName, "colSuscriberName");
            this.colSuscriberName.FieldName = "SubscriberName";
            this.colSuscriberName.Name = "colSuscriberName";
            this.colSuscriberName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colSuscriberMagazine
            // 
            resources.ApplyResources(this.colSuscriberMagazine, "colSuscriberMagazine");
            this.colSuscriberMagazine.FieldName = "GroupName";
            this.colSuscriberMagazine.Name = "colSuscriberMagazine";
            this.colSuscriberMagazine.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // colSuscriberDocumentName
            // 
            resources.ApplyResources(this.colSuscriberDocumentName, "colSuscriberDocumentName");
            this.colSuscriberDocumentName.FieldName = "DocumentName";
            this.colSuscriberDocumentName.Name = "colSuscriberDocumentName";
            this.colSuscriberDocumentName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colSuscriberIssueName
            // 
            resources.ApplyResources(this.colSuscriberIssueName, "colSuscriberIssueName");
            this.colSuscriberIssueName.FieldName = "IssueName";
            this.colSuscriberIssueName.Name = "colSuscriberIssueName";
            this.colSuscriberIssueName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colSuscriberIssueNumber
            // 
            resources.ApplyResources(this.colSuscriberIssueNumber, "colSuscriberIssueNumber");
            this.colSuscriberIssueNumber.FieldName = "UpdateNumber";
            this.colSuscriberIssueNumber.Name = "colSuscriberIssueNumber";
            // 
            // colSuscriberDocumentID
            // 
            resources.ApplyResources(this.colSuscriberDocumentID, "colSuscriberDocumentID");
            this.colSuscriberDocumentID.FieldName = "DocumentNumber";
            this.colSuscriberDocumentID.Name = "colSuscriberDocumentID";
            this.colSuscriberDocumentID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // subscriberView1
            // 
            resources.ApplyResources(this.subscriberView1, "subscriberView1");
            this.subscriberView1.GridControl = this.subscriberView;
            this.subscriberView1.Name = "subscriberView1";
            // 
            // btSubscriberUpdates
            // 
            this.btSubscriberUpdates.AccessibleDescription = null;
            this.btSubscriberUpdates.AccessibleName = null;
            resources.ApplyResources(this.btSubscriberUpdates, "btSubscriberUpdates");
            this.btSubscriberUpdates.BackgroundImage = null;
            this.btSubscriberUpdates.Name = "btSubscriberUpdates";
            this.btSubscriberUpdates.Click += new System.EventHandler(this.btSubscriberUpdates_Click);
            // 
            // subscriberSelectionBoxCaption
            // 
            this.subscriberSelectionBoxCaption.AccessibleDescription = null;
            this.subscriberSelectionBoxCaption.AccessibleName = null;
            resources.ApplyResources(this.subscriberSelectionBoxCaption, "subscriberSelectionBoxCaption");
            this.subscriberSelectionBoxCaption.Name = "subscriberSelectionBoxCaption";
            // 
            // subscriberSelectionBox
            // 
            resources.ApplyResources(this.subscriberSelectionBox, "subscriberSelectionBox");
            this.subscriberSelectionBox.BackgroundImage = null;
            this.subscriberSelectionBox.Name = "subscriberSelectionBox";
            this.subscriberSelectionBox.Properties.AccessibleDescription = null;
            this.subscriberSelectionBox.Properties.AccessibleName = null;
            this.subscriberSelectionBox.Properties.AutoHeight = ((bool)(resources.GetObject("subscriberSelectionBox.Properties.AutoHeight")));
            this.subscriberSelectionBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("subscriberSelectionBox.Properties.Buttons"))))});
            this.subscriberSelectionBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.subscriberSelectionBox.SelectedIndexChanged += new System.EventHandler(this.subscriberSelectionBox_SelectedIndexChanged);
            // 
            // subscriberDocs
            // 
            this.subscriberDocs.AccessibleDescription = null;
            this.subscriberDocs.AccessibleName = null;
            resources.ApplyResources(this.subscriberDocs, "subscriberDocs");
            this.subscriberDocs.BackgroundImage = null;
            // 
            // subscriberDocs.EmbeddedNavigator
            // 
            this.subscriberDocs.EmbeddedNavigator.AccessibleDescription = null;
            this.subscriberDocs.EmbeddedNavigator.AccessibleName = null;
            this.subscriberDocs.EmbeddedNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("resource.Anchor1")));
            this.subscriberDocs.EmbeddedNavigator.BackgroundImage = null;
            this.subscriberDocs.EmbeddedNavigator.BackgroundImageLayout = ((System.Windows.Forms.ImageLayout)(resources.GetObject("resource.BackgroundImageLayout1")));
            this.subscriberDocs.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("resource.ImeMode1")));
            this.subscriberDocs.EmbeddedNavigator.Name = "";
            this.subscriberDocs.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("resource.TextLocation1")));
            this.subscriberDocs.EmbeddedNavigator.ToolTip = resources.GetString("resource.ToolTip1");
            this.subscriberDocs.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("resource.ToolTipIconType1")));
            this.subscriberDocs.EmbeddedNavigator.ToolTipTitle = resources.GetString("resource.ToolTipTitle1");
            this.subscriberDocs.Font = null;
            this.subscriberDocs.MainView = this.updatesView;
            this.subscriberDocs.Name = "subscriberDocs";
            this.subscriberDocs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.updatesView});
            // 
            // updatesView
            // 
            resources.ApplyResources(this.updatesView, "updatesView");
            this.updatesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colEditionID,
            this.colGroup,
            this.colEdition,
            this.colIssueID,
            this.colIssueName,
            this.colIssue,
            this.colID,
            this.colName,
            this.colDocument});
            this.updatesView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.updatesView.GridControl = this.subscriberDocs;
            this.updatesView.GroupCount = 2;
            this.updatesView.Name = "updatesView";
            this.updatesView.OptionsBehavior.Editable = false;
            this.updatesView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            this.updatesView.OptionsSelection.InvertSelection = true;
            this.updatesView.OptionsSelection.MultiSelect = true;
            this.updatesView.OptionsView.ShowGroupPanel = false;
            this.updatesView.OptionsView.ShowIndicator = false;
            this.updatesView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colGroup, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colIssueName, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.updatesView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.subscriberDocs_KeyDown);
            // 
            // colEditionID
            // 
            resources.ApplyResources(this.colEditionID, "colEditionID");
            this.colEditionID.FieldName = "EditionID";
            this.colEditionID.Name = "colEditionID";
            this.colEditionID.OptionsColumn.AllowEdit = false;
            this.colEditionID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colGroup
            // 
            resources.ApplyResources(this.colGroup, "colGroup");
            this.colGroup.FieldName = "EditionName";
            this.colGroup.Name = "colGroup";
            this.colGroup.OptionsColumn.AllowEdit = false;
            // 
            // colEdition
            // 
            resources.ApplyResources(this.colEdition, "colEdition");
            this.colEdition.FieldName = "Edition";
            this.colEdition.Name = "colEdition";
            this.colEdition.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colIssueID
            // 
            resources.ApplyResources(this.colIssueID, "colIssueID");
            this.colIssueID.FieldName = "IssueID";
            this.colIssueID.Name = "colIssueID";
            this.colIssueID.OptionsColumn.AllowEdit = false;
            this.colIssueID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colIssueName
            // 
            resources.ApplyResources(this.colIssueName, "colIssueName");
            this.colIssueName.FieldName = "IssueName";
            this.colIssueName.Name = "colIssueName";
            this.colIssueName.OptionsColumn.AllowEdit = false;
            // 
            // colIssue
            // 
            resources.ApplyResources(this.colIssue, "colIssue");
            this.colIssue.FieldName = "Issue";
            this.colIssue.Name = "colIssue";
            this.colIssue.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colID
            // 
            resources.ApplyResources(this.colID, "colID");
            this.colID.FieldName = "DocumentID";
            this.colID.Name = "colID";
            this.colID.OptionsColumn.AllowEdit = false;
            this.colID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            this.colName.FieldName = "DocumentName";
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            // 
            // colDocument
            // 
            resources.ApplyResources(this.colDocument, "colDocument");
            this.colDocument.FieldName = "Document";
            this.colDocument.Name = "colDocument";
            this.colDocument.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            // 
            // UpdateSender
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateSender";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.UpdateSender_Load);
            this.Shown += new System.EventHandler(this.UpdateSender_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateSender_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.subscriberView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberDocsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberSelectionBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscriberDocs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updatesView)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Кнопка На диск выбрана.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bToDisk_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Writes packages to a folder the user picks, through OnDisk.
            OnDisk();
        }

        /// <summary>
        /// Кнопка Обновить БД выбрана.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bUpdateDb_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Records the selected documents as new updates through UpdateDatabase, without
            // writing package files.
            UpdateDatabase();
        }

        /// <summary>
        /// Начинаем обновление
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bSendUpdate_ItemClick(object sender, ItemClickEventArgs e)
        {
            // CanCreateUpdates comes first, then the security key and the mailer settings. The
            // mail job runs SendUpdates and ends in SendUpdatesCompleeted, with notifications
            // suspended in the meantime.
            if (!CanCreateUpdates()) return;
            if (!CheckSecurityKey()) return;
            if (!MailerSettings.Instance.CheckValid())
            {
                DisplayErrorMessage("MessageNoSmtp");
                return;
            }
            Program.GetBalanceCore().MainWindow.SetStatusString(StringLocalizer.Instance.GetString("StatusSendindUpdates", Program.GetBalanceCore().ActiveLanguage));
            AsyncExecutionForm executor = new AsyncExecutionForm("StatusSendindUpdates", new AsyncExecutionForm.AsyncExecDeleg(SendUpdates), null, false);
            executor.ExecutionCompleeted += new AsyncExecutionForm.AsyncExecCompleetedDeleg(SendUpdatesCompleeted);
            Suspended(true);
            executor.ShowDialog(this);
        }

        #endregion
        #endregion

        #region Columns

        private DevExpress.XtraGrid.Views.Grid.GridView subscriberView1;
        private DevExpress.XtraEditors.SplitContainerControl panelControl1;

        #region Source Data
        private DevExpress.XtraGrid.GridControl subscriberView;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberName;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberMagazine;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberDocumentName;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberIssueName;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberIssueNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colSuscriberDocumentID;
        private DevExpress.XtraGrid.Views.Grid.GridView subscriberDocsView;
        #endregion

        #region Destination Data
        private DevExpress.XtraGrid.GridControl subscriberDocs;
        private DevExpress.XtraGrid.Views.Grid.GridView updatesView;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDocument;
        private DevExpress.XtraGrid.Columns.GridColumn colIssueName;
        private DevExpress.XtraGrid.Columns.GridColumn colIssue;
        private DevExpress.XtraGrid.Columns.GridColumn colGroup;
        private DevExpress.XtraGrid.Columns.GridColumn colEdition;
        private DevExpress.XtraGrid.Columns.GridColumn colIssueID;
        private DevExpress.XtraGrid.Columns.GridColumn colEditionID;

        #endregion
        #endregion

        private LabelControl subscriberSelectionBoxCaption;
        private ComboBoxEdit subscriberSelectionBox;
        private SimpleButton btSubscriberUpdates;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Backing field of the MainWindow property.
        /// </summary>
        private MainRibbonForm mainWindow;

        /// <summary>
        /// Lets worker code show an error on the UI thread by passing DisplayErrorMessage to
        /// BeginInvoke.
        /// </summary>
        private delegate void DisplayErrorMessageDelegate(string message);
    }
}
