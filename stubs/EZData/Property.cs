// Stand-in for NData's EZData.Property and Property<T> (the NData library is not here): a value that
// tells its bindings when it really changes.
using System;
using System.Collections.Generic;

namespace EZData
{
    public abstract class Property
    {
        public event Action OnChange;

        protected void NotifyChange()
        {
            if (OnChange != null) OnChange();
        }

        // For the bindings that take a property of any type (text, numbers).
        internal abstract Type ValueType { get; }
        internal abstract object GetObjectValue();
        internal abstract void SetObjectValue(object value);
    }

    public class Property<T> : Property
    {
        private T _value;

        public Property() { }

        public Property(T value) { _value = value; }

        public T GetValue() { return _value; }

        public void SetValue(T value)
        {
            if (EqualityComparer<T>.Default.Equals(_value, value)) return;
            _value = value;
            NotifyChange();
        }

        internal override Type ValueType { get { return typeof(T); } }

        internal override object GetObjectValue() { return _value; }

        internal override void SetObjectValue(object value) { SetValue((T)value); }
    }
}
