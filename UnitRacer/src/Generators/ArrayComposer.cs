/*
 * Builds arrays of a set length whose elements come from a generator function, casting each
 * produced object to the element type. The length and the generator are checked on construction
 * and on every later assignment.
 */
using System;

namespace UnitRacer.Generators
{
    public class ArrayComposer<T>
    {
        public static ArrayComposer<U> For<U>(int size, Func<object> rand)
        {
            var result = new ArrayComposer<U>(size, rand);
            return result;
        }

        /// <summary>
        /// A Func&lt;string&gt; is accepted where a Func&lt;object&gt; is expected, through
        /// delegate covariance.
        /// </summary>
        public static ArrayComposer<U> For<U>(int size, Func<string> rand)
        {
            var result = new ArrayComposer<U>(size, rand);
            return result;
        }

        public Func<object> Rand
        {
            get { return _rand; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                _rand = value;
            }
        }

        public int Size
        {
            get { return _size; }
            set 
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", value, "Size prescribed for arrays must not be negative.");

                _size = value; 
            }
        }

        public ArrayComposer(int size, Func<object> rand)
        {
            if(size < 0)
                throw new ArgumentOutOfRangeException("size", size, "Size prescribed for arrays must not be negative.");

            if (rand == null)
                throw new ArgumentNullException("rand");

            Rand = rand;
            Size = size;
        }

        /// <summary>
        /// Each call allocates a new array and calls the generator once per slot; a size of 0 gives
        /// an empty array, and a value not of type T throws at the cast.
        /// </summary>
        public T[] GetNext()
        {
            var result = new T[_size];

            for (int i = 0; i < _size; i++)
            {
                T value = (T)_rand();
                result[i] = value;
            }

            return result;
        }

        private Func<object> _rand;
        private int _size;
    }
}
