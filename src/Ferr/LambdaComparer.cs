/*
 * Adapts a comparison delegate to IComparer<T>: Compare just forwards both arguments to the stored
 * function.
 */
using System;
using System.Collections.Generic;

namespace Ferr
{
    public class LambdaComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> func;

        public LambdaComparer(Func<T, T, int> comparerFunc)
        {
            this.func = comparerFunc;
        }

        public int Compare(T x, T y)
        {
            return this.func(x, y);
        }
    }
}
