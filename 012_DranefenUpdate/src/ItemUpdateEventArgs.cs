/*
 * Base event data naming the version-comparable item an update event concerns; subclasses add
 * progress or failure details.
 */
using System;

namespace Dranefen.Update
{
    public class ItemUpdateEventArgs : EventArgs
    {
        private IVersionComparable item;

        public ItemUpdateEventArgs(IVersionComparable item)
        {
            this.item = item;
        }

        public IVersionComparable Item
        {
            get { return item; }
        }
    }
}
