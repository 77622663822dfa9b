using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

namespace ObjectPoolingScroll
{
    /// <summary>
    /// The cycler: a fixed set of rows under a scroll view, each moved to the index it stands at and
    /// bound to that index's prop while the player scrolls. Row i of the first visible index t shows
    /// index t + i, laid out itemHeight apart from the top.
    /// </summary>
    public abstract class OpsAbstractDataPickerViewModel<T> : MonoBehaviour where T : Context
    {
        public UIScrollView scrollView;
        public NguiItemDataContext[] items;
        public float itemHeight = 100f;

        [NonSerialized]
        public OpsAbstractDataPicker<T> Picker;

        private OpsAbstractDataPickerUi<T> mContext;
        private int mTopIndex = -1;
        // The data count at which the end was last reported, so each page is asked for once.
        private int mReachedCount = -1;

        public List<T> OrderedDataList
        {
            get { return Picker.DataList; }
        }

        public List<T> PropList
        {
            get { return mContext.PropList; }
        }

        void Awake()
        {
            mContext = InstantiateContext();
        }

        abstract public OpsAbstractDataPickerUi<T> InstantiateContext();

        abstract public void RefreshProp(int index);

        virtual public void ReachedToLastData()
        {
        }

        /// <summary>
        /// Back to the top of the list, with the end not yet reported.
        /// </summary>
        public void InitializeScroll()
        {
            mReachedCount = -1;
            scrollView.ResetPosition();
            RefreshAll();
        }

        /// <summary>
        /// Fills the rows in view again from the data, after the data was added to or changed.
        /// </summary>
        public void RefreshAll()
        {
            mContext.Resize(OrderedDataList.Count);
            mTopIndex = -1;
            LateUpdate();
        }

        void LateUpdate()
        {
            int count = OrderedDataList.Count;
            int top = Mathf.Clamp(Mathf.FloorToInt(scrollView.transform.localPosition.y / itemHeight), 0, Mathf.Max(0, count - items.Length));
            if (top == mTopIndex)
            {
                return;
            }
            mTopIndex = top;
            for (int i = 0; i < items.Length; i++)
            {
                int index = top + i;
                items[i].gameObject.SetActive(index < count);
                if (index >= count)
                {
                    continue;
                }
                RefreshProp(index);
                items[i].transform.localPosition = new Vector3(0f, -itemHeight * index, 0f);
                items[i].SetIndex(index);
                items[i].SetContext(PropList[index]);
            }
            if (count > 0 && top + items.Length >= count && count != mReachedCount)
            {
                mReachedCount = count;
                ReachedToLastData();
            }
        }
    }
}
