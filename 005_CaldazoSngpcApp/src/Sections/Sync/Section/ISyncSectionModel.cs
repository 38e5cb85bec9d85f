/*
 * Supplies the sync section's message items as a sequence.
 */
using Caldazo.Sngpc.App.Sections.Sync.Items;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
	interface ISyncSectionModel
	{
		IEnumerable<TopMessageItem> SelectMessages();
	}
}
