/*
 * Immutable progress report for playing rules: item counters, the file being affected and the rule
 * being applied.
 */
using System;
using Dranefen.General;

namespace Dranefen.PluginsInterface.Automation
{
	public class RulesPlayingProgressEventArgs : EventArgs
	{
		#region Members
		public RulesPlayingProgressEventArgs( long currentItem, long totalItems, IReadonlyFilenameBuilder affectedFile, RuleBase currentRule )
		{
			this.totalItems = totalItems;
			this.currentItem = currentItem;
			this.affectedFile = affectedFile;
			this.currentRule = currentRule;
		}
		#endregion
		#region Fields
		private long totalItems, currentItem;
		private IReadonlyFilenameBuilder affectedFile;
		private RuleBase currentRule;
		#endregion
		#region Properties
		/// <returns> Percents of progress</returns>
		public float ProgressPercents
		{
			get
			{ 
				// Multiplies in long before the float division, so 3 of 12 items gives 300 / 12 =
				// 25. A zero or negative total gives 0 rather than dividing by zero.
				if( totalItems > 0 ) 
					return ( ( float )( currentItem * 100 ) / totalItems );
				return 0;
			}
		}
		public long TotalItems
		{
			get{ return totalItems; }
		}
		public long CurrentItem
		{
			get{ return currentItem; }
		}
		public IReadonlyFilenameBuilder AffectedFile
		{
			get{ return affectedFile; }
		}
		public RuleBase CurrentRule
		{
			get{ return currentRule; }
		}
		#endregion
	}
}
