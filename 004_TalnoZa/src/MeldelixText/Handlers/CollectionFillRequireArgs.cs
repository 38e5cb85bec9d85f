using System;
using System.Collections.Generic;

namespace TalnoZa.MeldelixText.Handlers
{
    public class CollectionFillRequireArgs: EventArgs
    {
        /// <summary>
        /// ItemsList starts empty, never null, so handlers can add items directly.
        /// </summary>
        public CollectionFillRequireArgs()
        {
            ItemsList = new List<MeldelixTextItem>();
        }

        public long Offset { get; set; }
        public bool IsFilterOn { get; set; }
        public string FilterText { get; set; }
        public IList<MeldelixTextItem> ItemsList { get; set; }
    }
}
