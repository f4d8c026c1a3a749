/*
 * Runs the main window's startup and holds the state and dialogs behind subscription activation
 * and the update-download status window. The constructor works in a fixed order: splash progress
 * steps, theme, connection options, the security key check and USB watch, hiding ribbon items,
 * updater and search wiring, registration with the core, the database test, and first-run or trial
 * edition defaults. The download-status form is created on demand and tracked under one lock, so
 * that form and the remembered start/stop button state stay consistent. The activation methods
 * chain dialogs whose results are written into SecurityKey, then refresh the ribbon items and
 * check with the update server. The search panels' callbacks copy their strings into the search
 * criteria and start DoSearch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraTabbedMdi;

using DevExpress.XtraGrid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using ZalvaRa.PelrinorKeys;
using ZalvaRa.CommonUI.Localization;



using ZalvaRa.UI.Utils;
using ZalvaRa.UI.Forms.SearchForms;
using ZalvaRa.UI.Controls;
using ZalvaRa.UI.Activation;

using ZalvaRa.DomainLogic;
using ZalvaRa.Options;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.History;
using ZalvaRa.DomainLogic.Interfaces;

namespace ZalvaRa.UI.Forms
{
	public partial class MainRibbonForm : RibbonForm, HistoryOriginator, IArtifactView, IMainWindow
	{
		/// <summary>
		/// Forms cached by the window; both start null.
		/// </summary>
		SubscribersManagementForm subscribersForm = null;
		GroupEditorForm groupEditorForm = null;

		int childFormCounter = 0;

		/// <summary>
		/// Each splash step is advanced in the order it was defined, so reordering the startup
		/// calls also changes what the progress bar reports.
		/// </summary>
		public MainRibbonForm()
		{
			InitializeComponent();
			// The core takes this window as its main window and GUI thread before anything asks it
			// for data (RegisterView, TestDatabaseStructure, the Shown handler's Start).
			InitializeApplication();

			// Ten steps are registered and inserted in one batch, and this constructor advances
			// through Initial_06. Each step is advanced by name, so the names here must match the
			// NextProgressStep calls.
			Program.CurrentSplashScreen.DefineProgressSteps();
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_01", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_02", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_03", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_04", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_05", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_06", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_07", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_08", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_09", "Initializing");
			Program.CurrentSplashScreen.DefineProgressStep(1000, "Initial_10", "Initializing");
			Program.CurrentSplashScreen.InsertProgressSteps();

			ZalvaRa.DomainLogic.Logging.Logger.Info("Program Startup");
			Program.CurrentSplashScreen.NextProgressStep("Initial_01");

			// The skin comes from the stored options before any later step shows a dialog, so
			// error messages already use the chosen look.
			this.InitializeCurrentTheme();

			Program.CurrentSplashScreen.NextProgressStep("Initial_02");
			// Overwrites the stored login, password and server address on every start, whatever
			// the user saved before.
			ZalvaRa.Options.CommonOptions.UserLogin = "api_user";
			ZalvaRa.Options.CommonOptions.UserPassword = string.Empty;
			ZalvaRa.Options.CommonOptions.DatabaseServerAddress = "db.server.example";

			Program.CurrentSplashScreen.NextProgressStep("Initial_03");
			// The network flag is set before Initialize, so the key check that follows runs with
			// network use turned off.
			SecurityKey.useNetwork = false;

			SecurityKey.Initialize(new LogInfoStrFunc(LogInfo));
			// If the key test fails, the critical-error message box is its callback. This window
			// can be the owner of that box even though the window is not shown yet.
			SecurityKey.TestKey(new SecurityKey.SomeDeleg(CritialSystemErrorShowDialog));

			ZalvaRa.DomainLogic.Logging.Logger.Info("Haspey Security Cheked");

			// A new key object is made current before the USB handler is attached, so the first
			// event sees this key. If InitWatch fails, the failure is only logged and startup goes
			// on without device notifications.
			Key.current = new UserKey(true);
			Key.USBEvent += new Key.USBEventHandler(Program.Key_USBEvent);
			if(!Key.InitWatch()) ZalvaRa.DomainLogic.Logging.Logger.Error("Error. Could not initialize USB event notification system.");

			#region  Removing elements

			this.RemoveUnusedElements();

			#region  BarManager

			bcx.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			aur.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			aut.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

			auq.LargeWidth = 70;
			awi.LargeWidth = 90;

			#endregion

			#endregion

			Program.CurrentSplashScreen.NextProgressStep("Initial_04");
			// Calls the USB handler once directly with null sender and arguments, so it runs for
			// the key's present state without waiting for a device event.
			Program.Key_USBEvent(null, null);

			ZalvaRa.DomainLogic.Logging.Logger.Info("Sockeye initializing");
			// The updater gets the key here; the second InitUpdater overload below gives it a
			// callback.
			ZalvaRa.OnlineUpdater.OnlineUpdater.Instance.InitUpdater(Key.current);

			this.InitializeRibbonPages();
			this.InitializeSearchToolBar();
			// This overload hands the key the settings data source. It is a separate Initialize
			// from the logging one above.
			SecurityKey.Initialize(new SettingsDataFunc(SettingsArtifact.SettingsDataManager));
			this.InitializeSubscriberState();
			// The updater is given InitializeSubscriberState as its reset callback, so it can
			// bring the activate and trial items back in line with the key.
			ZalvaRa.OnlineUpdater.OnlineUpdater.Instance.InitUpdater(new ZalvaRa.OnlineUpdater.OnlineUpdater.ResetUI(InitializeSubscriberState));
			this.InitializeParamsForArtifactsSearch();
			this.InitializeParamsForTopicsSearch();

			// Search and selector events are wired only after the panels were cleared above, so
			// clearing them does not trigger a search.
			searchControl1.SrchStringGenerated += new SearchControl.SearchStrGeneratedDeleg(OnArtifactsSearchStringGenerated);
			searchControl1.SearchCanceled += new SearchControl.SearchCanceledDeleg(OnArtifactsSearchCanceled);
			searchControl2.SrchStringGenerated += new SearchControl.SearchStrGeneratedDeleg(OnTopicsSearchStringGenerated);
			searchControl2.SearchCanceled += new SearchControl.SearchCanceledDeleg(OnTopicsSearchCanceled);
			searchTopicsForm.TopicStringGenerated += new TopicSelector.TopicStrGeneratedDeleg(OnTopicSelectorStringGenerated);
			ribbonGalleryCheckListControl1.ItemSelectionStateChanged += new EventHandler<RibbonGalleryCheckListItemEventArgs>(_topicListEdit_TopicSelectionChanged);
			popupSelectorControl1.OnEditionChanged += new PopupSelectorControl.EditionChanged(EditionSelector_EditionChanged);

			Program.CurrentSplashScreen.NextProgressStep("Initial_05");
			// Favorites and content get this window as their owner before the core registers the
			// view.
			favorites.MdiMainForm = this;
			content.SetMainForm(this);

			updaterWrapper = new UpdaterWrapper(this);

			ZalvaRa.DomainLogic.Logging.Logger.Info("Adding to MainWindow");
			// The view is registered before TestDatabaseStructure, so the core already knows this
			// window when the test runs.
			Program.GetBalanceCore().RegisterView(this);

			// The database answers and is compatible before the window is shown (the process ends
			// here otherwise).
			TestDatabaseStructure();

			ZalvaRa.DomainLogic.Logging.Logger.Info("Initting Updates");
			ZalvaRa.DomainLogic.Update.UpdateHistory.Init();

			// On a first run without a subscriber ID, the edition drops to Basic, auto-update is
			// turned off and activation is queued for startup. For a trial,
			// UpdateTrialSubscriptionParameters then runs after those lines and overrides the
			// edition and auto-update. Example: a first-run trial of type 2 with ID 0 ends with
			// edition 2 and auto-update on.
			if(ZalvaRa.Options.Options.IsFirstRun)
			{
				firstRunSession = true;
				if(SecurityKey.SubscriberId == 0) ZalvaRa.Options.CommonOptions.ActiveEdition = SubscriberLevel.Basic;
				if(SecurityKey.SubscriberId == 0) ZalvaRa.Options.CommonOptions.IsAutoUpdateEnabled = false;
				if(SecurityKey.SubscriberId == 0) showActivationOnStartup = true;

				if(SecurityKey.TrialSubscription)
				{
					UpdateTrialSubscriptionParameters();
				}
			}
			else
			{
				// On later runs an expired trial turns auto-update off and locks the checkbox, so
				// the user cannot turn it back on.
				if(SecurityKey.TrialSubscription)
				{
					if(SecurityKey.IsExpired())
					{
						ZalvaRa.Options.CommonOptions.IsAutoUpdateEnabled = false;
						chkAutoUpdate.Enabled = false;
					}
				}
			}
			// Cleared after the branch above, so the first-run path is taken only while the stored
			// flag is still true.
			ZalvaRa.Options.Options.IsFirstRun = false;

			Program.CurrentSplashScreen.NextProgressStep("Initial_06");
		}

		#region  Defining

		/// <summary>
		/// Static fields, so every instance of the window shares them.
		/// </summary>
		private static object asyncExecutionFormHolder = new object();
		private static AsyncExecutionForm asyncExecutionForm = null;
		#endregion  //Defining

		#region  Local Variables

		#region  Themes and Skins
		public EditionKeeper GetCurrentEditionKeeper() { return _edition; }
		private void SetCurrentEditionKeeper(EditionKeeper x) { _edition = x; }

		#endregion

		#region  Localizers

		/// <summary>
		/// Localizers are created with the window, for both grids and editors in each of the two
		/// non-English languages.
		/// </summary>
		List<ILocalizableControl> ViewsList = new List<ILocalizableControl>();

		RussianGridLocalizer russianGridLocalizer = new RussianGridLocalizer();
		RussianEditorsLocalizer russianEditorsLocalizer = new RussianEditorsLocalizer();
		UkrainianGridLocalizer ukrainianGridLocalizer = new UkrainianGridLocalizer();
		UkrainianEditorsLocalizer ukrainianEditorsLocalizer = new UkrainianEditorsLocalizer();

		#endregion  //Localizers

		#region  Search

		/// <summary>
		/// Child search forms kept by integer key.
		/// </summary>
		Dictionary<int, ChildForm> searchChildForms = new Dictionary<int, ChildForm>();

		#endregion

		#endregion


		#region  Properties

		/// <summary>
		/// Артефакт, выбранный для отображения с учетом поиска, фильтра и истории. Может быть разным в нескольких вкладках.
		/// </summary>
		ZalvaRa.DomainLogic.DomainModel.Artifact GetSelectedArtifact() { return selectedArtifact; }
		void SetSelectedArtifact(ZalvaRa.DomainLogic.DomainModel.Artifact x) { selectedArtifact = x; }

		public ZalvaRa.UI.Utils.EditionKeeper GetCurrentEditionKeeperRef() { return _edition; }

		#region  Current Edition

		List<ZalvaRa.UI.Utils.EditionKeeper> editionKeepers = new List<ZalvaRa.UI.Utils.EditionKeeper>();
		public List<ZalvaRa.UI.Utils.EditionKeeper> GetEditionKeepers() { return editionKeepers; }

		private string currentEditionName = "Free";
		public string GetCurrentEditionName() { return currentEditionName; }
		public void SetCurrentEditionName(string x) { currentEditionName = x; }

		#endregion

		#region  Subscriber Options

		public ZalvaRa.DomainLogic.DomainModel.Artifact GetSubscriberOptions() { return subscriberOptions; }
		public void SetSubscriberOptions(ZalvaRa.DomainLogic.DomainModel.Artifact x) { subscriberOptions = x; }

		#endregion


		#region  Download Updates

		public string GetUpdateDownloadMessage() { return updateDownloadMessage; }
		public void SetUpdateDownloadMessage(string x) { updateDownloadMessage = x; }

		public string GetUpdateDownloadDetails() { return updateDownloadDetails; }
		public void SetUpdateDownloadDetails(string x) { updateDownloadDetails = x; }

		UpdateDownloaderInfo downloaderInfoForm = null;
		object downloaderInfoLocker = new object();

		/// <summary>
		/// Creates the form lazily under the lock. The nested call takes the same lock again, which
		/// Monitor allows on one thread. The form gets UnregisterDownloaderInfoForm, so it can
		/// clear this field itself.
		/// </summary>
		UpdateDownloaderInfo GetDownloaderInfoForm()
		{
			lock (downloaderInfoLocker)
			{
				if(GetDownloaderInfoFormIfExists() == null)
				{
					downloaderInfoForm = new UpdateDownloaderInfo(new UpdateDownloaderInfo.UnregisterInMainFormDelegate(UnregisterDownloaderInfoForm));
				}

				return downloaderInfoForm;
			}
		}

		/// <summary>
		/// A disposed form counts as absent: the field is reset to null, so the next
		/// GetDownloaderInfoForm builds a new one.
		/// </summary>
		UpdateDownloaderInfo GetDownloaderInfoFormIfExists()
		{
			lock (downloaderInfoLocker)
			{
				if(downloaderInfoForm != null)
					if(downloaderInfoForm.IsDisposed)
						downloaderInfoForm = null;

				return downloaderInfoForm;
			}
		}

		void UnregisterDownloaderInfoForm()
		{
			lock (downloaderInfoLocker)
			{
				downloaderInfoForm = null;
			}
		}

		/// <summary>
		/// Close is called outside the lock, after the form reference was taken under it.
		/// </summary>
		void CloseDownloaderInfoForm()
		{
			UpdateDownloaderInfo udif = GetDownloaderInfoFormIfExists();

			if(udif != null) udif.Close();
		}

		/// <summary>
		/// The mode is stored even when no form exists, so the parameterless overload can later
		/// push it to a form created afterwards.
		/// </summary>
		internal void DownloaderInfoFormStartStopButtonSetMode(bool mode, bool enabled)
		{
			lock (downloaderInfoLocker)
			{
				localStartStopButtonMode = mode;
				localStartStopButtonEnabled = enabled;

				UpdateDownloaderInfo udif = GetDownloaderInfoFormIfExists();

				if(udif != null) udif.StartStopButtonSetMode(mode, enabled, this);
			}
		}

		/// <summary>
		/// Brings a form that now exists up to date with the last stored start/stop mode.
		/// </summary>
		internal void DownloaderInfoFormStartStopButtonSetMode()
		{
			lock (downloaderInfoLocker)
			{
				UpdateDownloaderInfo udif = GetDownloaderInfoFormIfExists();

				if(udif != null) udif.StartStopButtonSetMode(localStartStopButtonMode, localStartStopButtonEnabled, this);
			}
		}

		public void OpenDownloaderInfoForm()
		{
			// The status dialog opens at most once through this path: mustOpenDownloadStatus is
			// cleared whether or not the dialog was shown. The unboxing cast expects chkAutoUpdate.EditValue
			// to hold a bool.
			if(!(SecurityKey.TrialSubscriptionInitialized())
				&& mustOpenDownloadStatus && (bool)chkAutoUpdate.EditValue)
			{
				this.DownloaderInfoFormShowDialog();
			}
			mustOpenDownloadStatus = false;
		}

		/// <summary>
		/// Counter scheme: while a trial has expired, the dialog shows when the counter is below 1
		/// and then resets it to 5. Example: after a show it is 5; the next five calls lower it 5,
		/// 4, 3, 2, 1 to 0, and the seventh call shows again. Calls made before expiry also lower
		/// it, so it can go negative and the first call after expiry shows at once.
		/// </summary>
		public void OpenTrialSubscriptionEndedDialog()
		{
			if(SecurityKey.TrialSubscription)
			{
				if(SecurityKey.IsExpired() && trialEndedMessageOpeningTimeout < 1)
				{
					this.TrialSubscriptionEndedShowDialog();
					trialEndedMessageOpeningTimeout = 5;
				}
				else trialEndedMessageOpeningTimeout--;
			}
		}

		/// <summary>
		/// Non-trial users and unexpired trials get the status form as a modal dialog; an expired
		/// trial gets the trial-ended message instead.
		/// </summary>
		public void DownloaderInfoFormShowDialog()
		{
			if(!SecurityKey.TrialSubscription)
			{
				GetDownloaderInfoForm().ShowDialog(this);
			}
			else
			{
				if(SecurityKey.IsExpired())
				{
					TrialSubscriptionEndedShowDialog();
				}
				else
				{
					GetDownloaderInfoForm().ShowDialog(this);
				}
			}
		}

		public void TrialSubscriptionEndedShowDialog()
		{
			// The core's codes are "ru" and "en" (the second language's texts here are Ukrainian);
			// "ua" never came, so every language got the Russian text. Any other value still
			// falls back to Russian.
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string s;
			if(isRussian)
			{
				s = "Право на доступ к информации по текущему коду доступа к информации истекло." + Environment.NewLine + "Пробный период использования программы \"Баланс-II\" окончен." + Environment.NewLine + "Вы можете ввести один из кодов доступа к информации или продолжить работу с ранее загруженной информацией.";
			}
			else
			{
				s = "Право доступу до інформації по поточному коду доступу до інформації закінчилося." + Environment.NewLine + "Пробний період використання програми \"Баланс-II\" закінчено." + Environment.NewLine + "Ви можете ввести один з кодів доступу до інформації або продовжити роботу з раніше завантаженою інформацією.";
			}

			XtraMessageBox.Show(this, s, ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("MessageBox_InfoCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Same language rule as the trial-ended message; the text explains the trial's update
		/// limits.
		/// </summary>
		public void TrialSubscriptionLimitationShowDialog()
		{
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string s;
			if(isRussian)
			{
				s = "В пробном режиме использования программы \"Баланс-II\" происходит постоянное обновление ограниченного объема информации." + Environment.NewLine + "Для рассылки необходима трехмесячная подписка.";
			}
			else
			{
				s = "В пробному режимі використання програми \"Баланс-II\" відбувається постiйне оновлення обмеженого об'єму iнформацiї." + Environment.NewLine + "Для розсилки необхiдна тримiсячна пiдписка.";
			}

			XtraMessageBox.Show(this, s, ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("MessageBox_InfoCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Used as the failure callback of SecurityKey.TestKey in the constructor.
		/// </summary>
		public void CritialSystemErrorShowDialog()
		{
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string s;
			if(isRussian)
			{
				s = "Произошла критическая системная ошибка." + Environment.NewLine + "Для разрешения этой ситуации обратитесь, пожалуйста, в техническую поддержку.";
			}
			else
			{
				s = "Сталася критична системна помилка." + Environment.NewLine + "Для вирішення цього ситуації звернiться, будь ласка, у технічну підтримку.";
			}

			XtraMessageBox.Show(this, s, ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("MessageBox_ErrorCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// The text tells the user where to set proxy parameters in the program's settings.
		/// </summary>
		public void DBConnectionErrorShowDialog()
		{
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string s;
			if(isRussian)
			{
				s = "Соединение с базой данных временно не установлено." + Environment.NewLine + "Если вы используете интернет через \"Прокси-сервер\", укажите его параметры в настройках программы - \"Соединение с сервером\":" + Environment.NewLine + "Сервис->Параметры->Настройки->Соединение с сервером";
			}
			else
			{
				s = "З'єднання з базою даних тимчасово не встановлено." + Environment.NewLine + "Якщо ви використовуєте інтернет через \"Проскi-сервер\", вкажіть його параметри в настройках програми - \"З'єднання с сервером\":" + Environment.NewLine + "Сервiс->Параметри->Настройки->З'єднання с сервером";
			}

			XtraMessageBox.Show(this, s, ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("MessageBox_ErrorCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// The number passed in is placed in the text as the program version that is switched off.
		/// </summary>
		public void DBCompatibilityErrorShowDialog(int x)
		{
			bool isRussian = Program.GetBalanceCore().ActiveLanguage != "en";
			string s;
			if(isRussian)
			{
				s = "Программа \"Баланс-II\" версии " + x.ToString() + " отключена из-за несовместимости с базой данных." + Environment.NewLine + "Для продолжения работы, пожалуйста, обновите программу.";
			}
			else
			{
				s = "Програма \"Баланс-II\" версiї " + x.ToString() + " вимкнена через несумісність з базою даних." + Environment.NewLine + "Для продовження роботи, будь ласка, оновіть програму.";
			}

			XtraMessageBox.Show(this, s, ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("MessageBox_ErrorCaption", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Cleared by OpenDownloaderInfoForm after its first call.
		/// </summary>
		public bool mustOpenDownloadStatus = true;

		/// <summary>
		/// Lock object for InitializeSubscriberState's changes to the activation items.
		/// </summary>
		object startStopDownloadButtonIsAmbiguous = new object();

		int lastActivity = -1;

		bool allowUpdateNotification = true;
		bool showActivationOnStartup = false;

		string updateStatusText = null;
		string updateStatusDetails = null;

		int updatingStatus = 0;

		/// <summary>
		/// Last start/stop mode and enabled state, kept so that a status form created later can be
		/// set to match.
		/// </summary>
		bool localStartStopButtonMode = true;
		bool localStartStopButtonEnabled = true;

		/// <summary>
		/// Starts at 0, so the first call after expiry shows the trial-ended dialog.
		/// </summary>
		int trialEndedMessageOpeningTimeout = 0;

		#endregion

		#endregion

		#region  Subscriber Activation

		/// <summary>
		/// Last chosen subscription type and subscriber ID, offered again the next time the
		/// activation dialogs open.
		/// </summary>
		int lastSubscriptionType = 0;
		int lastSubscriberId = 0;

		UpdaterWrapper updaterWrapper = null;

		/// <summary>
		/// Set only when the constructor took the first-run branch; read through IsFirstRunSession.
		/// </summary>
		bool firstRunSession = false;

		private int ShowFirstTimeActivationDialogs()
		{
			int subscriberId = 0;
			int subscriptionType = -1;
			int[] activationCode = null;

			while(true)
			{
				FirstTimeActivationForm firstTimeForm = new FirstTimeActivationForm(subscriptionType);
				firstTimeForm.ShowDialog(this);
				if(!firstTimeForm.ActivationCodeEntered()) break;

				subscriptionType = firstTimeForm.GetOfferedCode();
				if(subscriptionType != 256) break;

				SubscriberIdEnterForm idForm = new SubscriberIdEnterForm();
				idForm.ShowDialog(this);
				if(idForm.Successful())
				{
					subscriberId = idForm.ResultId();
					ActivationCodeEnterForm codeForm = new ActivationCodeEnterForm(subscriberId);
					codeForm.ShowDialog(this);
					if(codeForm.ActivationCodeEntered())
					{
						activationCode = new int[5];
						for(int i = 0; i < activationCode.Length; i++)
							activationCode[i] = codeForm.GetActivationCodePart(i);
						break;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Shows the download status afterwards by default.
		/// </summary>
		public bool RegisterAndActivateStandardSubscriber(bool checkForUpdates)
		{
			return RegisterAndActivateStandardSubscriber(checkForUpdates, true);
		}

		/// <summary>
		/// Works only when the key needs registration or lacks authorization data, and mustActivate
		/// already covers mustRegister. On success the ID and the five code parts go to the key,
		/// then an update check and the status dialog follow as the flags ask.
		/// </summary>
		public bool RegisterAndActivateStandardSubscriber(bool checkForUpdates, bool showDownloadStatus)
		{
			bool mustRegister = SecurityKey.MustRegisterSubscriber || SecurityKey.SubscriberId == 0;
			bool mustActivate = mustRegister || SecurityKey.SubscriberAuthorizationData == null;

			if(!(mustRegister || mustActivate)) return false;

			int subscriberId = 0;
			int[] activationCode = null;
			if(!EnterSubscriberActivationCode(ref subscriberId, ref activationCode)) return false;

			SecurityKey.SetSubscriberActivationCode(subscriberId, activationCode[0], activationCode[1], activationCode[2], activationCode[3], activationCode[4]);
			if(checkForUpdates) ZalvaRa.OnlineUpdater.OnlineUpdater.Instance.CheckForUpdates();
			if(showDownloadStatus) DownloaderInfoFormShowDialog();
			return true;
		}

		/// <summary>
		/// With ID 0 the user is asked for an ID first, prefilled with the last one entered. The
		/// ref arguments are written only on success, and the code then always has five parts. A
		/// cancelled dialog, or a returned ID of 0, leaves them as they were and returns false.
		/// </summary>
		private bool EnterSubscriberActivationCode(ref int subscriberId, ref int[] activationCode)
		{
			int id = subscriberId;

			if(id == 0)
			{
				SubscriberIdEnterForm idForm = new SubscriberIdEnterForm(lastSubscriberId);
				idForm.ShowDialog(this);
				if(!idForm.Successful()) return false;
				id = lastSubscriberId = idForm.ResultId();
			}

			if(id != 0)
			{
				ActivationCodeEnterForm codeForm = new ActivationCodeEnterForm(id);
				codeForm.ShowDialog(this);
				if(codeForm.ActivationCodeEntered())
				{
					int[] code = new int[5];
					for(int i = 0; i < 5; i++) code[i] = codeForm.GetActivationCodePart(i);
					subscriberId = id;
					activationCode = code;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Like EnterSubscriberActivationCode but for a known ID: only the code dialog, and the ref
		/// argument is set only when a code was entered.
		/// </summary>
		private bool EnterActivationCode(int subscriberId, ref int[] activationCode)
		{
			ActivationCodeEnterForm codeForm = new ActivationCodeEnterForm(subscriberId);
			codeForm.ShowDialog(this);
			if(!codeForm.ActivationCodeEntered()) return false;

			int[] code = new int[5];
			for(int i = 0; i < code.Length; i++) code[i] = codeForm.GetActivationCodePart(i);
			activationCode = code;
			return true;
		}

		internal bool RegisterAndActivateSubscriber()
		{
			if(MustActivateSubscriber()) return ActivateSubscriber();
			return false;
		}

		/// <summary>
		/// True in the states InitializeSubscriberState gives to no subscriber, a partial trial, or
		/// a non-trial key still needing registration or authorization data.
		/// </summary>
		internal bool MustActivateSubscriber()
		{
			return bfb.Visible && !bfd.Visible;
		}

		internal bool ActivateSubscriber()
		{
			return ActivateSubscriber(0, 0);
		}

		/// <summary>
		/// Passing 256 makes SelectSubscription skip the first-time dialog and go straight to ID
		/// and code entry.
		/// </summary>
		private bool ActivateFullSubscriber()
		{
			return ActivateSubscriber(0, 256);
		}

		/// <summary>
		/// Refused while an update runs. SetActivationMode sits in try/finally, so the activate
		/// button is enabled again even if a dialog or key call throws.
		/// </summary>
		internal bool ActivateSubscriber(int subscriberId, int subscriptionType)
		{
			if(GetUpdatingStatus() > 0)
			{
				ZalvaRa.DomainLogic.Logging.Logger.Info("Activation rejected: update is running");
				CantActivateWhileUpdateRunningShowDialog();
				return false;
			}

			try
			{
				SetActivationMode(true);
				// The partial-trial mode and the stored activation data are reset before any
				// dialog opens, so cancelling leaves the key without them.
				SecurityKey.ResetPartialTrialMode();

				// Zero or negative arguments are filled from the key; a trial key keeps subscriber
				// ID 0.
				if(subscriberId < 1 && !SecurityKey.TrialSubscription) subscriberId = SecurityKey.SubscriberId;
				if(subscriptionType < 1) subscriptionType = SecurityKey.SubscriptionType;

				int[] activationCode = null;
				SecurityKey.ResetSubscriberActivationData();

				if(SelectSubscription(ref subscriberId, ref subscriptionType, ref activationCode))
				{
					// Two outcomes change the key: ID above 0, type 256 and a five-part code set
					// the activation code; ID 0 with type 1, 2, 3 or 100 sets trial activation
					// data. Any other combination applies nothing.
					if(subscriberId > 0 && subscriptionType == 256 && activationCode != null && activationCode.Length == 5)
					{
						SecurityKey.SetSubscriberActivationCode(subscriberId, activationCode[0], activationCode[1], activationCode[2], activationCode[3], activationCode[4]);
						ApplySubscriberActivation(null, 0, true);
					}
					else if(subscriberId == 0
						&& (subscriptionType == 1 || subscriptionType == 2 || subscriptionType == 3 || subscriptionType == 100))
					{
						SecurityKey.SetSubscriberActivationData(subscriptionType);
						ApplySubscriberActivation(null, 0, true);
					}
				}
			}
			finally
			{
				SetActivationMode(false);
			}

			return false;
		}

		/// <summary>
		/// Loop rules: a caller type below 1 opens the first-time dialog, preselected with the last
		/// type. Cancelling it saves the command ID as the last type and returns false. Type 256
		/// goes on to ID and code entry, and a failed entry goes back to the first-time dialog only
		/// when 256 came from that dialog. If the caller passed 256, a failed entry returns false.
		/// A caller type of 1 or more other than 256 returns false without any dialog.
		/// </summary>
		private bool SelectSubscription(ref int subscriberId, ref int subscriptionType, ref int[] activationCode)
		{
			int selectedId = subscriberId;
			int selectedType = subscriptionType;
			int[] code = null;
			bool accepted = false;

			while(true)
			{
				if(subscriptionType < 1)
				{
					if(selectedType < 1) selectedType = lastSubscriptionType;

					FirstTimeActivationForm firstTimeForm = new FirstTimeActivationForm(selectedType);
					firstTimeForm.ShowDialog(this);
					accepted = firstTimeForm.ActivationCodeEntered();
					if(!accepted)
					{
						lastSubscriptionType = firstTimeForm.GetCommandID();
						return false;
					}
					selectedType = firstTimeForm.GetOfferedCode();
				}

				if(selectedType == 256)
				{
					if(EnterSubscriberActivationCode(ref selectedId, ref code))
					{
						subscriberId = selectedId;
						subscriptionType = selectedType;
						activationCode = code;
						lastSubscriptionType = subscriptionType;
						return true;
					}
					// Loops again with selectedType still 256, so the first-time dialog reopens
					// with that choice preselected.
					if(selectedType != subscriptionType) continue;
					return false;
				}

				if(accepted)
				{
					subscriptionType = selectedType;
					lastSubscriptionType = subscriptionType;
					return true;
				}
				return false;
			}
		}

		#endregion

		#region  Controls

		public BarStaticItem GetStatusBarStaticItem() { return statusBar; }

		public Favorites GetFavorites() { return favorites; }

		// ChildForm: search text to highlight, marker chosen for marking, the logged-in user (onUserArtifactCacheLoaded): comments and markers are saved under its ID and filtered by its f_datasource.
		public string GetSearchString() { return searchControl1.GetGrouping(); }
		public string GetDesignatedMarkerName() { return CurrMarkerName; }
		public Artifact fa_Buri;

		public Content GetContent() { return content; }

		public ContentViewForm GetContentViewForm() { return _contentViewForm; }

		public XtraTabbedMdiManager GetTabbedMdiManager() { return xtraTabbedMdiManager1; }

		internal bool IsFirstRunSession() { return firstRunSession; }

		#endregion

		#region  History

		/// <summary>
		/// History restore state: the artifact, its container, tab page and page, plus a flag that
		/// is set while a restore is under way.
		/// </summary>
		ZalvaRa.DomainLogic.DomainModel.Artifact histArtifact = null;
		ZalvaRa.DomainLogic.History.HistoryContainer histElement = null;

		XtraMdiTabPage histXtraTabPage = null;
		int histArtifactPage = -1;
		bool restorationFromHistory = false;

		#endregion

		#region Multi Threading

		/// <summary>
		/// Separate lock objects for pending work, export, cache and edition changes.
		/// </summary>
		object pendingWorkLocker = new object();
		object exportLocker = new object();
		object cacheLocker = new object();

		System.Threading.Thread secondStepThread = null;

		int waitingForMoreCount = 0;
		bool working = false;

		object editionLocker = new object();
		#endregion

		#region  Commands

		#region  Filter

		int pendingWork = 0;
		#endregion

		#endregion

		#region  Optimization

		/// <summary>
		/// Read from the proxy option when the window object is built.
		/// </summary>
		private bool useNetwork = Options.CommonOptions.IsProxyUsed;

		private int searchtypeindex = 100;

		#endregion

		System.ComponentModel.IContainer components = null;

		private static void LogInfo(string x)
		{
			ZalvaRa.DomainLogic.Logging.Logger.Info(x);
		}

		/// <summary>
		/// Trial types 1 to 3 become the active edition directly, any other value falls back to
		/// Basic, and auto-update is always turned on.
		/// </summary>
		private void UpdateTrialSubscriptionParameters()
		{
			if(SecurityKey.GetTrialSubscriptionType() == SubscriberLevel.Basic
				|| SecurityKey.GetTrialSubscriptionType() == SubscriberLevel.Standard
				|| SecurityKey.GetTrialSubscriptionType() == SubscriberLevel.Professional)
			{
				ZalvaRa.Options.CommonOptions.ActiveEdition = SecurityKey.GetTrialSubscriptionType();
			}
			else
			{
				ZalvaRa.Options.CommonOptions.ActiveEdition = SubscriberLevel.Basic;
			}
			ZalvaRa.Options.CommonOptions.IsAutoUpdateEnabled = true;
		}

		/// <summary>
		/// The argument is not read; the gallery is rebuilt from the selector's current topics. In
		/// the Extended edition each item reads "topic - parent", and the cast expects the Parent
		/// entry to be an artifact. Focus goes back to the window before the search is refreshed.
		/// </summary>
		private void OnTopicSelectorStringGenerated(string x)
		{
			ribbonGalleryListControl1.RemoveAllItems();
			string language = Program.GetBalanceCore().ActiveLanguage;
			bool isEmpty = true;

			foreach(ZalvaRa.DomainLogic.DomainModel.Artifact topic in searchTopicsForm.GetSelectedTopics())
			{
				isEmpty = false;
				if(ZalvaRa.Options.CommonOptions.ActiveEdition == SubscriberLevel.Extended)
					ribbonGalleryListControl1.AddItem(topic.GetName(Program.GetBalanceCore().ActiveLanguage) + " - " + ((ZalvaRa.DomainLogic.DomainModel.Artifact)topic["Parent"]).GetName(Program.GetBalanceCore().ActiveLanguage));
				else
					ribbonGalleryListControl1.AddItem(topic.GetName(Program.GetBalanceCore().ActiveLanguage));
			}

			if(isEmpty)
			{
				ribbonGalleryListControl1.RemoveAllItems();
			}

			base.Focus();
			UpdateTopicSearchResults();
		}

		private void InitializeRibbonPages()
		{
			asp.Visible = false;
			atv.Visible = false;
			aus.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
		}

		/// <summary>
		/// Three states: with no subscriber ID, only the activate item shows. A trial shows
		/// activate in partial-trial mode and the trial item otherwise. A non-trial key shows
		/// activate only while it needs registration or authorization data. atw is always the
		/// opposite of bfb.
		/// </summary>
		private void InitializeSubscriberState()
		{
			lock (startStopDownloadButtonIsAmbiguous)
			{
				if(SecurityKey.SubscriberId == 0)
				{
					bfb.Visible = true;
					bfd.Visible = false;
				}
				else if(SecurityKey.TrialSubscription)
				{
					if(SecurityKey.PartialTrialMode())
					{
						bfb.Visible = true;
						bfd.Visible = false;
					}
					else
					{
						bfb.Visible = false;
						bfd.Visible = true;
					}
				}
				else
				{
					bfb.Visible = SecurityKey.MustRegisterSubscriber || SecurityKey.SubscriberAuthorizationData == null;
					bfd.Visible = false;
				}

				atw.Visible = !bfb.Visible;
			}
		}

		/// <summary>
		/// Trial and subscription levels as CommonOptions.ActiveEdition and the key store them: the
		/// ids of the editions they open (trial types 1, 2 and 3 map to the edition with the same id).
		/// </summary>
		private static class SubscriberLevel
		{
			public const int Basic = 1;
			public const int Standard = 2;
			public const int Professional = 3;
			public const int Extended = 4;
		}

		private void InitializeCurrentTheme()
		{
			this.LookAndFeel.SkinName = ZalvaRa.Options.CommonOptions.ActiveSkinName;
		}

		/// <summary>
		/// The editor, document text and update-publishing pages show only while their kind of tab
		/// is active (MDIChildActivate), so they start hidden.
		/// </summary>
		private void RemoveUnusedElements()
		{
			axe.Visible = false;
			baw.Visible = false;
			rpgcText.Visible = false;
		}

		/// <summary>
		/// Joins the type and topic lists to their ribbon galleries and the edition selector to this
		/// window; the editions themselves are filled in by LoadAllEditions.
		/// </summary>
		private void InitializeSearchToolBar()
		{
			ribbonGalleryCheckListControl1.SetGalleryBarItem(ribbonGalleryBarItem1);
			ribbonGalleryListControl1.SetGalleryBarItem(topicGalleryItem);
			popupSelectorControl1.Init(this);
		}

		private void InitializeParamsForArtifactsSearch()
		{
			searchControl1.ClearInputs();
			ClearSearchQueries();
		}

		private void InitializeParamsForTopicsSearch()
		{
			searchControl2.ClearInputs();
		}

		/// <summary>
		/// The selector reports the index of the chosen edition in the edition list.
		/// </summary>
		private void EditionSelector_EditionChanged(int edition)
		{
			setActiveEdition(edition);
		}

		/// <summary>
		/// The string built by the document search panel becomes the text criterion of the search.
		/// </summary>
		private void OnArtifactsSearchStringGenerated(string x)
		{
			_searchText = x;
			_docTextEdit.EditValue = x;
			DoSearch();
		}

		/// <summary>
		/// Cancelling clears both the criterion and its edit box, and no new search is started.
		/// </summary>
		private void OnArtifactsSearchCanceled()
		{
			_searchText = null;
			_docTextEdit.EditValue = null;
		}

		/// <summary>
		/// The string built by the topic search panel becomes the title criterion of the search.
		/// </summary>
		private void OnTopicsSearchStringGenerated(string x)
		{
			_topic = x;
			_docNameEdit.EditValue = x;
			DoSearch();
		}

		/// <summary>
		/// Same as the document search cancel, for the title criterion.
		/// </summary>
		private void OnTopicsSearchCanceled()
		{
			_topic = null;
			_docNameEdit.EditValue = null;
		}

		/// <summary>
		/// After the key took new activation data: the activate/trial items follow the key, and the
		/// subscriber's status is checked with the update server (CheckForOnlineUpdatesPhase1).
		/// </summary>
		private void ApplySubscriberActivation(string baseUri, int action, bool check)
		{
			InitializeSubscriberState();
			CheckForOnlineUpdatesPhase1(baseUri, action, check);
		}

		/// <summary>
		/// While the activation dialogs run, the activate item is disabled so they are not opened
		/// twice.
		/// </summary>
		private void SetActivationMode(bool value)
		{
			activationMode = value;
			btnActivateSubscriber.Enabled = !value;
		}

		/// <summary>
		/// 0 when no update runs, above 0 while the updater or a check is busy.
		/// </summary>
		private int GetUpdatingStatus()
		{
			return isUpdaterRunningNow();
		}

		/// <summary>
		/// A change in the chosen topics is handled as a change to the additional search options.
		/// </summary>
		private void UpdateTopicSearchResults()
		{
			AdditionalOptionsChanged();
		}

	}
}
