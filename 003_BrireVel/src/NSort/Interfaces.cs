/*
 * Declares a sorter over any IList, plus operations that swap or assign list elements by index.
 */
using System.Collections;

namespace NSort
{
    public interface ISorter
    {
        void Sort(IList list);
    }

    public interface ISwap
    {
        void Swap(IList array, int left, int right);
        void Set(IList array, int left, int right);
        void Set(IList array, int left, object obj);
    }
}
