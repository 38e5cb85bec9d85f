/*
 * A masked text box that shows a popup list of HyperTextItem entries, filtered as the user types,
 * and ties the typed text to a selected item. Keystrokes reach WndProc, which drops the list down
 * and sends arrow and page keys to the popup. Each text change restarts a 500 ms timer, and its
 * tick refreshes the popup filter and, in drop-down mode, autocompletes the text. The popup asks
 * for counts and items through LengthRequired and CollectionFillRequired, which are answered from
 * Items by regex (Simple) or passed on to this control's own events (Complex). A popup selection
 * writes back Text and SelectedItem, and Validating matches the text to an item and can keep
 * focus. The flags _mblnTextChangedOn, _mblnTurnOffTextVerification and _mblnIgnoreItemExistence
 * are set around internal writes so the handlers don't re-enter each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib;
using TalnoZa.Security;

namespace TalnoZa
{
    /// <summary>
    /// Owns one HyperTextBoxItems popup, created and wired in the constructor and kept for the
    /// control's lifetime. It also hooks the owner form's Activated, Deactivate and Move events on
    /// first entry so the popup follows the form.
    /// </summary>
    [ToolboxItem(true)]
    public class HyperTextBox : MaskedTextBox
    {
        /// <summary>
        /// Signature of LengthRequired, raised only in Complex mode when the popup needs the number
        /// of entries for the current filter.
        /// </summary>
        public delegate void LengthRequiredHandler(object sender, LengthRequiredArgs e);

        /// <summary>
        /// Signature of CollectionFillRequired, raised only in Complex mode; the handler adds the
        /// entries to e.ItemsList.
        /// </summary>
        public delegate void CollectionFillRequiredHandler(object sender,
            CollectionFillRequireArgs e);

        /// <summary>
        /// Simple answers the popup's requests from Items using an accent-stripped regex. Complex
        /// forwards both requests to this control's LengthRequired and CollectionFillRequired
        /// subscribers.
        /// </summary>
        public enum CollectionFillingBehavior
        {
            Simple,
            Complex
        }

        /// <summary>
        /// Tempo máximo para a próxima tecla ser realizada e guardar a informação na busca
        /// </summary>
        private const int KeyboardTimeout = 500;

        /// <summary>
        /// Timer que guarda a informação digitada assim que é digitada (onchange)
        /// </summary>
        private readonly Timer _mobjKeyboardTimer = new Timer();

        /// <summary>
        /// Popup list. FindItemByText, FindFirstOccurrence and SelectItemByText(string) read
        /// filtered entries from it through GetItemsCount, GetFilterInfo and ItemsFilledCount.
        /// </summary>
        private readonly HyperTextBoxItems _mobjTextBoxItems;

        /// <summary>
        /// Shown for three seconds below the control on entry in drop-down mode; hidden again in
        /// OnLeave.
        /// </summary>
        private readonly ToolTip _mobjToolTip = new ToolTip();

        /// <summary>
        /// Itens do HyperTextBox
        /// </summary>
        private readonly Collection<HyperTextItem> _mobjItems = new Collection<HyperTextItem>();

        /// <summary>
        /// When false, PopDown and ProcessActivation still run, but neither rolls the list down.
        /// </summary>
        private bool _mblnShowPopDown = true;

        /// <summary>
        /// Set in OnEnter and cleared in OnLeave. While false, the timer tick does nothing and form
        /// activation does not reopen the list.
        /// </summary>
        private bool _mblnEntered;

        /// <summary>
        /// OnKeyDown clears this for Backspace and Delete and sets it for any other key, so deleted
        /// characters are not refilled by the next tick. The Text setter clears it only during its
        /// own base assignment and then restores it.
        /// </summary>
        private bool _mblnAutoCompleteOn = true;

        /// <summary>
        /// When true, OnValidating skips SelectItemByText and the clearing of popup items, and only
        /// calls the base handler.
        /// </summary>
        private bool _mblnDontProcessValidating;

        /// <summary>
        /// Raised only in Complex mode, from mobjTextBoxItems_LengthRequired through
        /// OnLengthRequired.
        /// </summary>
        public event LengthRequiredHandler LengthRequired;
        /// <summary>
        /// Raised only in Complex mode, from mobjTextBoxItems_CollectionFillRequired through
        /// OnCollectionFillRequired.
        /// </summary>
        public event CollectionFillRequiredHandler CollectionFillRequired;
        /// <summary>
        /// Raised by the SelectedItem setter when the value changes, and by
        /// SelectItemByText(string) when it finds a match.
        /// </summary>
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised from OnValidating whenever SelectItemByText throws, whatever the value of
        /// Blocked.
        /// </summary>
        public event EventHandler ItemNotInCollection;

        /// <summary>
        /// Read only by OnValidating.
        /// </summary>
        [Browsable(true)]
        public bool DontProcessValidating
        {
            get { return _mblnDontProcessValidating; }
            set { _mblnDontProcessValidating = value; }
        }

        /// <summary>
        /// Tamanho máximo do texto da caixa
        /// </summary>
        private int _mintMaxLength = int.MaxValue;

        /// <summary>
        /// Drop-down mode turns on several behaviours. Autocomplete runs on the timer tick, text
        /// matching ignores spaces and case, the SelectedItem setter rewrites the text, and
        /// SelectItemByText throws for text that matches no item.
        /// </summary>
        private bool _mblnIsDropDown = false;

        /// <summary>
        /// Tamanho máximo do texto da caixa, em caracteres
        /// </summary>
        [Browsable(true)]
        public int MaxTextLength
        {
            // Checked only in WndProc on WM_CHAR: once TextLength reaches this value, non-control
            // characters are dropped. Text assigned in code is not limited, and the default
            // int.MaxValue puts no practical limit on typing.
            get { return _mintMaxLength; }
            set { _mintMaxLength = value; }
        }

        /// <summary>
        /// Comportamento de carregamento da lista
        /// </summary>
        private CollectionFillingBehavior _mudtColFillBehavior = CollectionFillingBehavior.Simple;

        /// <summary>
        /// When true, WM_CHAR drops every character other than Backspace and Enter for which
        /// char.IsNumber is false, including control characters.
        /// </summary>
        private bool _mblnIsDigits = false;

        [Browsable(true)]
        public bool IsDigits
        {
            get { return _mblnIsDigits; }
            set { _mblnIsDigits = value; }
        }

        [Browsable(true)]
        public bool ShowPopDown
        {
            get { return _mblnShowPopDown; }
            set { _mblnShowPopDown = value; }
        }

        /// <summary>
        /// Last key seen on WM_KEYDOWN. When it is OemQuotes or Oemtilde, a following Tab or Enter
        /// is swallowed without moving focus. The initial Keys.A allows that first move.
        /// </summary>
        private Keys _udtPreviusKey = Keys.A;

        /// <summary>
        /// Se a caixa deve ou não bloquear foco quando o usuário digitar um item que não existe na coleção
        /// </summary>
        [Browsable(true)]
        public bool Blocked
        {
            // Read by OnValidating. When matching fails, it selects all the text, cancels
            // validation and, if ItemNotInCollection has subscribers, queues a refocus.
            get { return _mblnBlocked; }
            set { _mblnBlocked = value; }
        }

        /// <summary>
        /// Se a caixa de edição irá se comportar de uma forma mais inteligente
        /// </summary>
        [Browsable(true)]
        public bool IsDropDown
        {
            get { return _mblnIsDropDown; }
            set
            {
                _mblnIsDropDown = value;
            }
        }

        /// <summary>
        /// Como a caixa deve se comportar ao carregar os itens em sua coleção
        /// </summary>
        [Browsable(true)]
        public CollectionFillingBehavior CollectionBehavior
        {
            get { return _mudtColFillBehavior; }
            set { _mudtColFillBehavior = value; }
        }

        /// <summary>
        /// Emula o evento OnTextChanged
        /// </summary>
        [Localizable(false)]
        [Browsable(true)]
        public override string Text
        {
            // The getter is plain base.Text; the setter carries this control's matching logic.
            get { return base.Text; }
            set
            {
                // Assigning the current value returns here, so no reselection and no exception
                // happen.
                if (base.Text == value)
                    return;

                // The autocomplete flag is saved, cleared for the base assignment and restored
                // afterwards, so the caller's state survives the write.
                bool oldAutoCompleteOn = _mblnAutoCompleteOn;

                _mblnAutoCompleteOn = false;

                // The base assignment raises OnTextChanged, which restarts the keyboard timer
                // unless TurnOffTextChanged is in effect.
                base.Text = value;

                _mblnAutoCompleteOn = oldAutoCompleteOn;

                // SelectItemByText can throw InvalidOperationException in drop-down mode when the
                // new text matches no item. Callers that set Text with verification on must allow
                // for this, or wrap the write in TurnOffTextVerification and
                // TurnOnTextVerification.
                if (!_mblnTurnOffTextVerification)
                    SelectItemByText();
            }
        }

        /// <summary>
        /// Se a caixa deve ou não processar a busca por digitação
        /// </summary>
        public bool DontValidate { get; set; }

        /// <summary>
        /// Set by the timer tick while it writes the completed text. The tick skips its filter
        /// update while this is true.
        /// </summary>
        private bool _mblnNotUpdateFilter = false;

        /// <summary>
        /// Se o formulário dono desta caixa está bloqueado ou não
        /// </summary>
        private bool _mblnBlocked = false;

        /// <summary>
        /// Set true around internal SelectedItem assignments so the setter neither rewrites the
        /// text nor checks membership, then reset right after each assignment.
        /// </summary>
        private bool _mblnIgnoreItemExistence = false;

        /// <summary>
        /// Onde o item que foi selecionado em resposta a última entrada de informação
        /// </summary>
        private HyperTextItem _mobjSelectedItem = null;

        /// <summary>
        /// Define se a propriedade Text deve verificar ou não com quais itens do HyperTextBox
        /// deve casar.
        /// </summary>
        private bool _mblnTurnOffTextVerification = false;

        /// <summary>
        /// Setting the current value returns at once. The text rewrite uses base.Text, which
        /// bypasses the Text override and so does not re-run SelectItemByText.
        /// </summary>
        [Browsable(false)]
        public HyperTextItem SelectedItem
        {
            get { return _mobjSelectedItem; }
            set
            {
                if (_mobjSelectedItem == value)
                    return;

                _mobjSelectedItem = value;

                if (IsDropDown && !_mblnIgnoreItemExistence)
                    base.Text = null == value ? string.Empty : value.Text;

                // The membership check runs only when SelectionChanged has subscribers. It throws
                // after the field and text have already been updated, and in that case the event
                // is not raised.
                if (SelectionChanged != null)
                {
                    if (!_mblnIgnoreItemExistence)
                    {
                        if (!IsItemInCollection(value))
                            throw (new InvalidOperationException("Este item não faz parte deste HyperText."));
                    }

                    SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The source for Simple-mode requests. The popup reads it only through the LengthRequired
        /// and CollectionFillRequired handlers.
        /// </summary>
        [Browsable(false)]
        public Collection<HyperTextItem> Items
        {
            get { return _mobjItems; }
        }

        /// <summary>
        /// Rolls the popup up only if PopDown marked it as down, and always clears the mark. Called
        /// from OnLeave and from Tab or Enter.
        /// </summary>
        internal void PopUp()
        {
            if (_mblnIsPopDown)
            {
                _mobjTextBoxItems.RollUp(this);
            }

            _mblnIsPopDown = false;
        }

        /// <summary>
        /// Returns early while the list is marked as down, so repeated keys and clicks open it only
        /// once until PopUp runs.
        /// </summary>
        private void PopDown()
        {
            if (_mblnIsPopDown)
            {
                return;
            }

            var tempColItems = new List<string>();

            foreach (var objItem in _mobjItems)
            {
                tempColItems.Add(objItem.Text);
            }

            // The owner form's Deactivate is detached until roll-down and refocus are done.
            // Deactivate events raised in between therefore do not reach form_Deactivate.
            if (_mobjOwnerForm != null)
            {
                _mobjOwnerForm.Deactivate -= form_Deactivate;
            }

            // The filter gets the trimmed text, or null when the text is blank or only spaces.
            _mobjTextBoxItems.UpdateFilterText(Text.Trim().Length > 0 ? Text.Trim() : null, true);

            // Read-only boxes and boxes with ShowPopDown off still update the filter and take
            // focus, but show no list.
            if (_mblnShowPopDown && !ReadOnly)
            {
                _mobjTextBoxItems.RollDown(this);
            }

            Focus();

            if (_mobjOwnerForm != null)
            {
                _mobjOwnerForm.Deactivate += form_Deactivate;
            }

            // Marked as down even when nothing was shown, so later calls return early until PopUp
            // resets the mark.
            _mblnIsPopDown = true;
        }

        /// <summary>
        /// Se o item justapassado existe de fato não somente na coleção, mais com os mesmos dados específicos
        /// </summary>
        /// <param name="hyperTextItem">The compeletee item that is to be verified</param>
        /// <returns>True if the passed parameter is actually an item in collection</returns>
        private bool IsItemInCollection(HyperTextItem hyperTextItem)
        {
            // A null item and the DontValidate mode both count as present.
            if (DontValidate || hyperTextItem == null)
                return true;

            // The match goes by text through FindItemByText, then requires equal Tags by
            // object.Equals. An item with the same text but another Tag is reported as absent.
            HyperTextItem foundHyperTextItem = FindItemByText(hyperTextItem.Text);

            return foundHyperTextItem != null && Equals(foundHyperTextItem.Tag, hyperTextItem.Tag);
        }

        /// <summary>
        /// Removes every space and lowercases both strings before an ordinal compare, so "Rio
        /// Branco " equals "riobranco". ToLower uses the current culture.
        /// </summary>
        private bool DumbComparation(string textA, string textB)
        {
            textA = textA.Replace(" ", string.Empty);
            textB = textB.Replace(" ", string.Empty);

            textA = textA.ToLower().Trim();
            textB = textB.ToLower().Trim();

            return (string.CompareOrdinal(textA, textB) == 0);
        }

        /// <summary>
        /// Procura um determinado HyperTextItem que seja igual ao texto passado na propriedade Text deste HyperTextBox
        /// </summary>
        /// <returns>O HyperTextItem que casa, null caso contrário</returns>
        private HyperTextItem FindItemByText(string text)
        {
            // Blank text is replaced by null, which asks the popup for its entries without a
            // filter.
            if (string.IsNullOrEmpty(text.Trim()))
            {
                text = null;
            }

            // Scans the popup's filtered entries in order and returns the first that matches. A
            // null FilterInfo ends the scan with no match.
            int itemsCount = _mobjTextBoxItems.GetItemsCount(text);

            for (int cntr = 0; cntr < itemsCount; cntr++)
            {
                HyperTextBoxItems.FilterInfo textFilterInfo = _mobjTextBoxItems.GetFilterInfo(cntr, text);

                if (null == textFilterInfo)
                {
                    return null;
                }

                HyperTextItem item = textFilterInfo.Item;

                // Drop-down mode accepts the space- and case-insensitive DumbComparation.
                // Otherwise, only trimmed exact equality counts, so blank text never matches.
                if ((_mblnIsDropDown && DumbComparation(item.Text, text)) ||
                    (text != null && item.Text.Trim() == text.Trim()))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public HyperTextBox()
        {
            // Construction fails with InvalidProgramException when not in design mode and
            // Registration.Instance.IsValid is false.
            if (!DesignMode && !Registration.Instance.IsValid)
            {
                throw new InvalidProgramException();
            }

            _mobjTextBoxItems = new HyperTextBoxItems();
            // The popup reports selection, count and fill requests back through these handlers,
            // and needs OwnerHyperTextBox set to this control.
            _mobjTextBoxItems.SelectedIndexChanged += mobjTextBoxItems_SelectedIndexChanged;
            _mobjTextBoxItems.CollectionFillRequired += mobjTextBoxItems_CollectionFillRequired;
            _mobjTextBoxItems.LengthRequired += mobjTextBoxItems_LengthRequired;
            _mobjTextBoxItems.OwnerHyperTextBox = this;

            // The popup window's own activation events share the owner form's handlers, so
            // activation moving between form and popup goes through the same queued logic.
            _mobjTextBoxItems.Activated += form_Activated;
            _mobjTextBoxItems.Deactivate += form_Deactivate;
            _mobjKeyboardTimer.Tick += TP_KeyBoardTimer_Tick;

            // Because OnTextChanged stops and restarts the timer, the tick fires 500 ms after the
            // last text change and not once per keystroke.
            _mobjKeyboardTimer.Interval = KeyboardTimeout;
        }

        /// <summary>
        /// Atualiza o filtro e completa o texto digitado após o intervalo do teclado
        /// </summary>
        /// <param name="sender">Ojeto que chamou o evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void TP_KeyBoardTimer_Tick(object sender, EventArgs e)
        {
            // Ticks after leaving the control are ignored; OnLeave also stops the timer.
            if (!_mblnEntered)
            {
                return;
            }

            Console.WriteLine("mobjKeyboardTimer_Tick()");

            if (!_mblnNotUpdateFilter)
            {
                // The filter gets the raw, untrimmed text, unlike PopDown, which trims it.
                _mobjTextBoxItems.UpdateFilterText(Text);
            }

            if (_mblnIsDropDown && _mblnAutoCompleteOn)
            {
                // Autocomplete example: Items holds "Brasil" and the user has typed "bra".
                // FindFirstOccurrence returns "Brasil", selectionStart is 3 and selectionLength is
                // 3. The text becomes "Brasil" with "sil" selected, so the next keystroke
                // overwrites the completion. The item's casing replaces the typed casing.
                string text = FindFirstOccurrence(Text);

                if (text != null)
                {
                    int selectionStart = TextLength;
                    int selectionLength = text.Length - selectionStart;

                    try
                    {
                        _mblnNotUpdateFilter = true;

                        // With TextChanged off, the write does not restart the timer. With
                        // verification off, the Text setter does not run SelectItemByText, which
                        // could throw.
                        TurnOffTextChanged();
                        TurnOffTextVerification();

                        if (Text != text)
                        {
                            Text = text;
                            Select(selectionStart, selectionLength);
                        }
                    }
                    finally
                    {
                        // The finally block restores all three flags even if the write or Select
                        // throws, so typing keeps restarting the timer afterwards.
                        TurnOnTextVerification();

                        _mblnNotUpdateFilter = false;

                        TurnOnTextChanged();
                    }

                }
            }

            // The timer is used one-shot: each tick stops it, and the next text change starts it
            // again.
            _mobjKeyboardTimer.Stop();
        }

        /// <summary>
        /// Processa os itens que batem com o padrão
        /// </summary>
        /// <param name="itemsList">Lista que deve ser preenchida</param>
        /// <param name="filterText">Texto o qual o padrão deve ser gerado</param>
        private void FillListWithPattern(List<HyperTextItem> itemsList, string filterText)
        {
            // Builds a case-insensitive regex from the accent-stripped filter through
            // CaldazoUtils.BuildPatternOr. It then adds, in Items order, every item whose
            // accent-stripped text matches and that is not already in the list.
            var pattern = new Regex(CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(filterText)),
                                    RegexOptions.IgnoreCase);

            foreach (var item in _mobjItems)
            {
                if (pattern.IsMatch(CaldazoUtils.RemoveAccents(item.Text)) && !itemsList.Contains(item))
                {
                    itemsList.Add(item);
                }
            }
        }

        /// <summary>
        /// Evento disparado quando a lista de itens precisa do tamanho da coleção
        /// </summary>
        /// <param name="sender">Quem disparou o evento</param>
        /// <param name="e">Informações do evento</param>
        private void mobjTextBoxItems_LengthRequired(object sender, LengthRequiredArgs e)
        {
            // The popup asks for a count before it asks for items.
            switch (_mudtColFillBehavior)
            {
                case CollectionFillingBehavior.Simple:
                    {
                        // Simple mode counts by filling a throwaway list with the same matching
                        // used for the fill request, so the count and the items delivered agree.
                        if (e.IsFilterOn)
                        {
                            var tempList = new List<HyperTextItem>();

                            FillListWithPattern(tempList, e.FilterText);

                            e.ReturnLength = tempList.Count;
                        }
                        else
                        {
                            e.ReturnLength = _mobjItems.Count;
                        }
                        break;
                    }
                case CollectionFillingBehavior.Complex:
                    {
                        // With no LengthRequired subscriber, ReturnLength stays at its default of
                        // 0.
                        OnLengthRequired(e);
                        break;
                    }
            }
        }

        /// <summary>
        /// Bootstrap do evento LenghRequired
        /// </summary>
        /// <param name="e">Argumentos que contem a requisição</param>
        protected virtual void OnLengthRequired(LengthRequiredArgs e)
        {
            if (LengthRequired != null)
            {
                LengthRequired(this, e);
            }
        }

        /// <summary>
        /// Simple mode ignores e.Offset and always supplies the whole matching set. Complex mode
        /// leaves Offset to the subscriber.
        /// </summary>
        private void mobjTextBoxItems_CollectionFillRequired(object sender, CollectionFillRequireArgs e)
        {
            switch (_mudtColFillBehavior)
            {
                case CollectionFillingBehavior.Simple:
                    {
                        if (e.IsFilterOn)
                        {
                            FillListWithPattern((e.ItemsList), e.FilterText);
                        }
                        else
                        {
                            // Without a filter, every item in Items is appended in order,
                            // including duplicates.
                            foreach (HyperTextItem objItem in _mobjItems)
                            {
                                (e.ItemsList).Add(objItem);
                            }
                        }
                        break;
                    }
                case CollectionFillingBehavior.Complex:
                    {
                        OnCollectionFillRequired(e);
                        break;
                    }
            }
        }

        /// <summary>
        /// Bootstrap do evento CollectionFillRequired
        /// </summary>
        /// <param name="e">Argumentos que contem as requisições</param>
        protected virtual void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            // Subscribers are expected to add entries to e.ItemsList; nothing is added if there
            // are none.
            if (CollectionFillRequired != null)
            {
                CollectionFillRequired(this, e);
            }
        }

        /// <summary>
        /// Desliga a verificação do texto entrado neste HyperTextBox
        /// </summary>
        public void TurnOffTextVerification()
        {
            // Pair with TurnOnTextVerification in a finally block. While off, writes to Text skip
            // item matching and cannot throw for unknown text.
            _mblnTurnOffTextVerification = true;
        }

        /// <summary>
        /// Liga novamente a verificação do texto entrado neste HyperTextBox
        /// </summary>
        public void TurnOnTextVerification()
        {
            _mblnTurnOffTextVerification = false;
        }

        /// <summary>
        /// Tenta selecionar um certo HyperTextItem que corresponde com o texto contido na propriedade Text deste HyperTextBox
        /// </summary>
        public void SelectItemByText()
        {
            // Trims through base.Text, which bypasses the Text override, so this method does not
            // call itself. A changed value still raises OnTextChanged.
            base.Text = Text.Trim();

            if (!CaldazoUtils.HasText(Text))
            {
                // Blank text clears the selection without a membership check and without rewriting
                // the text.
                _mblnIgnoreItemExistence = true;

                SelectedItem = null;

                _mblnIgnoreItemExistence = false;
            }
            else
            {
                _mobjTextBoxItems.ClearItems();

                HyperTextItem foundItem = FindItemByText(Text);

                // When the current selection already has the found text, it is kept as is, even
                // with another Tag, and no SelectionChanged is raised.
                if (SelectedItem != null && foundItem != null && SelectedItem.Text == foundItem.Text)
                {
                    return;
                }

                // A null result is assigned too, so text that matches nothing clears the selection
                // before any exception is thrown.
                _mblnIgnoreItemExistence = true;

                SelectedItem = foundItem;

                _mblnIgnoreItemExistence = false;

                // OnValidating catches this exception to apply Blocked and raise
                // ItemNotInCollection.
                if (_mblnIsDropDown && Text.Length > 0 && foundItem == null)
                {
                    throw new InvalidOperationException(
                        "Em modo Drop-Down o texto deve obrigatóriamente existir na coleção de itens.");
                }
            }
        }

        /// <summary>
        /// Called on every key release. If "Brasil" is selected and the user deletes back to
        /// "Brasi", the selection becomes null and SelectionChanged fires.
        /// </summary>
        public void DeselectItemByText()
        {
            if (SelectedItem != null && Text != SelectedItem.Text)
            {
                _mblnIgnoreItemExistence = true;

                SelectedItem = null;

                _mblnIgnoreItemExistence = false;
            }
        }

        /// <summary>
        /// Target for BeginInvoke in OnValidating, so the refocus runs after the current focus
        /// change has finished.
        /// </summary>
        protected void FocusAsync(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Handle do evento de validação da caixa de texto
        /// </summary>
        /// <param name="e">Argumentos do evento</param>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            if (!_mblnDontProcessValidating)
            {
                try
                {
                    // Any exception from the match is treated as text that is not in the
                    // collection.
                    SelectItemByText();
                }
                catch
                {
                    if (_mblnBlocked)
                    {
                        // Selecting all the text and cancelling validation keeps focus in the box
                        // with the text ready to be replaced.
                        Select(0, TextLength);

                        e.Cancel = true;
                    }

                    if (ItemNotInCollection != null)
                    {
                        ItemNotInCollection(this, EventArgs.Empty);

                        if (_mblnBlocked)
                        {
                            try
                            {
                                // The refocus is queued only when Blocked and ItemNotInCollection
                                // has subscribers. A failing BeginInvoke, for example with no
                                // window handle, is ignored.
                                BeginInvoke(new EventHandler(FocusAsync), this, EventArgs.Empty);
                            }
                            catch
                            {
                                // Estas excessões são silenciadas, afinal o que deveria acontecer já aconteceu..
                            }
                        }
                    }
                }
                finally
                {
                    // Runs after the match whether it succeeded or failed.
                    _mobjTextBoxItems.ClearItems();
                }
            }

            // Always called, so Validating subscribers may see e.Cancel already set to true.
            base.OnValidating(e);
        }

        /// <summary>
        /// Handle do evento de seleção de um dos itens do HyperTextBoxItems que representa este HyperTextBox
        /// </summary>
        /// <param name="sender">Objeto que chamou o evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void mobjTextBoxItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection cleared in the popup leaves the text and SelectedItem unchanged.
            if (_mobjTextBoxItems.SelectedItem == null)
            {
                return;
            }

            try
            {
                // With the timer and verification off, writing the chosen text neither schedules
                // autocomplete nor re-runs matching. All of it is then selected.
                TurnOffTextChanged();
                TurnOffTextVerification();
                Text = _mobjTextBoxItems.SelectedItem.Text;

                Select(0, TextLength);
            }
            finally
            {
                TurnOnTextChanged();
                TurnOnTextVerification();
            }

            // Assigned with the existence check off, so it cannot throw. It raises
            // SelectionChanged when the item differs from the current one.
            _mblnIgnoreItemExistence = true;

            SelectedItem = _mobjTextBoxItems.SelectedItem;

            _mblnIgnoreItemExistence = false;
        }

        /// <summary>
        /// Handle do evento de envio de mensagens do windows para a janela deste HyperTextBox
        /// </summary>
        /// <param name="m">Mensagem do windows</param>
        protected override void WndProc(ref Message m)
        {
            var msg = (Win32.WindowMessages)m.Msg;

            switch (msg)
            {
                case Win32.WindowMessages.WM_KEYDOWN:
                    {
                        // Every key-down except Enter (virtual-key 13) opens the list first,
                        // including Tab and the arrows.
                        if ((int)m.WParam != 13)
                        {
                            PopDown();
                        }

                        switch ((Keys)(int)m.WParam)
                        {
                            // Arrow and page keys move the popup selection (a page at a time for
                            // PageUp and PageDown) only when enabled and editable. They never
                            // reach base.WndProc, so the caret does not move.
                            case Keys.Up:
                                {
                                    if (Enabled && !ReadOnly)
                                    {
                                        _mobjTextBoxItems.MoveUp(false);
                                    }
                                    _udtPreviusKey = (Keys)(int)m.WParam;
                                    return;
                                }

                            case Keys.Down:
                                {
                                    if (Enabled && !ReadOnly)
                                    {
                                        _mobjTextBoxItems.MoveDown(false);
                                    }
                                    _udtPreviusKey = (Keys)(int)m.WParam;
                            
                                    return;
                                }

                            case Keys.PageUp:
                                {
                                    if (Enabled && !ReadOnly)
                                    {
                                        _mobjTextBoxItems.MoveUp(true);
                                    }
                                    _udtPreviusKey = (Keys)(int)m.WParam;

                                    return;
                                }

                            case Keys.PageDown:
                                {
                                    if (Enabled && !ReadOnly)
                                    {
                                        _mobjTextBoxItems.MoveDown(true);
                                    }
                                    _udtPreviusKey = (Keys)(int)m.WParam;
                                    return;
                                }
                            case Keys.Tab:
                            case Keys.Enter:
                                {
                                    // After OemQuotes or Oemtilde, a Tab or Enter key-down is
                                    // swallowed without moving focus.
                                    if (_udtPreviusKey != Keys.OemQuotes && _udtPreviusKey != Keys.Oemtilde)
                                    {
                                        // Focus moves from the topmost parent with forward,
                                        // tab-stop-only, nested and wrap all true. The key-down
                                        // itself never reaches base.WndProc.
                                        Control ownerControl = (this);

                                        while (ownerControl.Parent != null)
                                        {
                                            ownerControl = ownerControl.Parent;
                                        }

                                        ownerControl.SelectNextControl(this, true, true, true, true);
                                        ownerControl.SelectNextControl(this, true, true, true, true);

                                        if (_mblnIsPopDown)
                                        {
                                            PopUp();
                                        }
                                    }

                                    _udtPreviusKey = (Keys)(int)m.WParam;
                                    return;
                                }

                            default:
                                _udtPreviusKey = (Keys)(int)m.WParam;
                                break;
                        }

                        break;
                    }

                case Win32.WindowMessages.WM_CHAR:
                    {
                        switch ((Keys)(int)m.WParam)
                        {
                            // Backspace passes without the length or digit check. An Enter
                            // character is dropped before it reaches the base control.
                            case Keys.Back:
                                break;
                            case Keys.Enter:
                                return;
                            default:
                            {
                                char code = (char)(int)m.WParam;

                                // Example: with MaxTextLength 5 and five characters typed, 'x' is
                                // dropped but Backspace still works. With IsDigits on, '7' passes
                                // and 'a' is dropped.
                                if ((!char.IsControl(code) && TextLength >= _mintMaxLength) || (_mblnIsDigits && !char.IsNumber(code)))
                                {
                                    return;
                                }

                                break;
                            }
                        }

                        break;
                    }
            }

            base.WndProc(ref m);
        }

        private void AsyncSelect(object sender, EventArgs e)
        {
            // Selects the mask's length when a mask is set, otherwise the whole text.
            Select(0, Mask.Length > 0 ? Mask.Length : Text.Length);
        }

        /// <summary>
        /// Handles this controls 'got focus' event.
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnEnter(EventArgs e)
        {
            // The tooltip is placed at the control's height offset, just under it, and disappears
            // after 3000 ms.
            base.OnEnter(e);

            if (IsDropDown)
            {
                _mobjToolTip.Show("Digite para procurar...", this, 0, Height, 3000);
            }

            _mblnEntered = true;

            // The owner form is resolved and hooked only on the first entry that finds one; later
            // entries reuse it.
            if (_mobjOwnerForm == null)
            {
                _mobjOwnerForm = FindForm();

                if (_mobjOwnerForm != null)
                {
                    _mobjOwnerForm.Deactivate += form_Deactivate;
                    _mobjOwnerForm.Activated += form_Activated;
                    _mobjOwnerForm.Move += mobjOwnerForm_Move;
                }
            }

            Focus();

            try
            {
                // The selection is queued so it runs after the enter processing finishes.
                // BeginInvoke failures are ignored.
                BeginInvoke(new EventHandler(AsyncSelect), this, EventArgs.Empty);
            }
            catch
            {
                // Ignore all...
            }
        }

        /// <summary>
        /// Keeps the popup aligned with the box when the owner form moves.
        /// </summary>
        private void mobjOwnerForm_Move(object sender, EventArgs e)
        {
            _mobjTextBoxItems.MoveToControlPosition(this);
        }

        private string FindFirstOccurrence(string filterText)
        {
            // Builds an anchored, escaped, case-insensitive prefix pattern from the
            // accent-stripped typed text.
            var pattern = new Regex(string.Format("^{0}", Regex.Escape(CaldazoUtils.RemoveAccents(filterText))),
                                    RegexOptions.IgnoreCase);

            if (_mobjTextBoxItems.GetItemsCount(filterText) > 0)
            {
                // Called before ItemsFilledCount is read; its result is discarded.
                _mobjTextBoxItems.GetFilterInfo(0, filterText);

                int itemsLimit = _mobjTextBoxItems.ItemsFilledCount;

                const int limitOfItems = 20;

                // At most the first 20 filled entries are examined, so a matching entry further
                // down never autocompletes.
                if (itemsLimit > limitOfItems)
                {
                    itemsLimit = limitOfItems;
                }

                for (int cntr = 0; cntr < itemsLimit; cntr++)
                {
                    HyperTextItem item = _mobjTextBoxItems.GetFilterInfo(cntr, filterText).Item;

                    // Returns the first item whose accent-stripped text starts with the typed
                    // text. For example, "bra" matches "Brasil" but not "Cabrava". It returns null
                    // when nothing matches.
                    if (pattern.IsMatch(CaldazoUtils.RemoveAccents(item.Text)))
                    {
                        return item.Text;
                    }
                }
            }

            return null;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The base handler runs first, so TextChanged subscribers are notified even while
            // TurnOffTextChanged is in effect.
            base.OnTextChanged(e);

            if (!_mblnTextChangedOn)
            {
                return;
            }

            try
            {
                // Example: typing "b", "r", "a" less than 500 ms apart produces a single tick, 500
                // ms after the "a".
                _mobjKeyboardTimer.Stop();
                _mobjKeyboardTimer.Start();
            }
            catch
            {
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                    // Autocomplete stays off after Backspace or Delete until any other key is
                    // pressed.
                    _mblnAutoCompleteOn = false;
                    break;
                default:
                    _mblnAutoCompleteOn = true;
                    break;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            DeselectItemByText();
        }

        /// <summary>
        /// True from PopDown until PopUp. It records that PopDown ran, not that the list is
        /// visible.
        /// </summary>
        private bool _mblnIsPopDown = false;
        /// <summary>
        /// Set by ProcessDeactivation when focus is still in the box or the popup.
        /// ProcessActivation then does not roll the list down again.
        /// </summary>
        private bool _mblnDeactivateToPopDownWnd = false;

        private void form_Activated(object sender, EventArgs e)
        {
            // Shared by the owner form and the popup. The work is queued so it runs after
            // activation messages are processed.
            if (!IsDisposed && Handle != IntPtr.Zero)
            {
                BeginInvoke(new EventHandler(ProcessActivation), sender, e);
            }
        }

        private void ProcessActivation(object sender, EventArgs e)
        {
            // The list is reopened on activation only when focus entered the box, the list may be
            // shown, the box is editable and the last deactivation left focus elsewhere.
            if (!IsDisposed && !_mblnDeactivateToPopDownWnd && _mblnEntered && _mblnShowPopDown && !ReadOnly)
            {
                _mobjTextBoxItems.RollDown(this);
            }
        }

        private void ProcessDeactivation(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // The flag is reset on every deactivation, so it reflects only the most recent one.
            _mblnDeactivateToPopDownWnd = false;

            if (Focused || _mobjTextBoxItems.Focused)
            {
                _mblnDeactivateToPopDownWnd = true;

                return;
            }

            // Rolls the list up without clearing _mblnIsPopDown.
            _mobjTextBoxItems.RollUp(this);
        }

        private void form_Deactivate(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // With a window handle, the deactivation work is queued; without one, the popup is
            // closed at once.
            if (Handle != IntPtr.Zero)
            {
                BeginInvoke(new EventHandler(ProcessDeactivation), sender, e);
            }
            else
            {
                _mobjTextBoxItems.Close();
            }
        }

        /// <summary>
        /// Found in OnEnter through FindForm; PopDown detaches and reattaches its Deactivate
        /// handler.
        /// </summary>
        private Form _mobjOwnerForm;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only the left button opens the list; PopDown returns early if it is already marked
            // as down.
            if (e.Button == MouseButtons.Left)
            {
                PopDown();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel is forwarded to the popup before the base handling.
            _mobjTextBoxItems.ProcessMouseWheel(e);

            base.OnMouseWheel(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Stopping the timer drops any pending tick for text typed just before focus left.
            _mobjKeyboardTimer.Stop();

            _mblnEntered = false;

            try
            {
                // Hiding the tooltip can fail, for example with no handle; such errors are
                // ignored.
                _mobjToolTip.Hide(this);
            }
            catch
            {
                // Ignore all...
            }

            PopUp();
        }

        /// <summary>
        /// Desliga as mensagens de TextChanged (OnValueChange javanesco)
        /// </summary>
        public void TurnOffTextChanged()
        {
            // Suppresses only the keyboard timer restart in OnTextChanged, not the TextChanged
            // event. Pair it with TurnOnTextChanged in a finally block.
            _mblnTextChangedOn = false;
        }

        /// <summary>
        /// Liga novamente as mensagens de TextChanged (OnValueChange javanesco)
        /// </summary>
        public void TurnOnTextChanged()
        {
            _mblnTextChangedOn = true;
        }

        private bool _mblnTextChangedOn = true;

        /// <summary>
        /// Lança o evento SelectedIndexChanged caso exista um HyperTextItem na caixa que satisfaça o texto 'text'
        /// </summary>
        /// <param name="text"></param>
        public void SelectItemByText(string text)
        {
            // Filters the popup by the given text and selects the first entry whose Text is
            // exactly equal: case-sensitive and untrimmed. With no match, nothing changes.
            _mobjTextBoxItems.UpdateFilterText(text);

            for (int i = 0; i < _mobjTextBoxItems.ItemsCount; i++)
            {
                var itemFilter = _mobjTextBoxItems.GetFilterInfo(i, text);

                if (itemFilter.Text == text)
                {
                    // Writes the field directly, which skips the setter's membership check and
                    // text rewrite, then raises SelectionChanged itself.
                    _mobjSelectedItem = itemFilter.Item;

                    if (SelectionChanged != null)
                        SelectionChanged(this, EventArgs.Empty);

                    try
                    {
                        TurnOffTextChanged();

                        // Only the timer is suppressed here. With verification on, the Text setter
                        // runs SelectItemByText(), which may replace this selection or throw in
                        // drop-down mode.
                        Text = text;
                    }
                    finally
                    {
                        TurnOnTextChanged();
                    }

                    break;
                }
            }
        }

        #region Nested type: CollectionFillRequireArgs

        /// <summary>
        /// Fill request passed from the popup. Offset, filter flag and filter text are fixed at
        /// construction, and each instance has its own empty ItemsList for the handler to append
        /// to.
        /// </summary>
        public class CollectionFillRequireArgs : EventArgs
        {
            private readonly bool _mblnIsFilterOn;
            private readonly int _mintOffset;
            private readonly List<HyperTextItem> _mobjItemsList = new List<HyperTextItem>();
            private readonly string _mstrFilterText = string.Empty;

            public CollectionFillRequireArgs(int offset, bool isFilterOn, string filterText)
            {
                _mintOffset = offset;
                _mblnIsFilterOn = isFilterOn;
                _mstrFilterText = filterText;
            }

            public int Offset
            {
                get { return _mintOffset; }
            }

            public List<HyperTextItem> ItemsList
            {
                get { return _mobjItemsList; }
            }

            public bool IsFilterOn
            {
                get { return _mblnIsFilterOn; }
            }

            public string FilterText
            {
                get { return _mstrFilterText; }
            }
        }

        #endregion

        #region Nested type: LengthRequiredArgs

        /// <summary>
        /// Count request passed from the popup. ReturnLength starts at 0 and is written by the
        /// handler.
        /// </summary>
        public class LengthRequiredArgs : EventArgs
        {
            private readonly bool _mblnIsFilterOn;
            private readonly string _mstrFilterText = string.Empty;

            public LengthRequiredArgs(bool isFilterOn, string filterText)
            {
                _mblnIsFilterOn = isFilterOn;
                _mstrFilterText = filterText;
            }

            public int ReturnLength { get; set; }

            public bool IsFilterOn
            {
                get { return _mblnIsFilterOn; }
            }

            public string FilterText
            {
                get { return _mstrFilterText; }
            }
        }

        #endregion
    }
}
