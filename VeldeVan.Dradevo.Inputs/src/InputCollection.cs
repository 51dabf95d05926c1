using System;
using System.Windows.Forms;
using JalveVex.Windows.Forms.Magnetic;
using System.Collections;
namespace VeldeVan.Dradevo.Inputs
{
    public class InputCollection:CollectionBase
    {
        /// <summary>
        /// Hides CollectionBase.Clear with the same behavior.
        /// </summary>
        public void Clear()
        {
            base.Clear();
        }
    
        public void Add(Input item)
        {
            // Going through List runs CollectionBase validation, so a null item throws
            // ArgumentNullException.
            List.Add(item);
        }
		
        /// <summary>
        /// Indexer of Input objects
        /// </summary>
        public virtual Input this[int Index]
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException here, unlike Remove.
            get{return (Input)List[Index];}
        }

        /// <summary>
        /// Removes one item from collection
        /// </summary>
        public void Remove(int index)
        {
            // Check to see if there is an item at the supplied index.
            if((index > Count - 1)||(index < 0))
            {

                // If no item exists, the operation is cancelled with an exception.
                throw new IndexOutOfRangeException();
            }
            else
            {
                // Removes the item from the collection.
                List.RemoveAt(index);
            }

        }

        
    }

    
}
