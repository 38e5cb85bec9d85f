using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Caldazo.Sngpc.App.Sections.Common.Attributes;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;

namespace Caldazo.Sngpc.App.Sections.Timeline.Operations
{
    /// <summary>
    /// Linha da linha do tempo (operação, inventário ou produto de um inventário); os atributos
    /// Grid escolhem o título, a largura, o formato e a visibilidade de cada coluna.
    /// </summary>
    public abstract class TimelineItem
    {
        [GridTitle("Operação")]
        [GridWidth(350)]
        [GridVisible]
        [GridShowSearchPattern]
        public abstract string Text { get; }

        [GridImage]
        public abstract int ImageIndex { get; }

        [GridTitle("Lote")]
        [GridWidth(150)]
        [GridVisible]
        public virtual string ManGroupNumber
        {
            // Operations and inventories have no batch of their own.
            get { return ""; }
        }

        [GridTitle("Data")]
        [GridWidth(100)]
        [GridVisible]
        [GridFormat("dd/MM/yyyy")]
        [DataRowName("OPERATION_DATE")]
        public virtual DateTime? Date { get; set; }

        [GridTitle("Quantidade")]
        [GridWidth(150)]
        [GridVisible]
        public virtual string Count
        {
            get { return ""; }
        }

        [GridBackgroundColor]
        public abstract Color Color { get; }

        /// <summary>
        /// True when the row was listed by a search; rows with children then start expanded.
        /// </summary>
        [GridExpandedFlag]
        public virtual bool IsSearch { get; set; }

        [GridChildrenVerificator]
        public abstract bool HasChildren { get; }

        [GridChildren]
        public abstract IEnumerable<TimelineItem> Children { get; }

        [DataRowPersist]
        public DataRow Tag { get; set; }

        public abstract bool CanEdit { get; }

        public abstract bool CanRemove { get; }
    }
}
