/*
 * Wraps CollectionBase with typed members. Add, Insert, Remove and the indexer all go through the
 * base List, which makes CollectionBase call its OnX and OnXComplete hooks around every change.
 * Each overridden hook raises its own specific event first and then the general
 * OnCollectionChanged event with a CollectionEvents value, so a subscriber can follow every kind
 * of change in one place. The plain hooks run before the inner list changes and the Complete hooks
 * after it, so a handler that throws from a before-event stops that change from happening.
 */
using System.Collections;

namespace TalnoZa
{
    /// <summary>
    /// Esta classe implementa uma Collection tipada, sem erros que aparecem quando utilizada a CollectionBase
    /// </summary>
    /// <typeparam name="TYPE">Tipo de objeto que este objeto irá conter.</typeparam>
    public class Collection<TYPE> : CollectionBase
    {
        /// <summary>
        /// Copia para o Array array os objetos desta Collection.
        /// </summary>
        /// <param name="array">Array onde os dados serão escritos.</param>
        /// <param name="index">Indice a partir de ond os dados serão escritos.</param>
        public void CopyTo(System.Array array, int index)
        {
            // Copies in list order starting at array[index]; the array must have room for Count
            // elements from that position.
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Obtém um indicador de que se esta Collection está sincronizada.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                // Reports the inner list's flag. None of the members here take a lock themselves.
                return List.IsSynchronized;
            }
        }

        /// <summary>
        /// Obtém um objeto para sincronização.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // The object to lock on when the collection is shared between threads, since no
                // member of this class locks.
                return List.SyncRoot;
            }
        }

        /// <summary>
        /// Enumera os objetos desta Collection já tipados.
        /// </summary>
        public new System.Collections.Generic.IEnumerator<TYPE> GetEnumerator()
        {
            // Hides the base non-generic GetEnumerator. A foreach over a variable typed
            // Collection<TYPE> gets typed items, while code working through IEnumerable still uses
            // the base enumerator. Each element is cast to TYPE while iterating, so an element of
            // another type stored through the base list throws InvalidCastException at that point.
            foreach (TYPE value in List)
            {
                yield return value;
            }
        }

        /// <summary>
        /// Adiciona o objeto especificado à esta collection
        /// </summary>
        /// <param name="value">Objeto a ser adicionado.</param>
        /// <returns>Index onde o objeto foi adicionado.<seealso cref="IndexOf"/></returns>
        public int Add(TYPE value)
        {
            // Goes through List so OnInsert and OnInsertComplete fire. Returns the new element's
            // index, for example 0 on an empty collection and 3 after three earlier adds.
            return List.Add(value);
        }

        /// <summary>
        /// Obtém um indicador de que o objeto especificado existe nesta Collection.
        /// </summary>
        /// <param name="value">Obejto a ser verificado.</param>
        /// <returns>True caso o objeto esteja contido nesta Collection.</returns>
        public bool Contains(TYPE value)
        {
            // Uses the element's Equals, so a different object that compares equal to a stored one
            // counts as contained.
            return List.Contains(value);
        }

        /// <summary>
        /// Obtém o index de determinado objeto caso o mesmo esteja contido nesta Collection.
        /// </summary>
        /// <param name="value">Objeto a ser verificado.</param>
        /// <returns>Index do objeto. <see cref="Contains"/>.</returns>
        public int IndexOf(TYPE value)
        {
            // Returns the first matching position in index order, or -1 when absent.
            return List.IndexOf(value);
        }

        /// <summary>
        /// Insere um objeto em um index determinado.
        /// </summary>
        /// <param name="index">Indice onde se deseja que o objeto seja inserido.</param>
        /// <param name="value">Objeto a ser inserido.</param>
        public void Insert(int index, TYPE value)
        {
            // index may be 0 through Count, where Count appends at the end; any other index makes
            // CollectionBase throw ArgumentOutOfRangeException. Later elements shift up by one.
            List.Insert(index, value);
        }

        /// <summary>
        /// Obtém um indicador de que o tamanho desta Collection é fixo.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return List.IsFixedSize;
            }
        }

        /// <summary>
        /// Obtém um indicador de que esta Collection é readonly.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return List.IsReadOnly;
            }
        }

        /// <summary>
        /// Remove o objeto de determinado indice.
        /// </summary>
        /// <param name="value">Objeto a ser removido.</param>
        public void Remove(TYPE value)
        {
            // Removes the first element equal to value and fires OnRemove and OnRemoveComplete
            // with its index. When nothing matches, CollectionBase throws ArgumentException.
            List.Remove(value);
        }

        /// <summary>
        /// Objetos
        /// </summary>
        public TYPE this[int index]
        {
            get
            {
                // Casts the stored object back to TYPE. An index outside 0 through Count-1 throws
                // ArgumentOutOfRangeException.
                return (TYPE)List[index];
            }
            set
            {
                // Goes through the base List so OnSet and OnSetComplete receive both the replaced
                // value and the new one.
                List[index] = value;
            }
        }

        /// <summary>
        /// delegate para o handler do evento de modificação da collection
        /// </summary>
        /// <param name="colEv">tipo do evento</param>
        /// <param name="index">posição</param>
        /// <param name="oldValue">valor antigo</param>
        /// <param name="newValue">novo valor</param>
        public delegate void ColectionChangedHandler(CollectionEvents colEv, int index, object oldValue, object newValue);

        /// <summary>
        /// evento disparado quando ocorre uma modificação na collection
        /// </summary>
        public event ColectionChangedHandler OnCollectionChanged;

        /// <summary>
        /// delegate para handler do evento de limpeza da collection
        /// </summary>
        public delegate void ClearHandler();

        /// <summary>
        /// evento disparado quando a collection é limpa
        /// </summary>
        public event ClearHandler OnClearEvent;

        /// <summary>
        /// evento disparado quando a collection termina de limpar seus elementos
        /// </summary>
        public event ClearHandler OnClearCompleteEvent;

        /// <summary>
        /// delegate para o handler do evento de inserção na collection
        /// </summary>
        /// <param name="index">posição</param>
        /// <param name="value">objeto a ser inserido</param>
        public delegate void InsertHandler(int index, object value);
        
        /// <summary>
        /// evento disparado antes da inserção de um elemento na collection
        /// </summary>
        public event InsertHandler OnInsertEvent;

        /// <summary>
        /// evento disparado quando a inserção de um elemento na collection termina
        /// </summary>
        public event InsertHandler OnInsertCompleteEvent;

        /// <summary>
        /// delegate para o handler do evento de remoção da collection
        /// </summary>
        /// <param name="index">posição</param>
        /// <param name="value">elemnto a ser removido</param>
        public delegate void RemoveHandler(int index, object value);

        /// <summary>
        /// evento disparado antes da remoção de um elemento da collection
        /// </summary>
        public event RemoveHandler OnRemoveEvent;
        
        /// <summary>
        /// evento disparado após a remoção de um elemento da collection
        /// </summary>
        public event RemoveHandler OnRemoveCompleteEvent;

        /// <summary>
        /// delegate para o handler do evento de set de valores na collection
        /// </summary>
        /// <param name="index">posição</param>
        /// <param name="oldValue">valor antigo</param>
        /// <param name="newValue">novo valor a ser atribuido</param>
        public delegate void SetHandler(int index, object oldValue, object newValue);
        
        /// <summary>
        /// evento disparado antes da atribuição de um elemento da collection
        /// </summary>
        public event SetHandler OnSetEvent;

        /// <summary>
        /// evento disparado após a atribuição de um elemento da collection
        /// </summary>
        public event SetHandler OnSetCompleteEvent;

        /// <summary>
        /// enum com os tipos de eventos da collection
        /// </summary>
        public enum CollectionEvents { Clear, ClearComplete, Insert, InsertComplete, Remove, RemoveComplete, Set, SetComplete };

        /// <summary>
        /// método para disparar o evento do evento da collection
        /// </summary>
        /// <param name="colEv"></param>
        /// <param name="index"></param>
        /// <param name="newValue"></param>
        /// <param name="oldValue"></param>
        private void FireCollectionChanged(CollectionEvents colEv, int index, object newValue, object oldValue)
        {
            //checa se há algum delegado para o handler do evento
            //caso exista, chama o delegado
            if (OnCollectionChanged != null)
                OnCollectionChanged(colEv, index, oldValue, newValue);
        }

        #region ImplementaCollectionBase

        /// <summary>
        /// CollectionBase calls this before emptying the list. The general event gets index -1 and
        /// no values because a clear has no single position. FireCollectionChanged takes newValue
        /// before oldValue while its handler receives oldValue first, so every hook below passes
        /// the new value third to keep the handler's order right.
        /// </summary>
        protected override void OnClear()
        {
            //dispara o evento OnClear
            if (OnClearEvent != null)
                OnClearEvent();

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.Clear, -1, null, null);
        }

        /// <summary>
        /// Called once the list is already empty, with the same -1 index and null values as
        /// OnClear.
        /// </summary>
        protected override void OnClearComplete()
        {
            if (OnClearCompleteEvent != null)
                OnClearCompleteEvent();

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.ClearComplete, -1, null, null);
        }

        /// <summary>
        /// Runs before the value is placed at index. Subscribers of the general event get oldValue
        /// null and newValue value; for example, Add on an empty collection reports Insert at index
        /// 0.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (OnInsertEvent != null)
                OnInsertEvent(index, value);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.Insert, index, value, null);
        }

        /// <summary>
        /// Runs after insertion, when the value already sits at index and later elements have moved
        /// up.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            if (OnInsertCompleteEvent != null)
                OnInsertCompleteEvent(index, value);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.InsertComplete, index, value, null);
        }

        /// <summary>
        /// Runs before removal. The removed item goes in the old-value slot and null in the
        /// new-value slot, so handlers see oldValue equal to the item leaving.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            if (OnRemoveEvent != null)
                OnRemoveEvent(index, value);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.Remove, index, null, value);
        }

        /// <summary>
        /// Runs after removal. index is where the item was; elements after it have already moved
        /// down by one.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            if (OnRemoveCompleteEvent != null)
                OnRemoveCompleteEvent(index, value);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.RemoveComplete, index, null, value);
        }

        /// <summary>
        /// Runs before position index is overwritten. Specific handlers receive the old value first
        /// and then the new one.
        /// </summary>
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (OnSetEvent != null)
                OnSetEvent(index, oldValue, newValue);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.Set, index, newValue, oldValue);
        }

        /// <summary>
        /// Runs after the overwrite, when this[index] already returns newValue.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (OnSetCompleteEvent != null)
                OnSetCompleteEvent(index, oldValue, newValue);

            //dispara o evento de modificação da collection, caso exista algum delegado
            FireCollectionChanged(CollectionEvents.SetComplete, index, newValue, oldValue);
        }
        #endregion  ImplementaCollectionBase

    }
}
