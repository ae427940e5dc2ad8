using System;

namespace TorbeRo.Backup.Engine
{
    public class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }


        /// <summary>
        /// Returns the same value as the Item property.
        /// </summary>
        public T GetItem() { return Item; }
    }
}
