/*
 * Wraps a required delegate as a size handler and calls it on each GetSize, so the size can follow
 * external state such as a control.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes
{
    public class GenericAdapterSize : ISizeHandler
    {
        private readonly Func<Size> _sizeFunc;

        public GenericAdapterSize(Func<Size> sizeFunc)
        {
            if (sizeFunc == null) throw new ArgumentNullException("sizeFunc");
            _sizeFunc = sizeFunc;
        }

        public Size GetSize()
        {
            return _sizeFunc();
        }
    }
}
