/*
 * Draws random members of an enum type that is passed in as a runtime Type. Each constructor
 * checks that the type is a non-null enum, then binds a random source. The source is a fresh
 * unseeded Random, a seeded Random that repeats the same picks for the same seed, or a
 * caller-supplied Random whose draws advance the caller's own sequence.
 */
using System;

namespace UnitRacer.Generators
{
    public class EnumRandom
    {
        private readonly Type _enumType;
        private readonly Random _rand;

        public EnumRandom(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(String.Format("The specified type ({0}) is not an enum.", enumType));
            }

            _enumType = enumType;
            _rand = new Random();
        }

        public EnumRandom(Type enumType, int seed)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(String.Format("The specified type ({0}) is not an enum.", enumType));
            }

            _enumType = enumType;
            _rand = new Random(seed);
        }

        public EnumRandom(Type enumType, Random random)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(String.Format("The specified type ({0}) is not an enum.", enumType));
            }
            if (random == null)
            {
                throw new ArgumentNullException("random");
            }

            _enumType = enumType;
            _rand = random;
        }

        /// <summary>
        /// Picks one declared name with equal chance and parses it back to its value, so a value
        /// declared under two names comes up twice as often. For an enum with no members,
        /// Random.Next(0) returns 0 and the indexing throws IndexOutOfRangeException.
        /// </summary>
        public Enum Next()
        {
            string[] names = Enum.GetNames(_enumType);
            string name = names[_rand.Next(names.Length)];
            Enum result = (Enum) Enum.Parse(_enumType, name);
            return result;
        }
    }
}
