using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using TalnoZa.MeldelixText.Model.Interfaces.Models;
using TalnoZa.MeldelixText.Model.Interfaces.Views;
using Timer = System.Windows.Forms.Timer;

namespace TalnoZa.MeldelixText.Model
{
  /// <summary>
  /// Liga o modelo da MeldelixTextBox às suas views. A digitação só dispara a busca depois de uma
  /// pausa (o tempo do popup); a busca roda na thread da tela ou, com EnableAsyncSearch, numa
  /// thread de trabalho enquanto a lista mostra o estado "em progresso". O item destacado (OverIndex)
  /// só vira o item selecionado quando a seleção é ativada.
  /// </summary>
  internal class MeldelixTextBoxController
  {
    private readonly IMeldelixTextModel _model;
    private readonly ITextBoxView _textBoxView;
    private readonly IPopUpView _popUpView;
    private readonly IItemsResultsView _itemsResultsView;
    private readonly IStatesView _statesView;
    private readonly Timer _searchTimer = new Timer();
    private readonly object _searchLock = new object();
    private int _popupTimeout;
    private string _pendingSearch = string.Empty;
    private int _searchVersion;
    private bool _searching;

    public MeldelixTextBoxController(IMeldelixTextModel model, ITextBoxView textBoxView, IPopUpView popUpView,
                                     IParentView parentView, IItemsResultsView itemsResultsView,
                                     IStatesView statesView)
    {
      _model = model;
      _textBoxView = textBoxView;
      _popUpView = popUpView;
      _itemsResultsView = itemsResultsView;
      _statesView = statesView;
      _searchTimer.Tick += SearchTimer_Tick;
    }

    public bool EnableAsyncSearch { get; set; }

    public bool IsPopupOpened
    {
      get
      {
        return _popUpView.IsVisible;
      }
    }

    /// <summary>
    /// Pausa na digitação, em milissegundos, antes da busca; 0 ou menos busca a cada tecla.
    /// </summary>
    public void ChangePopupTimeout(int timeout)
    {
      _popupTimeout = timeout;
      if (timeout > 0)
      {
        _searchTimer.Interval = timeout;
      }
    }

    /// <summary>
    /// Agenda a busca do texto digitado. O primeiro item encontrado fica destacado, de modo que
    /// Enter aceita a melhor correspondência.
    /// </summary>
    public void Search(string text)
    {
      if (_textBoxView.IsReadOnly())
      {
        return;
      }

      _pendingSearch = text ?? string.Empty;
      _searchTimer.Stop();
      if (_popupTimeout <= 0)
      {
        RunSearch(_pendingSearch, _pendingSearch.Length > 0, EnableAsyncSearch);
      }
      else
      {
        _searchTimer.Start();
      }
    }

    private void SearchTimer_Tick(object sender, EventArgs e)
    {
      _searchTimer.Stop();
      RunSearch(_pendingSearch, _pendingSearch.Length > 0, EnableAsyncSearch);
    }

    private void RunSearch(string text, bool selectFirst, bool async)
    {
      int version = ++_searchVersion;
      SynchronizationContext context = SynchronizationContext.Current;
      if (!async || context == null)
      {
        _searching = false;
        lock (_searchLock)
        {
          _model.Search(text, selectFirst);
        }

        ShowResults();
        return;
      }

      _searching = true;
      _statesView.ShowInProgressState();
      _popUpView.Show();
      ThreadPool.QueueUserWorkItem(state =>
                                   {
                                     ExceptionDispatchInfo error = null;
                                     try
                                     {
                                       lock (_searchLock)
                                       {
                                         if (version == _searchVersion)
                                         {
                                           _model.Search(text, selectFirst);
                                         }
                                       }
                                     }
                                     catch (Exception ex)
                                     {
                                       error = ExceptionDispatchInfo.Capture(ex);
                                     }

                                     context.Post(s => SearchCompleted(version, error), null);
                                   });
    }

    private void SearchCompleted(int version, ExceptionDispatchInfo error)
    {
      // A busca foi substituída por outra ou cancelada: o resultado é descartado.
      if (version != _searchVersion)
      {
        return;
      }

      _searching = false;
      if (error != null)
      {
        _popUpView.Close();
        error.Throw();
      }

      ShowResults();
    }

    private void ShowResults()
    {
      UpdateItemsView();
      if (_model.GetRangeItems().Any())
      {
        _statesView.ShowItemsResultsState();
        _popUpView.Show();
      }
      else if (string.IsNullOrEmpty(_model.SearchQuery))
      {
        _statesView.ShowEmpty();
        _popUpView.Close();
      }
      else
      {
        _statesView.ShowNoItemsResultsState();
        _popUpView.Show();
      }
    }

    private void UpdateItemsView()
    {
      _itemsResultsView.Items = _model.GetRangeItems();
      _itemsResultsView.TotalCount = _model.TotalCount;
      _itemsResultsView.OffsetIndex = _model.OffsetIndex;
      _itemsResultsView.OverIndex = _model.OverIndex;
      _itemsResultsView.PageSize = _model.PageSize;
      _itemsResultsView.SearchQuery = _model.SearchQuery;
      _itemsResultsView.Refresh();
    }

    /// <summary>
    /// Abre a lista para escolha: com um item já selecionado, mostra todos os itens com ele
    /// destacado; senão, os que atendem à última busca.
    /// </summary>
    public void ShowPopupForSelection()
    {
      if (_textBoxView.IsReadOnly() || IsPopupOpened || _searching)
      {
        return;
      }

      _searchTimer.Stop();
      _model.ResetSelection();
      object selected = _model.SelectedItem;
      RunSearch(selected != null ? string.Empty : _model.SearchQuery ?? string.Empty, false, false);

      if (selected != null)
      {
        int index = _model.GetRangeItems().ToList().IndexOf(selected);
        if (index >= 0)
        {
          SelectIndex(_model.OffsetIndex + index);
        }
      }
    }

    /// <summary>
    /// Torna o item destacado o item selecionado e fecha a lista. Uma busca ainda agendada roda
    /// antes, para que a escolha valha para o texto digitado.
    /// </summary>
    public void ActivateSelection()
    {
      if (_searchTimer.Enabled)
      {
        _searchTimer.Stop();
        RunSearch(_pendingSearch, _pendingSearch.Length > 0, false);
      }

      if (!IsPopupOpened || _searching)
      {
        return;
      }

      int index = _model.OverIndex;
      if (index >= 0 && index < _model.TotalCount
          && _model.GetRangeItems().ElementAtOrDefault(index - _model.OffsetIndex) != null)
      {
        _model.SelectedIndex = index;
      }

      CancelSelection();
    }

    /// <summary>
    /// Seleciona o item cujo texto é igual ao dado (ou nenhum, se não houver).
    /// </summary>
    public void ActivateSelectionByText(string text)
    {
      _searchTimer.Stop();
      _searchVersion++;
      _searching = false;
      lock (_searchLock)
      {
        _model.SearchAndSelectByText(text ?? string.Empty);
      }

      if (IsPopupOpened)
      {
        UpdateItemsView();
      }
    }

    /// <summary>
    /// Destaca o item de índice absoluto dado, rolando a página para que ele apareça.
    /// </summary>
    public void SelectIndex(int index)
    {
      if (_searching || _model.TotalCount <= 0)
      {
        return;
      }

      index = Math.Max(0, Math.Min(index, _model.TotalCount - 1));
      int pageSize = Math.Max(1, _model.PageSize);
      int offset = _model.OffsetIndex;
      if (index < offset)
      {
        offset = index;
      }
      else if (index >= offset + pageSize)
      {
        offset = index - pageSize + 1;
      }

      _model.OverIndex = index;
      if (offset != _model.OffsetIndex)
      {
        _model.OffsetIndex = offset;
        _model.RefreshData(_model.SearchQuery);
      }

      UpdateItemsView();
    }

    public void SelectUp()
    {
      MoveSelection(-1);
    }

    public void SelectDown()
    {
      MoveSelection(1);
    }

    public void SelectPageUp()
    {
      MoveSelection(-Math.Max(1, _model.PageSize));
    }

    public void SelectPageDown()
    {
      MoveSelection(Math.Max(1, _model.PageSize));
    }

    /// <summary>
    /// Com a lista fechada, as setas só a abrem.
    /// </summary>
    private void MoveSelection(int delta)
    {
      if (!IsPopupOpened)
      {
        ShowPopupForSelection();
        return;
      }

      int current = _model.OverIndex;
      SelectIndex(current < 0 ? (delta > 0 ? _model.OffsetIndex : _model.OffsetIndex + _model.PageSize - 1)
                              : current + delta);
    }

    /// <summary>
    /// Mostra a página que começa no item de índice dado.
    /// </summary>
    public void OffsetRoll(int offset)
    {
      if (_searching)
      {
        return;
      }

      offset = Math.Max(0, Math.Min(offset, _model.TotalCount - Math.Max(1, _model.PageSize)));
      if (offset != _model.OffsetIndex)
      {
        _model.OffsetIndex = offset;
        _model.RefreshData(_model.SearchQuery);
      }

      UpdateItemsView();
    }

    public void OffsetRollUp()
    {
      if (IsPopupOpened)
      {
        OffsetRoll(_model.OffsetIndex - 1);
      }
    }

    public void OffsetRollDown()
    {
      if (IsPopupOpened)
      {
        OffsetRoll(_model.OffsetIndex + 1);
      }
    }

    /// <summary>
    /// Fecha a lista e descarta o destaque e qualquer busca pendente; a seleção fica.
    /// </summary>
    public void CancelSelection()
    {
      _searchTimer.Stop();
      _searchVersion++;
      _searching = false;
      _popUpView.Close();
      _model.ResetSelection();
      _itemsResultsView.ResetSelection();
    }

    /// <summary>
    /// Desfaz a seleção.
    /// </summary>
    public void ClearSelection()
    {
      _model.SelectedIndex = -1;
      _model.ResetSelection();
      _itemsResultsView.ResetSelection();
    }
  }
}
