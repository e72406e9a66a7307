/*
 * Event data that carries one value of type T to the handlers.
 */
using System;

namespace GalviDex.Base
{
    public class ValueEventArgs<T> : EventArgs
    {
        public T Value { get; private set; }

        public ValueEventArgs(T value)
        {
            Value = value;
        }
    }
}
