/*
 * Keeps an ordered, serializable list of MailMergeParameter objects on top of CollectionBase, with
 * typed add, insert, remove, lookup and copy methods. Adds, inserts, removes and indexer sets go
 * through List, so CollectionBase's change hooks run, while CopyTo and IndexOf read InnerList
 * directly. Parameters can also be looked up by name, which returns the first match.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BrireVel.Common.MailMerge
{
    [Serializable()]
    public class MailMergeParameterCollection : CollectionBase
    {
        public MailMergeParameterCollection() { }

        #region Public methods
        public void Add(MailMergeParameter value)
        {
            if (value == null)
                throw new System.ArgumentNullException("value");
            List.Add(value);
        }
        public void AddRange(MailMergeParameterCollection values)
        {
            if (values == null)
                throw new System.ArgumentNullException("values");
            foreach (MailMergeParameter value in values)
            {
                Add(value);
            }
        }
        /// <summary>
        /// Unlike the collection overload, a null array is ignored rather than rejected; a null
        /// element still throws from Add partway through, leaving the earlier elements added.
        /// </summary>
        public void AddRange(MailMergeParameter[] values)
        {
            if (values == null)
                return;
            foreach (MailMergeParameter value in values)
            {
                Add(value);
            }
        }
        /// <summary>
        /// Compares each item with the == operator instead of delegating to List.Contains.
        /// </summary>
        public bool Contains(MailMergeParameter value)
        {
            foreach (MailMergeParameter item in List)
            {
                if (item == value)
                    return true;
            }
            return false;
        }
        public void Remove(MailMergeParameter value)
        {
            if (value == null)
                throw new System.ArgumentNullException("value");
            List.Remove(value);
        }
        public void Insert(int index, MailMergeParameter value)
        {
            if (value == null)
                throw new System.ArgumentNullException("value");
            List.Insert(index, value);
        }
        public MailMergeParameter this[int index]
        {
            get
            {
                return (List[index] as MailMergeParameter);
            }
            // Unlike Add and Insert, the setter does no null check before storing the value.
            set
            {
                List[index] = value;
            }
        }
        public MailMergeParameter this[string name]
        {
            get
            {
                return FindByName(name);
            }
        }
        /// <summary>
        /// Scans in list order and returns the first parameter whose Name compares equal to name,
        /// or null when none does; the string indexer relies on this.
        /// </summary>
        public MailMergeParameter FindByName(string name)
        {
            foreach (MailMergeParameter item in List)
            {
                if (item.Name.CompareTo(name) == 0)
                    return item;
            }
            return null;
        }
        public void CopyTo(MailMergeParameter[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }
        public int IndexOf(MailMergeParameter value)
        {
            return InnerList.IndexOf(value);
        }
        /// <summary>
        /// The new list holds the same parameter objects, so editing a parameter through the clone
        /// changes it here too; only adding or removing is independent.
        /// </summary>
        public MailMergeParameterCollection Clone()
        {
            MailMergeParameterCollection c = new MailMergeParameterCollection();
            for (int i = 0; i < Count; i++)
                c.Add(this[i]);
            return c;
        }
        #endregion
    }
}
