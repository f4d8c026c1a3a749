using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using DevExpress.Utils;
using ZalvaRa.UI.Resources.RibbonGalleryLists;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using ZalvaRa.UI.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;


namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Класс Галереи элементов для отображения списка элементов
    /// </summary>
    [CLSCompliant(false)]
    public class RibbonGalleryListControl : Component
    {
        private readonly IContainer components;

        private RibbonGalleryBarItem itemsGallery;
        private string itemNamePropertyName;
        private readonly GalleryItemGroup galleryItemGroup = new GalleryItemGroup();
        private readonly Dictionary<object, GalleryItem> items = new Dictionary<object, GalleryItem>();
        /// <summary>
        /// Wider than the check list's images (220 vs 150) because no marker is drawn; the text
        /// starts at x = 0.
        /// </summary>
        private static readonly System.Drawing.Size RubricNameImageSize = new System.Drawing.Size(220, 13);
        /// <summary>
        /// True while only the placeholder rows are shown; the first real AddItem clears them.
        /// </summary>
        private bool emptyGallery = true;

        public RibbonGalleryListControl(IContainer container)
        {
            components = container;
        }

        /// <summary>
        /// Свойство для доступа к атрибуту элементов списка, в котором хранится его название
        /// </summary>
        public string ItemNamePropertyName
        {
            get { return itemNamePropertyName; }
            set { itemNamePropertyName = value; }
        }

        /// <summary>
        /// Метод получения ссылки на Галерею элементов, реализованную в DevExpress,
        /// обернутую данным контролом 
        /// </summary>
        /// <returns>ссылка на Галерею элементов</returns>
        public RibbonGalleryBarItem GetGalleryBarItem()
        {
            return itemsGallery;
        }

        /// <summary>
        /// Метод установки ссылки на Галерею элементов, реализованную в DevExpress,
        /// обернутую данным контролом 
        /// </summary>
        public void SetGalleryBarItem(RibbonGalleryBarItem barItem)
        {
            if (itemsGallery != null)
                throw new InvalidOperationException("Свойство GalleryBarItem уже было установлено");

            itemsGallery = barItem;
            if (itemsGallery != null)
                InitializeGalleryBarItem();
        }

        /// <summary>
        /// Инициализация созданной ссылки на Галерею элементов
        /// </summary>
        private void InitializeGalleryBarItem()
        {

            // Настроить собственно Галерею
            itemsGallery.Gallery.ShowGroupCaption = false;
            itemsGallery.Gallery.Appearance.GroupCaption.Options.UseFont = false;
            itemsGallery.Gallery.ColumnCount = 1;
            itemsGallery.Gallery.DrawImageBackground = false;
            itemsGallery.Gallery.Groups.Clear();
            itemsGallery.Gallery.Groups.Add(galleryItemGroup);
            itemsGallery.Gallery.ImageSize = RubricNameImageSize;
            // Shows 20 rows, enough for the three placeholder rows plus real entries.
            itemsGallery.Gallery.RowCount = 20;
            
            itemsGallery.Id = 0;

            // Starts the gallery disabled and showing the placeholder rows.
            RemoveAllItems();
        }


        /// <summary>
        /// Метод получения ссылки на вкладку, содержащую Галерею
        /// </summary>
        /// <param name="index">порядковый номер элемента в группе, если он найден</param>
        /// <returns>Вкладка в которой находится Галерея Рубрик</returns>
        private RibbonPageGroup GetRibbonGroupWithGallery(ref int index)
        {
            RibbonBarManager mng = GetGalleryBarItem().Manager as RibbonBarManager;

            foreach (RibbonPage page in mng.Ribbon.Pages)
            {
                foreach (RibbonPageGroup group in page.Groups)
                {
                    index = 1;
                    foreach (BarItemLink link in group.ItemLinks)
                    {
                        if (link.Item == GetGalleryBarItem())
                        {
                            return group;
                        }
                        ++index;
                    }
                }
            }
            return null;
        }

        public void RemoveAllItems()
        {
            ClearItems();
            emptyGallery = true;
            itemsGallery.Enabled = false;

            AddEmptyItem();
        }

        public void AddEmptyItem()
        {
            // The placeholders are string keys in the same dictionary, so a real item equal to one
            // of these strings would still work, because the placeholders are cleared before the
            // first real item is added.
            AddItem(string.Empty, true);
            AddItem("-----------------------------------------------------", true);
            AddItem("<НЕТ ДОСТУПНЫХ>", true);
        }

        /// <summary>
        /// Добавить Рубрику в Галерею, на основе ее сущности
        /// </summary>
        public void AddItem(object obj)
        {
            AddItem(obj, false);
        }

        private void AddItem(object obj, bool empty)
        {
            if (null == GetGalleryBarItem())
            {
                throw new InvalidOperationException("GalleryBarItem must be initialized prior to adding any items");
            }

            // The first real item removes the placeholders and enables the gallery; later items
            // just append.
            if (!empty && emptyGallery)
            {
                ClearItems();
                emptyGallery = false;
                itemsGallery.Enabled = true;
            }

            GalleryItem galleryItem = new GalleryItem();
            // Duplicate keys throw from Dictionary.Add, including a repeated real item.
            items.Add(obj, galleryItem);

            string caption = empty ? obj.ToString() : GetObjectName(obj);

            // задание картинки и подписи в элементе галерей
            galleryItem.Image = CreateSelectionImage(caption, RubricNameImageSize.Width);

            // добавление элемента в коллекции GalleryItems в Gallery
            galleryItemGroup.Items.Add(galleryItem);
        }

        /// <summary>
        /// Очистить список Рубрик, удалив их всех из Галереи
        /// </summary>
        private void ClearItems()
        {
            itemsGallery.BeginUpdate();
            galleryItemGroup.Items.Clear();
            foreach (GalleryItem item in items.Values)
            {
                item.Image.Dispose();
            }
            items.Clear();
            itemsGallery.EndUpdate();
        }

        /// <summary>
        /// Получить значение атрибута объекта, в котором содержится строковое представление объекта
        /// </summary>
        private string GetObjectName(object value)
        {
            if (string.IsNullOrEmpty(ItemNamePropertyName)) return value.ToString();

            var res = value.GetType().InvokeMember(ItemNamePropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, value, null);
            return res != null ? res.ToString() : string.Empty;
        }

        /// <summary>
        /// Метод генерации Картинки с подписью для элемента в галерее
        /// </summary>
        private static Image CreateSelectionImage(string text, int imgWidth)
        {
            Bitmap itemImage = new Bitmap(imgWidth, RubricNameImageSize.Height);

            // Инициализируем объект Graphics для получения возможности рисовать на Bitmap
            using (Graphics g_item = Graphics.FromImage(itemImage))
            {
                g_item.CompositingMode = CompositingMode.SourceOver;
                g_item.CompositingQuality = CompositingQuality.HighQuality;
                g_item.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g_item.SmoothingMode = SmoothingMode.AntiAlias;

                g_item.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

                Font f = new Font("Arial", 8.0F);
                // Text only, no selection marker, since this list is read-only.
                g_item.DrawString(text, f, Brushes.Black, 0, 0);
            }

            return itemImage;
        }

        protected override void Dispose(bool disposing)
        {
            foreach (GalleryItem item in items.Values)
            {
                item.Image.Dispose();
            }

            base.Dispose(disposing);
        }

    }
}
