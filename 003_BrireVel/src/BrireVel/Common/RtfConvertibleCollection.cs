using System;
using System.Collections;

namespace BrireVel.Common
{
	/// <summary>
	/// A strongly-typed collection of IRtfConvertible objects.
	/// </summary>
	public class RtfConvertibleCollection : CollectionBase
	{
		public RtfConvertibleCollection()
		{
		}

		/// <summary>
		/// Adds an instance of type RtfConvertible to the end of this RtfConvertibleCollection.
		/// </summary>
		///<param name="value"> 
		/// The RtfConvertible to be added to the end of this RtfConvertibleCollection.
		///</param>
		public void Add(IRtfConvertible value) 
		{ 
			if (value == null) 
			{
				throw new ArgumentNullException("value"); 
			}
			List.Add(value); 
		}

        /// <summary>
        /// Adds the elements of a RtfConvertibleCollection to the end of this RtfConvertibleCollection.
        /// </summary>
        ///<param name="values"> 
        /// The RtfConvertibleCollection whose elements are to be added to the end of this RtfConvertibleCollection.
        ///</param>
        public void AddRange(RtfConvertibleCollection values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            // Each element goes through Add, so a null element throws after the earlier ones have
            // already been added.
            foreach (IRtfConvertible value in values)
            {
                this.Add(value);
            }
        }

        /// <summary>
        /// Adds the elements of a RtfConvertible[] to the end of this RtfConvertibleCollection.
        /// </summary>
        ///<param name="values"> 
        /// The RtfConvertible[] whose elements are to be added to the end of this RtfConvertibleCollection.
        ///</param>
        public void AddRange(IRtfConvertible[] values)
		{
			foreach (IRtfConvertible value in values) 
			{
				// A null element stops the loop, and the elements before it stay added.
				this.Add(value);
			}
		}

		/// <summary>
		/// Determines whether a specfic RtfConvertible value is in this RtfConvertibleCollection.
		/// </summary>
		///<param name="value"> 
		/// The RtfConvertible value to locate in this RtfConvertibleCollection.
		///</param>
		/// <returns>
		/// true if value is found in this RtfConvertibleCollection; 
		/// false otherwise.
		/// </returns>
		public bool Contains(IRtfConvertible value) 
		{
			foreach (IRtfConvertible element in this.List)
			{
				// This is a reference comparison, while IndexOf and Remove go through the list and
				// match by Equals.
				if (element == value)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes a member from this RtfConvertibleCollection.
		/// </summary>
		/// <exception cref="ArgumentNullException">
		/// If value is null.
		/// </exception>
		///<param name="value"> 
		/// The RtfConvertible value to remove from this RtfConvertibleCollection.
		///</param>
		public void Remove(IRtfConvertible value) 
		{ 
			if (value == null) 
			{
				throw new ArgumentNullException("value"); 
			}
			// Going through List raises CollectionBase's remove hooks, and a value that is not
			// present raises ArgumentException.
			List.Remove(value); 
		}

		/// <summary>
		/// Inserts an element into the RtfConvertibleCollection at the specified index
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="value">The RtfConvertible to insert.</param>
		public void Insert(int index, IRtfConvertible value) 
		{ 
			if (value == null) 
			{
				throw new ArgumentNullException("value"); 
			}
			// Index may range from 0 to Count inclusive, and Count appends at the end.
			List.Insert(index, value); 
		}

		/// <summary>
		/// Gets or sets the element at the given index in this RtfConvertibleCollection.
		/// </summary>
		public IRtfConvertible this[int index] 
		{ 
			// Elements that are not IRtfConvertible come back as null instead of throwing.
			get { return List[index] as IRtfConvertible; } 
			set { List[index] = value; } 
		}

		/// <summary>
		/// Copies the entire RtfConvertibleCollection to a one-dimensional 
		/// IRtfConvertible array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional IRtfConvertible array to copy to.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(IRtfConvertible[] array, int index) 
		{ 
			// The target array needs room for Count elements starting at index.
			this.InnerList.CopyTo(array, index); 
		}

		/// <summary>
		/// Returns the index of a RtfConvertible object in the RtfConvertibleCollection. Returns -1 if the 
		/// value is not found in the RtfConvertibleCollection.
		/// </summary>
		/// <param name="value">The IRtfConvertible value to locate in the RtfConvertibleCollection.</param>
		/// <returns>
		/// The index of the IRtfConvertible object if found in the RtfConvertibleCollection; otherwise, -1.
		/// </returns>
		public int IndexOf(IRtfConvertible value) 
		{ 
			// This searches the inner list directly, so a null value simply yields -1.
			return(this.InnerList.IndexOf(value)); 
		}
	}
}
