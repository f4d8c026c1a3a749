/*
 * Constants for the update messages of MainRibbonForm, in groups: localization keys, a column
 * name, opaque ids, and ready texts in Russian and English. Each key constant holds its own name
 * as its value, so a lookup finds the entry with that name in the localization file. Text
 * constants are used exactly as written. Because the members are const, each value is copied into
 * the calling code at compile time.
 */
namespace ZalvaRa.UI.Forms
{
    public partial class MainRibbonForm
    {
        /// <summary>
        /// Texts and keys of the update messages in MainRibbonForm.UpdatesAndRibbon. Members passed to
        /// StringLocalizer.GetString are keys (their own names); members shown directly are the
        /// text of the language whose branch uses them. The _drm_ marker names and Simple stay
        /// opaque ids.
        /// </summary>
        private static class Strings
        {
            // Keys of the localization file.
            public const string Common = "Common";
            /// <summary>
            /// The value spells out the member's name as a literal, so renaming the member alone
            /// does not change the key that is looked up.
            /// </summary>
            public const string Warning = "Warning";
            public const string _bb_installing_updates_from_folder = "_bb_installing_updates_from_folder";
            public const string _bb_save_changes_before_updating = "_bb_save_changes_before_updating";
            public const string _bb_update_successfully_downloaded_and_put_to_database = "_bb_update_successfully_downloaded_and_put_to_database";

            // Column of a topic's id (TopicArtifact.PrimaryKey).
            public const string _bb_id = "TopicID";

            // Opaque ids.
            public const string Simple = "Simple";
            /// <summary>
            /// Keep these values character for character; they are ids, not texts to translate or
            /// reword.
            /// </summary>
            public const string _drm_default_marker_type = "_drm_default_marker_type";
            public const string _drm_drm_0_SMM7_0 = "_drm_drm_0_SMM7_0";

            // Russian texts (shown when the active language is "ru").
            public const string _bb_the_need_to_install_updates_should_be_tested = "Проверка необходимости установки обновлений";
            /// <summary>
            /// The Russian texts appear in the same order as their English counterparts below, but
            /// under different member names, so each language branch uses its own constants.
            /// </summary>
            public const string _bb_covers_received_updates_was_successful = "Загрузка обновлений успешно завершена.";
            public const string _bb_service_updates_is_unavailable_contact_developer = "Доступ к сервису обновлений временно недоступен, обратитесь, пожалуйста, к разработчику.";
            /// <summary>
            /// Ends with a space, so any text appended to it stays separated from the sentence.
            /// </summary>
            public const string _bb_problem_connect_service_updates = "Не удалось подключиться к сервису обновлений. ";
            public const string _bb_update_will_work_through_a_proxy_server_or_will_ask_provider_to_upgrade = "Настройте обновление через прокси-сервер или обратитесь к провайдеру.";
            /// <summary>
            /// Ends with a space and leaves the sentence open. The next constant starts with a
            /// period, so the two read as one sentence when a value such as the server's error is
            /// placed between them.
            /// </summary>
            public const string _bb_service_updates_unavailable = "Update сервис временно недоступен. Сервер вернул ошибку ";
            /// <summary>
            /// Starts with ". " so it can close the sentence begun by the constant above.
            /// </summary>
            public const string _bb_get_in_touch_with_developer = ". Свяжитесь, пожалуйста, с разработчиком.";
            public const string _bb_checks_the_update_sever_is_complete_no_updates_need_to_be_installed = "Проверка сервера обновлений завершена, установка обновлений не требуется.";
            public const string _bb_check_update_server_failed_webs_server_responded = "Проверка сервера обновлений не удалась: веб-сервер ответил ошибкой.";
            public const string _bb_test_update_the_server_is_complete_need_updates_download_and_put_package_for_update_db = "Проверка сервера обновлений завершена, нужно загрузить пакеты обновления базы данных.";
            public const string _bb_check_update_database_failed_web_server_response = "Проверка обновлений базы данных не удалась: веб-сервер ответил ошибкой.";
            /// <summary>
            /// Russian title for choosing the updates folder; the English title is the last English
            /// text below.
            /// </summary>
            public const string _bb_updates_folder_selection = "Выбор папки с обновлениями";

            // English texts.
            public const string _bb_need_to_install_updates_should_be_checked = "Checking whether updates need to be installed";
            /// <summary>
            /// English counterpart of the Russian download-completed message above.
            /// </summary>
            public const string _bb_downloading_updates_is_completed = "Downloading updates is completed.";
            public const string _bb_service_updates_temporarily_unavailable_contact_developer = "Access to the update service is temporarily unavailable, please contact the developer.";
            /// <summary>
            /// Like its Russian counterpart, it ends with a space so that an appended value stays
            /// separate from the word "error".
            /// </summary>
            public const string _bb_service_updates_are_temporarily_unavailable = "The update service is temporarily unavailable. The server returned error ";
            public const string _bb_check_for_updates_server_is_completed_updates_are_not_necessary = "Checking the update server is completed, no updates need to be installed.";
            public const string _bb_failed_checking_update_server_application_will_use_its_own_service_responce_code = "Checking the update server failed: the web server returned an error code.";
            public const string _bb_testing_the_update_server_is_complete_we_need_to_download_update_packages_for_database_update = "Checking the update server is completed, database update packages need to be downloaded.";
            public const string _bb_testing_the_update_database_failed_web_server_response = "Checking database updates failed: the web server returned an error.";
            /// <summary>
            /// Title for choosing the folder of an update package.
            /// </summary>
            public const string _bb_select_folder_for_the_update_package = "Select the folder with the update package";

            // Log text.
            public const string _error_while_loading_the_application_with_the_help_file_information = "Error while loading the help file of the application";
        }
    }
}
