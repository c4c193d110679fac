/*
 * Builds random strings whose characters are each drawn independently and uniformly from a
 * character set, which starts as the 64 base64 symbols. Length and CharSet can be changed between
 * calls to Next, and each change applies to the next string. The constructors differ only in where
 * the Random comes from: a fresh one, a seeded one for repeatable output, or one shared with the
 * caller.
 */
using System;
using System.Linq;
using UnitRacer.Utils.Collections;

namespace UnitRacer.Generators
{
    public class StringRandom
    {
        public static readonly char[] CHARSET_BASE64 =
            "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/".ToArray();

        private readonly Random _rand;
        private int _length;

        /// <summary>
        /// Holds a reference to the shared static array, not a copy, so a write to an element of
        /// either CharSet or CHARSET_BASE64 shows up in both.
        /// </summary>
        private char[] _charSet = CHARSET_BASE64;

        public char[] CharSet
        {
            get { return _charSet; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (value.IsEmpty())
                {
                    throw new ArgumentException("Charset cannot be empty.");
                }
                _charSet = value;
            }
        }

        public int Length
        {
            get { return _length; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "Length cannot be negative.");
                }
                _length = value;
            }
        }

        public StringRandom(int length)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length, "Length cannot be negative.");
            }

            _length = length;
            _rand = new Random();
        }

        public StringRandom(int length, int seed)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length, "Length cannot be negative.");
            }

            _length = length;
            _rand = new Random(seed);
        }

        public StringRandom(int length, Random rand)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length", length, "Length cannot be negative.");
            }
            if (rand == null)
            {
                throw new ArgumentNullException("rand");
            }

            _length = length;
            _rand = rand;
        }

        /// <summary>
        /// Makes one draw per position over the current CharSet, so Length 3 takes three draws and
        /// Length 0 yields an empty string. A character listed twice in the set is twice as likely
        /// to appear.
        /// </summary>
        public string Next()
        {
            var chars = new char[_length];

            for (int i = 0; i < _length; i++)
            {
                int pos = _rand.Next(CharSet.Length);
                char c = CharSet[pos];
                chars[i] = c;
            }

            string result = new string(chars);
            return result;
        }
    }
}
