/*
 * Disposable renderer for result items: it sizes and evaluates them, paints with hover, over and
 * offset indexes, and maps a point to an item index.
 */
using System;
using System.Drawing;

namespace TalnoZa.MeldelixText.NotificationStates.ItemsResults
{
    internal interface IItemsRender : IDisposable
    {
        Size Size { get; }

        Point Offset { get; set; }

        void Paint(Graphics g, int hoveredIndex, int overIndex, int offsetIndex);

        void EvaluateItems(object[] items, string searchQuery);

        void EvaluateSize(object[] items);

        int GetItemIndexOnPoint(Point location);
    }
}
