/*
 * Carries one cache request to a handler and the answer back. Offset, PageSize and the filter
 * fields describe what is wanted, and the handler sets DataPage or DataLength.
 */
namespace TalnoZa.MeldelixText.Data.TextBox.Cache
{
    using System;
    using System.Collections.Generic;

    internal class CacheEventArgs : EventArgs
    {
        public long Offset { get; set; }

        public bool IsFilterOn { get; set; }

        public string FilterText { get; set; }

        public IEnumerable<MeldelixTextItem> DataPage { get; set; }

        public int DataLength { get; set; }

        public long PageSize { get; set; }
    }
}
