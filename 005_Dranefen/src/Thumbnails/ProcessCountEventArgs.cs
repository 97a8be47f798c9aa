/*
 * Event data that carries a single integer count, fixed at construction.
 */
using System;

namespace Dranefen.Thumbnails
{
	public class ProcessCountEventArgs : EventArgs
	{
		private int _count;

		public ProcessCountEventArgs(	int count)
		{
			_count = count;
		}
		public int Count
		{
			get
			{
				return _count;
			}
		}
	}
}
