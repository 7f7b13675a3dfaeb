using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LinqToVisualTree
{
    /// <summary>
    /// VisualTree Adapter
    /// </summary>
    public class VisualTreeAdapter : ILinqTree<DependencyObject>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTreeAdapter"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public VisualTreeAdapter(DependencyObject item)
        {
            // Stores the element as given; Children and Parent query the live visual tree on every
            // call.
            _item = item;
        }

        #region Implementation of ILinqTree<DependencyObject>

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DependencyObject> Children()
        {
            // Children is an iterator, so the child count is read when enumeration starts, not
            // when Children() is called.
            int childrenCount = VisualTreeHelper.GetChildrenCount(_item);
            for (int i = 0; i < childrenCount; i++)
            {
                yield return VisualTreeHelper.GetChild(_item, i);
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value></value>
        public DependencyObject Parent
        {
            // Null for an element with no visual parent, such as the tree root.
            get { return VisualTreeHelper.GetParent(_item); }
        }

        #endregion
        private DependencyObject _item;
    }
}
