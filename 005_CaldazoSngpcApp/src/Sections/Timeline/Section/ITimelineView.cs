/*
 * View contract for the timeline: it shows a page of items with its search pattern, opens insert,
 * edit or view dialogs for operations and for inventories identified by date, shows, hides,
 * enables or disables the send-inventory button, and shows errors.
 */
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using System;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section
{
    interface ITimelineView
    {
        void ShowOperations(IEnumerable<TimelineItem> items, Int32 currentPage, Int32 pagesCount, String searchPattern);
        Boolean ShowEditOperation(TimelineOperationItem operationItem);
        void ShowViewOperation(TimelineOperationItem operationItem);
        void ShowInsertOperation();
        void ShowInsertInventory(DateTime inventoryDate);
        Boolean ShowEditInventory(DateTime inventoryDate);
        void ShowViewInventory(DateTime inventoryDate);
        void EnableSendInventory();
        void DisableSendInventory();
        void ShowSendInventoryButton();
        void HideSendInventoryButton();
        void ShowError(String message);
    }
}
