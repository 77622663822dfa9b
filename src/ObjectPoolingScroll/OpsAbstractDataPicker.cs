using System.Collections.Generic;
using EZData;
using UnityEngine;

namespace ObjectPoolingScroll
{
    /// <summary>
    /// Holds every data item of a pooled list. The cycler shows them through a few reused rows.
    /// </summary>
    public abstract class OpsAbstractDataPicker<T> : MonoBehaviour where T : Context
    {
        public OpsAbstractDataPickerViewModel<T> Cycler;

        private readonly List<T> mDataList = new List<T>();

        public List<T> DataList
        {
            get { return mDataList; }
        }

        void Awake()
        {
            Cycler.Picker = this;
        }

        /// <summary>
        /// Appends to what is held, so a list can be filled page by page.
        /// </summary>
        public void AddData(List<T> tList)
        {
            mDataList.AddRange(tList);
            Cycler.RefreshAll();
        }
    }
}
