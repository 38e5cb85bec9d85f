/*
 * Base for adapters that turn one movement group into the line type, date, text and image index
 * shown in the import confirmation list. A derived class registers one text function and one
 * image-index function per import line type, then calls the Mount methods for the group it adapts.
 * Each Mount looks up its function by the group's line type, so the functions must be registered
 * first. The functions are stored untyped and cast back to the group of their own line type when
 * they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Movimentations;

namespace Caldazo.Sngpc.App.Dialogs.Import.Adapters
{
    /// <summary>
    /// Holds what the confirmation list shows of a movement group (line type, date, text, image),
    /// built by the functions registered for each line type.
    /// </summary>
    public abstract class MovimentationGroupAdapterBase
    {
        /// <summary>
        /// Keyed by import line type. Registering the same type again replaces its function, and
        /// mounting a type with no entry throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Type, Func<object, string>> _textFuncs = new Dictionary<Type, Func<object, string>>();
        private readonly Dictionary<Type, Func<object, int>> _imageIndexFuncs = new Dictionary<Type, Func<object, int>>();

        public Type LineType { get; private set; }

        public DateTime Date { get; private set; }

        public string Text { get; private set; }

        public int ImageIndex { get; private set; }

        protected void RegTextFunc<TImportLine>(Func<MovimentationGroup<TImportLine>, string> textFunc)
            where TImportLine : ImportLine
        {
            // The wrapper casts the object back to the group of this line type, so it only works
            // when MountText passes a group of that same type.
            this._textFuncs[typeof(TImportLine)] = x => textFunc((MovimentationGroup<TImportLine>)x);
        }

        protected void RegImageIndexFunc<TImportLine>(Func<MovimentationGroup<TImportLine>, int> imageIndexFunc)
            where TImportLine : ImportLine
        {
            this._imageIndexFuncs[typeof(TImportLine)] = x => imageIndexFunc((MovimentationGroup<TImportLine>)x);
        }

        protected void DefLineType(Type lineType)
        {
            this.LineType = lineType;
        }

        protected void MountDate<TImportLine>(MovimentationGroup<TImportLine> movimentationGroup)
            where TImportLine : ImportLine
        {
            // The date comes from the group's first line, and an empty group makes First throw.
            this.Date = movimentationGroup.ImportLines.First().Date;
        }

        protected void MountText<TImportLine>(MovimentationGroup<TImportLine> movimentationGroup)
            where TImportLine : ImportLine
        {
            this.Text = this._textFuncs[typeof(TImportLine)](movimentationGroup);
        }

        protected void MountImageIndex<TImportLine>(MovimentationGroup<TImportLine> movimentationGroup)
            where TImportLine : ImportLine
        {
            this.ImageIndex = this._imageIndexFuncs[typeof(TImportLine)](movimentationGroup);
        }
    }
}
