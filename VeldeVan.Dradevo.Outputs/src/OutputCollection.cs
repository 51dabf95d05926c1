using System;
using System.Collections.Generic;

namespace VeldeVan.Dradevo.Outputs
{
    public class OutputCollection : System.Collections.CollectionBase
    {

        public void Add(Output item)
        {
            this.List.Add(item);
        }

        /// <summary>
        /// Valid indexes run from 0 to Count - 1, so an empty collection rejects every index.
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is an output at the supplied index.
            if (index > this.Count - 1 || index < 0)
            {
                // If no output exists at the supplied index, throw an
                // exception.
                throw new System.IndexOutOfRangeException();
            }
            else
            {
                // If an output exists at the supplied index, remove it.
                this.List.RemoveAt(index);
            }
        }

        public virtual Output this[int Index]
        {
            // An index outside 0 to Count - 1 raises the underlying list's exception here, not the
            // IndexOutOfRangeException that Remove throws.
            get { return ((Output)(this.List[Index])); }
        }
    }
}
