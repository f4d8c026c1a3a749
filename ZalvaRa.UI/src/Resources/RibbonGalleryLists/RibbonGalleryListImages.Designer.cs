namespace ZalvaRa.UI.Resources.RibbonGalleryLists {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан средством StronglyTypedResourceBuilder
    // класс создан с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RibbonGalleryListImages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RibbonGalleryListImages() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZalvaRa.UI.Resources.RibbonGalleryLists.RibbonGalleryListImages", typeof(RibbonGalleryListImages).Assembly);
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
        internal static System.Drawing.Bitmap RibbonGalleryListImages_Group_32 {
            get {
                object obj = ResourceManager.GetObject("RibbonGalleryListImages_Group_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap RibbonGalleryListImages_Print_32 {
            get {
                object obj = ResourceManager.GetObject("RibbonGalleryListImages_Print_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap RibbonGalleryListImages_Reports_32 {
            get {
                object obj = ResourceManager.GetObject("RibbonGalleryListImages_Reports_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap RibbonGalleryListImages_Report_24 {
            get {
                object obj = ResourceManager.GetObject("RibbonGalleryListImages_Report_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap RibbonGalleryListImages_Report_32 {
            get {
                object obj = ResourceManager.GetObject("RibbonGalleryListImages_Report_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap Ribben_Data_Export {
            get {
                object obj = ResourceManager.GetObject("Ribben_Data_Export", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap Ribben_Data_Search {
            get {
                object obj = ResourceManager.GetObject("Ribben_Data_Search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap noti {
            get {
                object obj = ResourceManager.GetObject("noti", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap noti_1 {
            get {
                object obj = ResourceManager.GetObject("noti_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap miniMenuColor {
            get {
                object obj = ResourceManager.GetObject("miniMenuColor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Поиск ресурса типа System.Drawing.Bitmap, локализованного для (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap miniMenuGray {
            get {
                object obj = ResourceManager.GetObject("miniMenuGray", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
