namespace ZalvaRa.UI.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder,
    // класс создан с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalvaRa.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap data_search_icon_por {
            get {
                object obj = ResourceManager.GetObject("data_search_icon_por", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap data_search_icon_spm {
            get {
                object obj = ResourceManager.GetObject("data_search_icon_spm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap data_search_icon_trm {
            get {
                object obj = ResourceManager.GetObject("data_search_icon_trm", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap document_lock_icon {
            get {
                object obj = ResourceManager.GetObject("document_lock_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DocLink {
            get {
                object obj = ResourceManager.GetObject("DocLink", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap AnchorLink {
            get {
                object obj = ResourceManager.GetObject("AnchorLink", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap documents_por_icon {
            get {
                object obj = ResourceManager.GetObject("documents_por_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap documents_spm_icon {
            get {
                object obj = ResourceManager.GetObject("documents_spm_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap documents_trm_icon {
            get {
                object obj = ResourceManager.GetObject("documents_trm_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap data_export_icon {
            get {
                object obj = ResourceManager.GetObject("data_export_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap data_search_icon {
            get {
                object obj = ResourceManager.GetObject("data_search_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap doc_invoice_por_icon {
            get {
                object obj = ResourceManager.GetObject("doc_invoice_por_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap doc_invoice_spm_icon {
            get {
                object obj = ResourceManager.GetObject("doc_invoice_spm_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap doc_invoice_trm_icon {
            get {
                object obj = ResourceManager.GetObject("doc_invoice_trm_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap document_storno_por_icon {
            get {
                object obj = ResourceManager.GetObject("document_storno_por_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap document_storno_spm_icon {
            get {
                object obj = ResourceManager.GetObject("document_storno_spm_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap document_storno_trm_icon {
            get {
                object obj = ResourceManager.GetObject("document_storno_trm_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap edit_document_icon {
            get {
                object obj = ResourceManager.GetObject("edit_document_icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap LockDocuments {
            get {
                object obj = ResourceManager.GetObject("LockDocuments", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap RepDoc_AccountingDetails {
            get {
                object obj = ResourceManager.GetObject("RepDoc_AccountingDetails", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap RepDoc_AnalysisOfAgents {
            get {
                object obj = ResourceManager.GetObject("RepDoc_AnalysisOfAgents", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap RepDoc_Debitors {
            get {
                object obj = ResourceManager.GetObject("RepDoc_Debitors", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap a0static {
            get {
                object obj = ResourceManager.GetObject("a0static", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap welcomestatic_en {
            get {
                object obj = ResourceManager.GetObject("welcomestatic_en", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap img_progressbar_lime {
            get {
                object obj = ResourceManager.GetObject("img_progressbar_lime", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap FlagCross {
            get {
                object obj = ResourceManager.GetObject("FlagCross", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Disc {
            get {
                object obj = ResourceManager.GetObject("Disc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
