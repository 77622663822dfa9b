using System.Collections.Generic;
using EZData;

namespace ObjectPoolingScroll
{
    /// <summary>
    /// The props the pooled rows are bound to, one a data item. A row shows the prop of the index it
    /// stands at, and the prop is filled from the data when that index comes into view.
    /// </summary>
    public abstract class OpsAbstractDataPickerUi<T> : Context where T : Context
    {
        private readonly List<T> mPropList = new List<T>();

        public List<T> PropList
        {
            get { return mPropList; }
        }

        abstract protected T InstantiateCollectionTarget();

        public void Resize(int tCount)
        {
            while (mPropList.Count < tCount)
            {
                mPropList.Add(InstantiateCollectionTarget());
            }
        }
    }
}
