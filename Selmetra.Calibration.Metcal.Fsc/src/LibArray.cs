/*
 * Holds a named object array, either sized and empty or filled by copying a given array in
 * enumeration order; UpdObj overwrites the target's elements from index 0 onward.
 */
using System;

namespace Selmetra.Calibration.Metcal.Fsc
{
    public class LibArray
    {
        public string name;
        public Object[] obj;
        public Array typeObjs;
        public Type intPtrType;

        public LibArray(string arrayName, int arraySize)
        {
            name = arrayName;
            obj = new Object[arraySize];
        }

        /// <summary>
        /// A multidimensional array is flattened: Length counts every element and foreach visits
        /// them in row-major order, so a 2x3 array gives six entries.
        /// </summary>
        public LibArray(string arrayName, Array arrayObj)
        {
            name = arrayName;
            obj = new Object[arrayObj.Length];
            int i = 0;
            foreach (Object obj in arrayObj)
            {
                this.obj[i++] = obj;
            }
        }
        /// <summary>
        /// Writes into libObj, not this instance; more values than libObj.obj holds throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void UpdObj(ref LibArray libObj, Array values)
        {
            int i = 0;
            foreach (Object value in values)
            {
                libObj.obj[i++] = value;
            }
        }
    }
}
