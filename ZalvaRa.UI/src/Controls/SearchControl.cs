/*
 * A DevExpress user control where the user enters up to five search terms, each joined to the next
 * by an operator combo, and turns them into a query string plus a display label. The fields and
 * combos are held in two parallel lists filled in the constructor. Fields appear one at a time as
 * Enter is pressed in the last visible one. Backspace in an empty field, or Delete while any
 * visible field is empty, moves the filled terms to the front and hides the rest. OK and a culture
 * change both run BuildSearchString and raise SrchStringGenerated, while Cancel raises
 * SearchCanceled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ZalvaRa.UI.Forms;

namespace ZalvaRa.UI.Controls {

    /// <summary>
    /// As an ILocalizableControl it handles OnCultureChanged by relabeling the operator items and
    /// emitting the query again.
    /// </summary>
    public class SearchControl : XtraUserControl, ILocalizableControl {
        #region Свойства

        // строка поиска
        private string searchString;
        // групировка
        private string grouping;

        #endregion
        #region Конструктор

        public SearchControl() {
            InitializeComponent();
            // Order matters: list position i must hold field number i+1, because
            // BuildSearchString, RebuildCriteria and GetLastVisibleTextEdit walk the list by
            // index.
            textEdits = new List<TextEdit>();
            textEdits.Add(teCriterion1);
            textEdits.Add(teCriterion2);
            textEdits.Add(teCriterion3);
            textEdits.Add(teCriterion4);
            textEdits.Add(teCriterion5);
            // Only four operators exist, one after each of the first four fields; the fifth field
            // has none, which is why RebuildCriteria skips index 4.
            comboBoxes = new List<ComboBoxEdit>();
            comboBoxes.Add(cbOperator1);
            comboBoxes.Add(cbOperator2);
            comboBoxes.Add(cbOperator3);
            comboBoxes.Add(cbOperator4);
        }

        #endregion
        #region Методы

        // значения TextBox-ов преобразуются в формат фильтра
        private void BuildSearchString() {
            // Both outputs are rebuilt from scratch on each call. Terms are appended in order
            // until the next field is empty or the fifth is reached, so text typed after a gap is
            // left out. Example: fields "a", "b", "" with cbOperator1 at item 1 give searchString
            // "a ИЛИ b"; with Russian captions the label also reads "a ИЛИ b".
            searchString = string.Empty;
            SetGrouping(string.Empty);
            // формируем непосредственно строку запроса из значений, расположения и типов выбраных элементов управления
            for (int index = 0; index < textEdits.Count; index++) {
                // добавляем первое значение поиска и группировки
                if (index == 0) {
                    searchString += textEdits[index].Text;
                    SetGrouping(GetGrouping() + textEdits[index].Text);
                }
                // добавляем последующие значения поиска и группировки, группировку добавляем только после того как добавили текст
                else {
                    searchString += " " + textEdits[index].Text;
                    SetGrouping(GetGrouping() + " " + textEdits[index].Text);
                }
                // если элемент управления TextBox не задействован завершаем обработку query string, иначе добавляем тип группировки
                if (index == textEdits.Count - 1 || string.IsNullOrEmpty(textEdits[index + 1].Text)) {
                    break;
                }
                else {
                    // The query gets the operator word SearchHelper knows: item 1 (ИЛИ/АБО) is
                    // "ИЛИ", item 0 (ТАКЖЕ/ТАКОЖ) is "И", whichever language is active.
                    searchString += " " + (comboBoxes[index].SelectedIndex == 1 ? "ИЛИ" : "И");
                    // организуем группировку в отдельной label-е для отображения
                    switch (comboBoxes[index].Text) {
                        // Ukrainian captions map to fixed connector words in the label. This case
                        // appends a trailing space, so "a ТАКОЖ b" becomes "a И  b" with two
                        // spaces before b.
                        case "ТАКОЖ": {
                            SetGrouping(GetGrouping() + " И ");
                            break;
                        }
                        case "АБО": {
                            SetGrouping(GetGrouping() + " ДО ");
                            break;
                        }
                        default: {
                            // Russian captions (ТАКЖЕ, ИЛИ) land here and are copied into the
                            // label upper-cased.
                            SetGrouping(GetGrouping() + " " + comboBoxes[index].Text.ToUpper());
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the label text from the latest BuildSearchString; it is null before the first
        /// build.
        /// </summary>
        public string GetGrouping() {
            return grouping;
        }

        private void SetGrouping(string value) {
            grouping = value;
        }
        // регестрируем элемент управления как локализуемый
        public void RegisterForLokalization() {
            ((MainRibbonForm)Program.GetBalanceCore().MainWindow).RegisterLocalizableControl(this);
        }
        // возвращает последний видимый TextBox
        private TextEdit GetLastVisibleTextEdit() {
            // Finds the first hidden field and steps back one. Example: fields 1 to 3 shown and
            // field 4 hidden gives index 3, then 2, so teCriterion3. If all five are visible the
            // loop ends at 5 and Math.Min clamps it to 4. This assumes the visible fields form a
            // prefix of the list.
            int index;
            for (index = 0; index < textEdits.Count; index++) {
                if (!textEdits[index].Visible) {
                   index--;
                   break;
                }  
            }
            return textEdits[Math.Min(index, textEdits.Count - 1)];
        }
        // отображает следующий за видимым TextBox и coupled ComboBox
        private void ShowNextCriterion(object sender, EventArgs e) {
            // sender is an operator combo, and the digit that ends its Name picks what to reveal.
            // For example, cbOperator2 reveals teCriterion3 with cbOperator3. Case 4 reveals the
            // fifth field alone because it has no combo.
            string name = ((Control)sender).Name;
            switch (Convert.ToInt32(name[name.Length - 1].ToString())) {
                case 1: {
                    ShowCriterion(teCriterion2, cbOperator2);
                    break;
                }
                case 2: {
                    ShowCriterion(teCriterion3, cbOperator3);
                    break;
                }
                case 3: {
                    ShowCriterion(teCriterion4, cbOperator4);
                    break;
                }
                case 4: {
                    ShowCriterion(teCriterion5, null);
                    break;
                }
            }
        }
        // отображает TextBox и (опционально) coupled ComboBox если TextBox не видимый
        private void ShowCriterion(TextEdit textEdit, ComboBoxEdit comboBox) {
            // Acts only on a hidden field, so repeated calls leave the user's choice alone. A
            // combo without a valid selection (anything other than 0 or 1, such as -1) defaults to
            // item 1.
            if (!textEdit.Visible) {
                textEdit.Show();
                if (comboBox != null) {
                    if (comboBox.SelectedIndex != 0 && comboBox.SelectedIndex != 1) comboBox.SelectedIndex = 1;
                    comboBox.Show();
                }
            }
        }
        // сбрасывает состояние элементов управления окна в исходное состояние
        public void ClearInputs() {
            // Restores the one-field layout: texts are cleared, fields 2 to 5 and combos 2 to 4
            // are hidden, operator 1 returns to item 1 and the button goes back under the first
            // field. Visibility of teCriterion1 and cbOperator1 is not changed, so callers set it
            // themselves.
            cbOperator1.SelectedIndex = 1;

            teCriterion1.Text = null;

            teCriterion2.Text = null;
            teCriterion2.Visible = false;
            cbOperator2.Visible = false;

            teCriterion3.Text = null;
            teCriterion3.Visible = false;
            cbOperator3.Visible = false;

            teCriterion4.Text = null;
            teCriterion4.Visible = false;
            cbOperator4.Visible = false;

            teCriterion5.Text = null;
            teCriterion5.Visible = false;

            btnNewCriterion.Top = 32;
            btnNewCriterion.Left = 14;
        }
        // устанавливает активными TextBox и Combobox для добавления новых критериев поиска
        private void ActivateCriterion(int number) {
            // number is the field where Enter was pressed. Each case reveals the following field
            // through ShowNextCriterion if it is hidden, then selects it. Nothing happens while
            // the combo that the case checks is disabled.
            switch (number) {
                case 1: {
                    if (cbOperator1.Enabled) {
                        if (!teCriterion2.Visible) ShowNextCriterion(cbOperator1, null);
                        teCriterion2.Select();
                    }
                    break;
                }
                case 2: {
                    if (cbOperator2.Enabled) {
                        if (!teCriterion3.Visible) ShowNextCriterion(cbOperator2, null);
                        teCriterion3.Select();
                    }
                    break;
                }
                case 3: {
                    if (cbOperator3.Enabled) {
                        if (!teCriterion4.Visible) ShowNextCriterion(cbOperator3, null);
                        teCriterion4.Select();
                    }
                    break;
                }
                case 4: {
                    if (cbOperator1.Enabled) {
                        if (!teCriterion5.Visible) ShowNextCriterion(cbOperator4, null);
                        teCriterion5.Select();
                    }
                    break;
                }
            }
        }
        // переиницилизирует элементы управления после удаления критерия поиска
        private void RebuildCriteria(int number) {
            // Compacts the criteria. Texts of visible, non-empty fields are collected in order and
            // rewritten from field 1, and every field after them is cleared and hidden. Example:
            // visible "a", "", "c" gives field 1 "a" and field 2 "c", while field 3 is hidden and
            // cbOperator3 is reset to item 0.
            List<string> texts = new List<string>();

            // собираем тексты видимых и непустых TextBox-ов
            foreach (var textEdit in textEdits) {
                if (textEdit.Visible && !string.IsNullOrEmpty(textEdit.Text)) texts.Add(textEdit.Text);
            }
            // если в массиве нет элементов
            if (texts.Count == 0) {
                // With no text left, the control falls back to the single-field start state.
                ClearInputs();

                // установить поумолчанию главные элементы
                teCriterion1.Visible = true;
                cbOperator1.Visible = true;
            }
            else {
                int index;
                // записываем собранные значения в TextBox-ы по порядку
                for (index = 0; index < texts.Count; index++) {
                    textEdits[index].Text = texts[index];
                }

                // сдвиг кнопки нового критерия подальше
                btnNewCriterion.Top = textEdits[index - 1].Top + textEdits[index - 1].Height + 6;
                // очистить сзади
                for (; index < textEdits.Count; index++) {
                    // index now equals texts.Count, so clearing starts at the first unused field.
                    textEdits[index].Text = null;
                    textEdits[index].Visible = false;

                    if (index != 4) { // у пятого TextBox-а нет ComboBox-а
                        // Hidden combos are reset to item 0. ShowCriterion accepts 0 as valid, so
                        // a field added again later starts with the first operator rather than
                        // item 1.
                        comboBoxes[index].SelectedIndex = 0;
                        comboBoxes[index].Visible = false;
                    }
                }
                // Focus moves to the last field that kept text.
                textEdits[texts.Count - 1].Focus();
            }
        }
        // делегирование события нажатия Enter на Add new item и Backspace на delete item
        private void criterion_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter adds a field only from the last visible one and never from the fifth. The
            // button first moves down one row (the field height plus 6 pixels) to sit below the
            // new field. Backspace in an already empty field compacts the list, except in field 1,
            // which is never removed.
            TextEdit textEdit = (TextEdit)sender;
            string name = textEdit.Name;
            int number = Convert.ToInt32(name[name.Length - 1].ToString());
            if (e.KeyChar == (char)Keys.Enter && textEdit.Name != "teCriterion5" && GetLastVisibleTextEdit() == textEdit){
                btnNewCriterion.Top += textEdit.Height + 6;
                ActivateCriterion(number);
            }
            else if (e.KeyChar == (char)Keys.Back && textEdit.Text == string.Empty) {
                if (number != 1) {
                    RebuildCriteria(number);
                }
            }
        }

        #region Event processing

        #region Кнопки на панели

        // кнопка сброса состояния элементов управления в исходное состояние
        private void btnNewCriterion_Click(object sender, EventArgs e) {
            // Gives the same start state as the empty case of RebuildCriteria and also puts focus
            // on the first field.
            ClearInputs();

            // установить поумолчанию главные элементы
            teCriterion1.Visible = true;
            cbOperator1.Visible = true;

            teCriterion1.Focus();
        }

        // событие загрузки фрагмента
        private void SearchControl_Load(object sender, EventArgs e) {
            // The first operator defaults to item 1, the same value ClearInputs sets.
            cbOperator1.SelectedIndex = 1;
        }

        // обработка события для кнопки ОК - Создает строку запроса
        private void btnOk_Click(object sender, EventArgs e) {
            // The query is rebuilt from the fields' current text on each click. After the event,
            // the matching label text is available through GetGrouping.
            BuildSearchString();
            SrchStringGenerated.Invoke(searchString);
        }

        // обработка события для кнопки Отмена - сообщаем об отмене поиска
        private void btnCancel_Click(object sender, EventArgs e) {
            // No inputs are reset here; the fields keep their text.
            SearchCanceled.Invoke();
        }

        #endregion
        #region Одноразовые

        #region Обработка на критерий поиска

        // если в текстбоксе нажата клавиша Delete вызываем процедуру переиницилизации списка критериев
        private void criterion_KeyUp(object sender, KeyEventArgs e) {
            // KeyUp is used because Delete produces no KeyPress character, unlike Enter and
            // Backspace.
            TextEdit textEdit = (TextEdit)sender;
            string name = textEdit.Name;
            int number = Convert.ToInt32(name[name.Length - 1].ToString());
            if (e.KeyCode == Keys.Delete) {
                // Delete triggers compaction only if at least one visible field is empty, so editing
                // inside fully filled fields leaves the layout alone.
                foreach (TextEdit criterion in textEdits) {
                    if (criterion.Visible && string.IsNullOrEmpty(criterion.Text)) {
                        RebuildCriteria(number);
                        break;
                    }
                }
            }
        }
        #endregion

        #region Языковое оформление

        /// <summary>
        /// "ru" selects Russian captions and "en" selects Ukrainian ones; any other code throws
        /// before the query is rebuilt. Afterwards the query is rebuilt and SrchStringGenerated is
        /// raised even though OK was not pressed. The query reads SelectedIndex, not captions, so
        /// only the label text depends on the language.
        /// </summary>
        void ILocalizableControl.OnCultureChanged(string culture) {

            switch (culture) {
                case "ru": {
                    SetRussian();
                    break;
                }
                case "en": {
                    SetUkrainian();
                    break;
                }
                default: {
                    throw new Exception();
                }
            }

                BuildSearchString();
                SrchStringGenerated.Invoke(searchString);
            
        }

        // на русский
        public void SetRussian() {
            // Replaces both item captions in every operator combo. A displayed Ukrainian caption
            // is switched to its Russian counterpart, so the combo's Text matches the new items.
            btnCancel.Text = "Отмена";
            btnNewCriterion.Text = "новый критерий";

            foreach (ComboBoxEdit comboBox in comboBoxes) {
                comboBox.Properties.Items[0] = "ТАКЖЕ";
                comboBox.Properties.Items[1] = "ИЛИ";

                switch (comboBox.Text) {
                    case "ТАКОЖ": {
                        comboBox.Text = "ТАКЖЕ";
                        break;
                    }
                    case "АБО": {
                        comboBox.Text = "ИЛИ";
                        break;
                    }
                }
            }
        }

        // на украинский
        public void SetUkrainian() {
            // Mirrors SetRussian with Ukrainian captions. These are the words BuildSearchString
            // turns into И and ДО in the label.
            btnCancel.Text = "Відміна";
            btnNewCriterion.Text = "новий критерій";

            foreach (ComboBoxEdit comboBox in comboBoxes) {
                comboBox.Properties.Items[0] = "ТАКОЖ";
                comboBox.Properties.Items[1] = "АБО";

                switch (comboBox.Text) {
                    case "ТАКЖЕ": {
                        comboBox.Text = "ТАКОЖ";
                        break;
                    }
                    case "ИЛИ": {
                        comboBox.Text = "АБО";
                        break;
                    }
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion
        #region Делегирование

        // делегируем элемент для реализации регистрации события об успешном формировании условия поиска
        public delegate void SearchStrGeneratedDeleg(string p);
        // делегируем событие отмены поиска
        public delegate void SearchCanceledDeleg();
        /// <summary>
        /// Invoked without a null check, so a handler must be attached before OK is clicked or the
        /// culture changes.
        /// </summary>
        public event SearchStrGeneratedDeleg SrchStringGenerated;
        /// <summary>
        /// Invoked by Cancel with the same requirement for an attached handler.
        /// </summary>
        public event SearchCanceledDeleg SearchCanceled;

        #endregion
        #region Хвосты

        /// <summary>
        /// The five criterion fields in display order; every index-based routine depends on this
        /// order.
        /// </summary>
        private System.Collections.Generic.List<TextEdit> textEdits;
        /// <summary>
        /// The four operator combos. Combo i is shown and hidden together with field i and joins it
        /// to field i+1 in the query.
        /// </summary>
        private System.Collections.Generic.List<ComboBoxEdit> comboBoxes;

        #endregion
        #region Элементы управления

        private PanelControl panelControl;
        private SimpleButton btnNewCriterion;
        private ComboBoxEdit cbOperator4;
        private ComboBoxEdit cbOperator3;
        private ComboBoxEdit cbOperator2;
        private TextEdit teCriterion1;
        private TextEdit teCriterion2;
        private ComboBoxEdit cbOperator1;
        private TextEdit teCriterion3;
        private TextEdit teCriterion5;
        private TextEdit teCriterion4;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, if one was created, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, button captions and each combo's two items come from the resource file. Each
        /// field's Name is set to end in its number, which the key handlers parse, and all five
        /// fields share the same KeyPress and KeyUp handlers.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchControl));
            panelControl = new PanelControl();
            btnCancel = new SimpleButton();
            btnOk = new SimpleButton();
            cbOperator4 = new ComboBoxEdit();
            cbOperator3 = new ComboBoxEdit();
            btnNewCriterion = new SimpleButton();
            cbOperator2 = new ComboBoxEdit();
            teCriterion1 = new TextEdit();
            teCriterion2 = new TextEdit();
            cbOperator1 = new ComboBoxEdit();
            teCriterion3 = new TextEdit();
            teCriterion5 = new TextEdit();
            teCriterion4 = new TextEdit();
            ((ISupportInitialize)panelControl).BeginInit();
            panelControl.SuspendLayout();
            ((ISupportInitialize)cbOperator4.Properties).BeginInit();
            ((ISupportInitialize)cbOperator3.Properties).BeginInit();
            ((ISupportInitialize)cbOperator2.Properties).BeginInit();
            ((ISupportInitialize)teCriterion1.Properties).BeginInit();
            ((ISupportInitialize)teCriterion2.Properties).BeginInit();
            ((ISupportInitialize)cbOperator1.Properties).BeginInit();
            ((ISupportInitialize)teCriterion3.Properties).BeginInit();
            ((ISupportInitialize)teCriterion5.Properties).BeginInit();
            ((ISupportInitialize)teCriterion4.Properties).BeginInit();
            SuspendLayout();
            // panelControl
            panelControl.Controls.Add(btnCancel);
            panelControl.Controls.Add(btnOk);
            panelControl.Controls.Add(cbOperator4);
            panelControl.Controls.Add(cbOperator3);
            panelControl.Controls.Add(btnNewCriterion);
            panelControl.Controls.Add(cbOperator2);
            panelControl.Controls.Add(teCriterion1);
            panelControl.Controls.Add(teCriterion2);
            panelControl.Controls.Add(cbOperator1);
            panelControl.Controls.Add(teCriterion3);
            panelControl.Controls.Add(teCriterion5);
            panelControl.Controls.Add(teCriterion4);
            resources.ApplyResources(panelControl, "panelControl");
            panelControl.Name = "panelControl";
            // btnCancel
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // btnOk
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.Name = "btnOk";
            btnOk.Click += new EventHandler(btnOk_Click);
            // cbOperator4
            resources.ApplyResources(cbOperator4, "cbOperator4");
            cbOperator4.Name = "cbOperator4";
            cbOperator4.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("cbOperator4.Properties.Buttons"))});
            cbOperator4.Properties.Items.AddRange(new object[] {
                resources.GetString("cbOperator4.Properties.Items"),
                resources.GetString("cbOperator4.Properties.Items1")});
            // cbOperator3
            resources.ApplyResources(cbOperator3, "cbOperator3");
            cbOperator3.Name = "cbOperator3";
            cbOperator3.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("cbOperator3.Properties.Buttons"))});
            cbOperator3.Properties.Items.AddRange(new object[] {
                resources.GetString("cbOperator3.Properties.Items"),
                resources.GetString("cbOperator3.Properties.Items1")});
            // btnNewCriterion
            resources.ApplyResources(btnNewCriterion, "btnNewCriterion");
            btnNewCriterion.Name = "btnNewCriterion";
            btnNewCriterion.Click += new EventHandler(btnNewCriterion_Click);
            // cbOperator2
            resources.ApplyResources(cbOperator2, "cbOperator2");
            cbOperator2.Name = "cbOperator2";
            cbOperator2.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("cbOperator2.Properties.Buttons"))});
            cbOperator2.Properties.Items.AddRange(new object[] {
                resources.GetString("cbOperator2.Properties.Items"),
                resources.GetString("cbOperator2.Properties.Items1")});
            // teCriterion1
            resources.ApplyResources(teCriterion1, "teCriterion1");
            teCriterion1.Name = "teCriterion1";
            teCriterion1.KeyPress += new KeyPressEventHandler(criterion_KeyPress);
            teCriterion1.KeyUp += new KeyEventHandler(criterion_KeyUp);
            // teCriterion2
            resources.ApplyResources(teCriterion2, "teCriterion2");
            teCriterion2.Name = "teCriterion2";
            teCriterion2.KeyPress += new KeyPressEventHandler(criterion_KeyPress);
            teCriterion2.KeyUp += new KeyEventHandler(criterion_KeyUp);
            // cbOperator1
            resources.ApplyResources(cbOperator1, "cbOperator1");
            cbOperator1.Name = "cbOperator1";
            cbOperator1.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton((ButtonPredefines)resources.GetObject("cbOperator1.Properties.Buttons"))});
            cbOperator1.Properties.Items.AddRange(new object[] {
                resources.GetString("cbOperator1.Properties.Items"),
                resources.GetString("cbOperator1.Properties.Items1")});
            // teCriterion3
            resources.ApplyResources(teCriterion3, "teCriterion3");
            teCriterion3.Name = "teCriterion3";
            teCriterion3.KeyPress += new KeyPressEventHandler(criterion_KeyPress);
            teCriterion3.KeyUp += new KeyEventHandler(criterion_KeyUp);
            // teCriterion5
            resources.ApplyResources(teCriterion5, "teCriterion5");
            teCriterion5.Name = "teCriterion5";
            teCriterion5.KeyPress += new KeyPressEventHandler(criterion_KeyPress);
            teCriterion5.KeyUp += new KeyEventHandler(criterion_KeyUp);
            // teCriterion4
            resources.ApplyResources(teCriterion4, "teCriterion4");
            teCriterion4.Name = "teCriterion4";
            teCriterion4.KeyPress += new KeyPressEventHandler(criterion_KeyPress);
            teCriterion4.KeyUp += new KeyEventHandler(criterion_KeyUp);
            // SearchControl
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelControl);
            MinimumSize = new Size(243, 216);
            Name = "SearchControl";
            Load += new EventHandler(SearchControl_Load);
            ((ISupportInitialize)panelControl).EndInit();
            panelControl.ResumeLayout(false);
            ((ISupportInitialize)cbOperator4.Properties).EndInit();
            ((ISupportInitialize)cbOperator3.Properties).EndInit();
            ((ISupportInitialize)cbOperator2.Properties).EndInit();
            ((ISupportInitialize)teCriterion1.Properties).EndInit();
            ((ISupportInitialize)teCriterion2.Properties).EndInit();
            ((ISupportInitialize)cbOperator1.Properties).EndInit();
            ((ISupportInitialize)teCriterion3.Properties).EndInit();
            ((ISupportInitialize)teCriterion5.Properties).EndInit();
            ((ISupportInitialize)teCriterion4.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
