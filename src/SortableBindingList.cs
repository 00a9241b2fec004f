/*
 * Sorts the list in place by one property's values, so a grid bound to it can sort its rows.
 * ApplySortCore reorders the backing list and records the property and direction that the three
 * sort-state properties report. It then raises a Reset so bound controls redraw every row.
 * RemoveSortCore clears that state without reordering anything.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace telbeRex
{
    /// <summary>
    /// A binding list that a grid sorts by the property of the column whose header is clicked,
    /// ascending or descending.
    /// </summary>
    class SortableBindingList<T> : BindingList<T>
    {
        /// <summary>
        /// Set only by ApplySortCore and RemoveSortCore, and read back through the Core properties
        /// below.
        /// </summary>
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return sortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // The cast holds only while the list wraps a List<T>, as the parameterless constructor
            // makes.
            List<T> items = (List<T>)Items;
            items.Sort(delegate(T x, T y)
            {
                // Null sorts before any value, so Ratings 40, null, 60 ascending give null, 40,
                // 60. List.Sort is unstable, so equal values may swap.
                int result = Comparer<object>.Default.Compare(property.GetValue(x), property.GetValue(y));
                return direction == ListSortDirection.Ascending ? result : -result;
            });
            isSorted = true;
            sortProperty = property;
            sortDirection = direction;
            // A Reset with index -1 makes a bound grid rebuild all rows, since any position may
            // have changed.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Forgets the sort; the items keep their present order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            // sortDirection keeps its last value.
            isSorted = false;
            sortProperty = null;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
    }
}
