using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace Syncfusion.Windows.Forms.Tools
{
	#region FieldDefinitionCollection
	/// <summary>
	/// Represents a collection ofr FieldDefinition objects.
	/// </summary>
	[Serializable()]
	public class FieldDefinitionCollection: CollectionBase
	{

		#region Constructors

		public FieldDefinitionCollection()
		{
		}

		/// <summary>
		/// Intializes a new instance of the <see cref="FieldDefinitionCollection"/> with a specified value.
		/// </summary>
		/// <param name="value"></param>
		public FieldDefinitionCollection(FieldDefinitionCollection value)
		{
			// A null argument throws NullReferenceException when AddRange reads its Count.
			this.AddRange(value);
		}

		/// <overload>
		/// Initializes a new instance of the <see cref="FieldDefinitionCollection"/> class.
		/// </overload>
		/// <summary>
		/// Intializes a new instance of the <see cref="FieldDefinitionCollection"/> with a specified value.
		/// </summary>
		/// <param name="value"></param>
		public FieldDefinitionCollection(FieldDefinition[] value)
		{
			this.AddRange(value);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Represents the entry at the specified index of the <see cref="FieldDefinition"/>.
		/// </summary>
		/// <param name="index"><para>The zero-based index of the entry to locate in the collection.</para></param>
		/// <value>
		/// The entry at the specified index of the collection.
		/// </value>
		/// <exception cref="ArgumentOutOfRangeException"><para><paramref name="index"/> is outside the valid range of indexes for the collection.</para></exception>
		public FieldDefinition this[int index] 
		{
			get 
			{
				return ((FieldDefinition)(List[index]));
			}
			set 
			{
				// Assigning through the indexer passes the same null check as Add.
				List[index] = value;
			}
		}

		#endregion

		#region Methods
		/// <overload>
		/// Adds an instance of <see cref="FieldDefinition"/> with the specified value to the collection.
		/// </overload>
		/// <summary>
		///  Adds an instance of <see cref="FieldDefinition"/> with the specified value to the collection.
		/// </summary>
		/// <param name="value">The <see cref="FieldDefinition"/> to add to the collection.</param>
		/// <returns>
		/// The index of the <see cref="FieldDefinition"/> that was added to the collection.
		/// </returns>
		public int Add(FieldDefinition value) 
		{
			// CollectionBase validation rejects null with ArgumentNullException. Duplicates are
			// allowed, and the index returned is where the new entry landed.
			return List.Add(value);
		}

		/// <summary>
		/// Copies the elements of an array of <see cref="FieldDefinition"/> types to the end of the collection.
		/// </summary>
		/// <param name="value">
		/// An array of <see cref="FieldDefinition"/> types containing the elements to add to the collection.
		/// </param>
		/// <remarks>
		/// If the collection already contains elements, the elements of <paramref name="value"/> are added to the end of the collection.
		/// </remarks>
		public void AddRange(FieldDefinition[] value) 
		{
			// A null array throws NullReferenceException. A null element throws partway through,
			// and the items added before it stay in the collection.
			for (int i = 0; ((i) < (value.Length)); i = ((i) + (1))) 
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Copies the elements of an array of <see cref="FieldDefinitionCollection"/> types to the end of the collection.
		/// </summary>
		/// <param name="value">
		/// An <see cref="FieldDefinitionCollection"/> containing the <see cref="FieldDefinition"/> type objects to add to the collection.
		/// </param>
		/// <remarks>
		/// If the collection already contains elements, the elements of <paramref name="value"/> are added to the end of the collection.
		/// </remarks>
		public void AddRange(FieldDefinitionCollection value) 
		{
			for (int i = 0; ((int)(i)) < value.Count; i = ((int)(i)) + 1) 
			{
				this.Add(value[i]);
			}
		}


		/// <summary>
		/// Determines whether the <see cref="FieldDefinition"/> with the specified value is in the collection.
		/// </summary>
		/// <param name="value">The <see cref="FieldDefinition"/> to locate in the collection.</param>
		/// <returns>
		/// <b>True</b> if the <see cref="FieldDefinition"/> with the specified value is in the collection; otherwise, <b>false</b>.
		/// </returns>
		public bool Contains(FieldDefinition value) 
		{
			// Contains and IndexOf match by Equals and accept null without throwing.
			return List.Contains(value);
		}

        /// <summary>
        ///  Copies the <see cref="FieldDefinition"/> collection values to a one-dimensional <see cref="System.Array"/> instance at the specified index.
        /// </summary>
        /// <param name="array">
        /// A one-dimensional <see cref="System.Array"/> instance that is the destination of the <see cref="FieldDefinition"/> values copied.
        /// The <see cref="System.Array"/> must have zero-based indexing.
        /// </param>
        /// <param name="index">The zero-based index in the array at which copying begins.</param>
        /// <exception cref="ArgumentNullException"> <paramref name="array"/> is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentOutOfRangeException"> <paramref name="index"/> is outside the valid range of indexes for the array.</exception>
        /// <exception cref="ArgumentException"><para><paramref name="array"/> is multidimensional.</para> 
        /// <para>-or-</para> 
        /// <para>The number of elements in the collection is greater than the available space between the index of the first element to copy and the end of the array.</para></exception>
        public void CopyTo(FieldDefinition[] array, int index) 
		{
			((System.Collections.ICollection)(List)).CopyTo(array, index);
		}


		/// <summary>
		/// Returns the index of the <see cref="FieldDefinition"/> with the specified value in the collection.
		/// </summary>
		/// <param name="value">The <see cref="FieldDefinition"/> to locate in the collection.</param>
		/// <returns>
		/// The zero-based index of the entry of the <see cref="FieldDefinition"/> with the specified value in the collection.
		/// If the <see cref="FieldDefinition"/> with the specified value is not found, the return value is -1.
		/// </returns>
		public int IndexOf(FieldDefinition value) 
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index with a specified value.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The <see cref="FieldDefinition"/> to insert to the collection.</param>
		public void Insert(int index, FieldDefinition value) 
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the <see cref="FieldDefinitionCollection"/>.
		/// </summary>
		/// <returns><see cref="FieldDefinitionEnumerator"/> of the <see cref="FieldDefinitionCollection"/>.</returns>
		public new FieldDefinitionEnumerator GetEnumerator() 
		{
			// new hides CollectionBase.GetEnumerator, so foreach over this type gets typed items.
			// Code holding the collection as IEnumerable or CollectionBase still gets the untyped
			// enumerator.
			return new FieldDefinitionEnumerator(this);
		}

		/// <summary>
		/// Removes an instance of <see cref="FieldDefinition"/> with the specified value from the collection.
		/// </summary>
		/// <param name="value">The <see cref="FieldDefinition"/> with the specified value to remove from the collection.</param>
		public void Remove(FieldDefinition value) 
		{
			// Only the first matching entry is removed. A value that is not in the collection
			// makes CollectionBase throw ArgumentException.
			List.Remove(value);
		}

		#endregion

		#region FieldDefinitionEnumerator
		/// <summary>
		/// Enumerator for the <see cref="FieldDefinition"/>.
		/// </summary>
		public class FieldDefinitionEnumerator : System.Collections.IEnumerator 
		{
			System.Collections.IEnumerator baseEnumerator;
			System.Collections.IEnumerable temp;

			#region constructor
			/// <summary>
			/// Instantiates a new instance of the <see cref="FieldDefinitionEnumerator"/> class.
			/// </summary>
			public FieldDefinitionEnumerator(FieldDefinitionCollection mappings)
			{
				// The cast to IEnumerable is needed. Calling GetEnumerator on the collection
				// directly would reach the hiding method, which creates this enumerator again and
				// recurses without end.
				temp=(IEnumerable)(mappings);
				this.baseEnumerator = temp.GetEnumerator();
			}
			#endregion

			#region Properties
			/// <summary>
			/// Gets the item of the current collection.
			/// </summary>
			/// <returns>The current item of the collection.</returns>
			public FieldDefinition Current 
			{
				get 
				{
					return ((FieldDefinition)(this.baseEnumerator.Current));
				}
			}

			object System.Collections.IEnumerator.Current 
			{
				get 
				{
					return baseEnumerator.Current;
				}
			}
			#endregion

			#region Methods
			public bool MoveNext() {
				// Moving on after the collection has been changed throws
				// InvalidOperationException, as the underlying ArrayList enumerator does.
				return this.baseEnumerator.MoveNext();
			}

			/// <summary>
			/// The explicit interface members serve calls made through IEnumerator. They forward to
			/// the same base enumerator as the public members, so both paths share one position.
			/// </summary>
			bool System.Collections.IEnumerator.MoveNext() 
			{
				return baseEnumerator.MoveNext();
			}
			public void Reset() 
			{
				this.baseEnumerator.Reset();
			}

			void System.Collections.IEnumerator.Reset() 
			{
				baseEnumerator.Reset();
			}
			#endregion
		}
		#endregion

	}
	#endregion

	/// <summary>
	/// Button used as the drop-down button, which cannot take the focus.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false),
	 System.ComponentModel.ToolboxItem(false)]
	public class DropButton : System.Windows.Forms.Button
	{
		public DropButton() 
		{
			// Because the button cannot be selected, clicking it leaves the focus on the control
			// that already had it.
			SetStyle(	ControlStyles.Selectable, false);
		}
	}
}
