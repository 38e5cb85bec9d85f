/*
 * Links a set of containers: Add subscribes to each one's ExpandedChanged, and when one becomes
 * expanded every other member is set to collapsed, which starts its own collapse animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalnoZa
{
	public class MotionHiddenExclusiveExpansion
	{
		List<MotionHiddenContainer> mobjContainerList = new List<MotionHiddenContainer>();

		public MotionHiddenExclusiveExpansion()
		{
		}

		/// <summary>
		/// A container already in the list is skipped, so it is never subscribed twice.
		/// </summary>
		public void Add(MotionHiddenContainer container)
		{
			if (!mobjContainerList.Contains(container))
			{
				mobjContainerList.Add(container);
				container.ExpandedChanged += new EventHandler(container_ExpandedChanged);
			}
		}

		void container_ExpandedChanged(object sender, EventArgs e)
		{
			MotionHiddenContainer mhcContainer = (MotionHiddenContainer)sender;
			if (mhcContainer.Expanded)
			{
				foreach (MotionHiddenContainer containerCur in mobjContainerList)
				{
					if (containerCur != mhcContainer)
						containerCur.Expanded = false;
				}
			}
		}

		public void Remove(MotionHiddenContainer container)
		{
			if (mobjContainerList.Contains(container))
			{
				mobjContainerList.Remove(container);
				container.ExpandedChanged -= new EventHandler(container_ExpandedChanged);
			}
		}
	}
}
