/*
 * Declares the members every timeline row supplies, tagged with grid attributes. These set the
 * title, width, visibility and format of the text, lot, date and quantity columns, and mark the
 * image index, background color, child check, child rows and the persisted DataRow. Derived rows
 * implement the abstract members, while Count defaults to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using Caldazo.Sngpc.App.Sections.Common.Attributes;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;

namespace Caldazo.Sngpc.App.Sections.Timeline
{
    public abstract class TimelineItemBase
    {
        [GridTitle("Operação")]
        [GridWidth(350)]
        [GridVisible]
        [GridContentWidth]
        public abstract string Text { get; }

        [GridImage] public abstract int ImageIndex { get; }

        [GridTitle("Lote")]
        [GridWidth(150)]
        [GridVisible]
        public abstract string ManGroupNumber { get; set; }

        [GridTitle("Data")]
        [GridWidth(100)]
        [GridVisible]
        [GridFormat("dd/MM/yyyy")]
        public abstract DateTime? Date { get; set; }

        [GridTitle("Quantidade")]
        [GridWidth(150)]
        [GridVisible]
        public virtual string Count
        {
            // Rows without a quantity can keep this default and show an empty cell.
            get { return ""; }
        }

        [GridBackgroundColor]
        public abstract Color Color { get; set; }


        [GridChildrenVerificator]
        public abstract bool HasChildren { get; }

        [GridChildren]
        public abstract IEnumerable<TimelineItemBase> Children { get; }

        [DataRowPersist]
        public DataRow Tag { get; set; }

        public abstract bool CanEdit { get; }

        public abstract bool CanRemove { get; }
    }
}
