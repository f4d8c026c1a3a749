/*
 * Wraps a DevExpress ribbon gallery as a one-column list: each caller-supplied object is shown as
 * a generated bitmap with a colored or gray marker and its caption, and clicking the item toggles
 * a selected flag. SetGalleryBarItem must be called once before AddItem or the other list methods.
 * It configures the gallery and its drop-down and inserts select-all and clear-all buttons next to
 * the gallery in its ribbon group. Items live in a dictionary from object to GalleryItem, and each
 * GalleryItem's Tag holds an ItemEntry with the flag. Clicks, both buttons and the public setters
 * all go through SetSelectionState, which redraws the image and raises ItemSelectionStateChanged.
 */
using System;
using System.Collections.Generic;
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
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;

namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Класс Галереи элементов с возможностью выбора элементов (при помощи шилда)
    /// </summary>
    [CLSCompliant(false)]
    public class RibbonGalleryCheckListControl : Component, ILocalizableControl
    {
        private readonly IContainer components;

        /// <summary>
        /// Assigned once through SetGalleryBarItem; until then it is null and every method that
        /// touches the gallery fails.
        /// </summary>
        private RibbonGalleryBarItem itemsGallery;

        private readonly GalleryItemGroup galleryItemGroup = new GalleryItemGroup();
        private readonly GalleryItemGroup checkAllItemsGroup = new GalleryItemGroup();
        private readonly GalleryDropDown checkAllItemsDropDown = new GalleryDropDown();
        /// <summary>
        /// Keys are the caller's objects, so lookups follow their Equals and GetHashCode; the same
        /// GalleryItem is also placed in both gallery groups.
        /// </summary>
        private readonly Dictionary<object, GalleryItem> items = new Dictionary<object, GalleryItem>();
        private readonly ToolTipItem BarButtonItemCheckAll = new ToolTipItem();
        private readonly ToolTipItem BarButtonItemUncheckAll = new ToolTipItem();
        private EventHandler<RibbonGalleryCheckListItemEventArgs> itemSelectionStateChanged;
        private string itemNamePropertyName;
        /// <summary>
        /// One size serves as the gallery's ImageSize and as the bitmap size in
        /// CreateSelectionImage, so the drawn images fit the cells exactly.
        /// </summary>
        private static readonly System.Drawing.Size RubricNameImageSize = new System.Drawing.Size(150, 13);

        public RibbonGalleryCheckListControl(IContainer container)
        {
            components = container;
        }

        public void RegisterForLocalozation()
        {
            // The cast throws InvalidCastException if the main window is not a MainRibbonForm.
            var mainForm = (MainRibbonForm)Program.GetBalanceCore().MainWindow;
            mainForm.RegisterLocalizableControl(this);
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
            // A second call with any value throws, but a call with null leaves the field null, so
            // a later call can still set it.
            if (itemsGallery != null)
                throw new InvalidOperationException("Свойство GalleryBarItem уже было установлено");

            itemsGallery = barItem;

            // Only a non-null bar item gets initialized.
            if (itemsGallery != null && checkAllItemsDropDown != null)
                InitializeGalleryBarItem();
        }

        /// <summary>
        /// Инициализация созданной ссылки на Галерею элементов
        /// </summary>
        private void InitializeGalleryBarItem()
        {
            // Настроить Выпадающую галерею с кнопками
            checkAllItemsDropDown.Gallery.Groups.Add(checkAllItemsGroup);
            // Настроить собственно Галерею
            itemsGallery.Gallery.ShowGroupCaption = false;
            itemsGallery.Gallery.Appearance.GroupCaption.Options.UseFont = false;
            itemsGallery.Gallery.ColumnCount = 1;
            itemsGallery.Gallery.DrawImageBackground = false;
            // Removes any groups added in the designer so that only this control's group is shown.
            itemsGallery.Gallery.Groups.Clear();
            itemsGallery.Gallery.Groups.Add(galleryItemGroup);
            itemsGallery.Gallery.ImageSize = RubricNameImageSize;
            itemsGallery.Gallery.RowCount = 6;
            itemsGallery.GalleryDropDown = checkAllItemsDropDown;
            
            itemsGallery.Id = 0;
            // Настроить галерею "Отключить всё/Включить всё"
            checkAllItemsDropDown.Gallery.AllowFilter = false;
            checkAllItemsDropDown.Gallery.AutoHideGallery = false;
            checkAllItemsDropDown.Gallery.ColumnCount = 1;
            checkAllItemsDropDown.Gallery.DrawImageBackground = false;
            checkAllItemsDropDown.Gallery.ShowGroupCaption = false;
            checkAllItemsDropDown.Gallery.ImageSize = RubricNameImageSize;
            checkAllItemsDropDown.Gallery.RowCount = 6;
            checkAllItemsDropDown.Gallery.SizeMode = GallerySizeMode.Both;

            // Зарегистрировать обработчик клика по нижней части галереи
            itemsGallery.GalleryItemClick += itemsGallery_GalleryItemClick;
            // Both galleries share one handler; because they show the same GalleryItem objects,
            // the Tag and the toggled state are shared too.
            checkAllItemsDropDown.GalleryItemClick += itemsGallery_GalleryItemClick;

            // Добавить кнопки в контекстное меню галереи
            int insertIndex = 0;
            // Precondition: the bar item must have a RibbonBarManager and already be linked into a
            // ribbon page group, otherwise the manager or the group is null and the Insert calls
            // below throw.
            RibbonPageGroup group = GetRibbonGroupWithGallery(ref insertIndex);

            BarButtonItem barCheckAll = new BarButtonItem();
            barCheckAll.Glyph = (Image)RibbonGalleryListImages.noti_1;
            barCheckAll.SuperTip = new SuperToolTip();
                barCheckAll.SuperTip.Items.Add(BarButtonItemCheckAll);

                barCheckAll.ItemClick += itemsGallery_ItemClick;
                // insertIndex is the position just after the gallery link, so the check-all button
                // lands right after the gallery.
                group.ItemLinks.Insert(insertIndex, barCheckAll);

            BarButtonItem barUncheckAll = new BarButtonItem();
            barUncheckAll.Glyph = (Image)RibbonGalleryListImages.noti;
            barUncheckAll.SuperTip = new SuperToolTip();
                barUncheckAll.SuperTip.Items.Add(BarButtonItemUncheckAll);

                barUncheckAll.ItemClick += btnBarCheckItem_UncheckAllItems_click_Invoker;
            // Pre-increment puts clear-all after check-all; e.g. a gallery at position 2 yields
            // check-all at 3 and clear-all at 4.
            group.ItemLinks.Insert(++insertIndex, barUncheckAll);
        }

        /// <summary>
        /// Выбрать все элементы (с запуском всех обработчиков событий смены состояния элемента)
        /// </summary>
        public void SetAllItemsSelected()
        {
            // BeginUpdate/EndUpdate batch the redraws; the event still fires once per item, even
            // for items that were already selected.
            itemsGallery.BeginUpdate();
            foreach (object obj in items.Keys)
            {
                SetSelectionState(obj, true);
            }
            itemsGallery.EndUpdate();
        }

        /// <summary>
        /// Отменить выбор всех элементов (с запуском всех обработчиков событий смены состояния элемента)
        /// </summary>
        public void SetAllItemsUnselected()
        {
            itemsGallery.BeginUpdate();
            foreach (object obj in items.Keys)
            {
                SetSelectionState(obj, false);
            }
            itemsGallery.EndUpdate();
        }

        /// <summary>
        /// Установить состояние выбранности элемента
        /// </summary>
        public void SetSelectionState(object obj, bool selected)
        {
            // Throws KeyNotFoundException for an object that was never added.
            GalleryItem item = items[obj];

            ItemEntry itemEntry = (ItemEntry)item.Tag;
            // The args carry the state before the change, not the new one.
            RibbonGalleryCheckListItemEventArgs e = new RibbonGalleryCheckListItemEventArgs(itemEntry.ItemId, itemEntry.Selected);

            // Cancel is read here, before the event is raised.
            if (!e.Cancel)
            {
                itemEntry.Selected = selected;
                // A fresh bitmap replaces the item's image each time, caption included.
                item.Image = CreateSelectionImage(GetObjectName(itemEntry.ItemId), itemEntry.Selected, RubricNameImageSize.Width);
                // Raised after the flag and image are updated; toggling an unselected item gives
                // GetItemState() false while IsSelected already returns true.
                OnItemSelectionStateChanged(e);
            }
        }

        /// <summary>
        /// Определить, является ли элемент с данным id выбранным
        /// </summary>
        public bool IsSelected(object obj)
        {
            // The ItemEntry flag in Tag is the only record of selection; throws
            // KeyNotFoundException for unknown objects.
            GalleryItem item = items[obj];
            ItemEntry itemEntry = (ItemEntry)item.Tag;
            return itemEntry.Selected;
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
                    // Index restarts at 1 for each group and counts links up to and including the
                    // gallery, so on return it points just past the gallery link.
                    index = 1;
                    foreach (BarItemLink link in group.ItemLinks)
                    {
                        // Reference comparison against the wrapped bar item.
                        if (link.Item == GetGalleryBarItem())
                        {
                            return group;
                        }
                        ++index;
                    }
                }
            }
            // Reached when the gallery is linked into no group of any page.
            return null;
        }

        /// <summary>
        /// Событие возникает при изменении состояния элемента Галереи, после изменения состояния
        /// </summary>
        public event EventHandler<RibbonGalleryCheckListItemEventArgs> ItemSelectionStateChanged
        {
            // Synchronized accessors lock on this instance while the delegate is combined or
            // removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { itemSelectionStateChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { itemSelectionStateChanged -= value; }
        }

        private void OnItemSelectionStateChanged(RibbonGalleryCheckListItemEventArgs e)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler is removed in between.
            EventHandler<RibbonGalleryCheckListItemEventArgs> handler = itemSelectionStateChanged;
            if (handler != null) handler(this, e);
        }

        void itemsGallery_GalleryItemClick(object sender, GalleryItemClickEventArgs e)
        {
            ItemEntry itemEntry = (ItemEntry)e.Item.Tag;
            // Toggles: a selected item becomes unselected and vice versa, through the same path as
            // the public setter.
            SetSelectionState(itemEntry.ItemId, !itemEntry.Selected);
        }

        /// <summary>
        /// Добавить Рубрику в Галерею, на основе ее сущности
        /// </summary>
        public void AddItem(object obj, bool selected)
        {
            // AddItem needs the bar item set first; ClearItems and the bulk setters have the same
            // requirement but do not check it.
            if (null == GetGalleryBarItem())
            {
                throw new InvalidOperationException("GalleryBarItem must be initialized prior to adding any items");
            }

            GalleryItem galleryItem = new GalleryItem();
            // Added to the dictionary first, so a duplicate or null key throws before any image or
            // gallery entry is created.
            items.Add(obj, galleryItem);

            string caption = GetObjectName(obj);

            // задание картинки и подписи в элементе галерей
            galleryItem.Image = CreateSelectionImage(caption, selected, RubricNameImageSize.Width);
            galleryItem.Tag = new ItemEntry { ItemId = obj, Selected = selected };

            // добавление элемента в коллекции GalleryItems в Gallery
            galleryItemGroup.Items.Add(galleryItem);
            // The same GalleryItem goes into both the main gallery and the drop-down.
            checkAllItemsGroup.Items.Add(galleryItem);
        }

        /// <summary>
        /// Очистить список Рубрик, удалив их всех из Галереи
        /// </summary>
        public void ClearItems()
        {
            itemsGallery.BeginUpdate();
            galleryItemGroup.Items.Clear();
            checkAllItemsGroup.Items.Clear();
            foreach (GalleryItem item in items.Values)
            {
                // Each item's bitmap is disposed after the groups stop referencing it.
                item.Image.Dispose();
            }
            items.Clear();
            itemsGallery.EndUpdate();
        }

        /// <summary>
        /// Метод, предназначенный для получения списка всех выбранных элементов Галереи
        /// </summary>
        /// <returns>Список выбранных элементов Галереи</returns>
        public List<object> GetSelectedItems()
        {
            List<object> selectedList = new List<object>();

            foreach (object obj in items.Keys)
            {
                if (IsSelected(obj))
                    selectedList.Add(obj);
            }

            return selectedList;
        }

        public List<object> GetAllItems()
        {
            List<object> itemList = new List<object>();

            // The list is a new copy, so changing it does not affect the gallery.
            itemList.AddRange(items.Keys);

            return itemList;
        }

        /// <summary>
        /// Получить значение атрибута объекта, в котором содержится строковое представление объекта
        /// </summary>
        private string GetObjectName(object value)
        {
            // With no property name set, the caption is the object's ToString().
            if (string.IsNullOrEmpty(ItemNamePropertyName)) return value.ToString();

            // Reads a public instance property by name through reflection; InvokeMember throws if
            // the type has no such property, and a null value gives an empty caption.
            var res = value.GetType().InvokeMember(ItemNamePropertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, value, null);
            return res != null ? res.ToString() : string.Empty;
        }

        /// <summary>
        /// Метод генерации Картинки для элемента в галерее с шилдом
        /// </summary>
        private static Image CreateSelectionImage(string text, bool val, int imgWidth)
        {
            // The caller owns the returned bitmap and disposes it in ClearItems or Dispose.
            Bitmap itemImage = new Bitmap(imgWidth, RubricNameImageSize.Height);

            // Инициализируем объект Graphics для получения возможности рисовать на Bitmap
            using (Graphics g_item = Graphics.FromImage(itemImage))
            {
                g_item.CompositingMode = CompositingMode.SourceOver;
                g_item.CompositingQuality = CompositingQuality.HighQuality;
                g_item.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g_item.SmoothingMode = SmoothingMode.AntiAlias;

                g_item.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
            
                // The colored marker means selected and the gray one unselected.
                Image targetImage = val ? RibbonGalleryListImages.miniMenuColor : RibbonGalleryListImages.miniMenuGray;
                
                Font f = new Font("Arial", 8.0F);
                g_item.DrawImage(targetImage, 0, 0);
                // The text starts at x=16 so it sits to the right of the marker drawn at the
                // origin.
                g_item.DrawString(text, f, Brushes.Black, 16, 1);
            }

            return itemImage;
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the item bitmaps that are still held.
            foreach (GalleryItem item in items.Values)
            {
                item.Image.Dispose();
            }

            if (checkAllItemsDropDown != null)
                checkAllItemsDropDown.Dispose();

            base.Dispose(disposing);
        }

        public void OnCultureChanged(string cultureCode)
        {
            // Only the CultureRuUa code selects Russian; every other code, including null, gives
            // Ukrainian.
            if (cultureCode == AppConstants.CultureRuUa)
                SetRussian();
            else
                SetUkrainian();
        }

        public void SetRussian()
        {
            // These ToolTipItem objects are the ones added to the buttons' SuperTips, so the texts
            // set here are shown without rebuilding the buttons.
            BarButtonItemCheckAll.Text = @"Выбрать все элементы списка";
            BarButtonItemUncheckAll.Text = @"Отменить выбор для всех элементов";
        }

        public void SetUkrainian()
        {
            BarButtonItemCheckAll.Text = @"Вибрати всі елементи списка";
            BarButtonItemUncheckAll.Text = @"Скасувати вибір для всіх елементів";
        }

        void itemsGallery_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Handler of the check-all button created in InitializeGalleryBarItem.
            SetAllItemsSelected();
        }

        void btnBarCheckItem_UncheckAllItems_click_Invoker(object sender, ItemClickEventArgs e)
        {
            // Handler of the clear-all button.
            SetAllItemsUnselected();
        }

        /// <summary>
        /// Служебный класс, хранящий элемент Галереи и признак его выбранности
        /// </summary>
        internal sealed class ItemEntry
        {
            /// <summary>
            /// ItemId is the dictionary key, which lets a click on a GalleryItem be mapped back to
            /// SetSelectionState.
            /// </summary>
            private object itemId;
            private bool selected;

            public object ItemId
            {
                get { return itemId; }
                set { itemId = value; }
            }

            public bool Selected
            {
                get { return selected; }
                set { selected = value; }
            }
        }
    }
}
