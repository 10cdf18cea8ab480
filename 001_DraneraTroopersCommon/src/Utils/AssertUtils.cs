/*
 * Argument-checking helpers that throw when a precondition fails, so callers can validate each
 * input in one line. Most checks first run NotNull on their inputs, so a null input shows up as
 * ArgumentNullException before the real test. Membership, type and sequence failures throw
 * ArgumentException, and range failures throw ArgumentOutOfRangeException. The pairwise
 * comparisons Less, LessOrEqual and GreaterOrEqual throw InvalidOperationException instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Dranera.Troopers.Common.Utils
{
    public static class AssertUtils
    {
        /// <summary>
        /// The name is checked before the argument, so a null name throws for "argumentName" even
        /// when the argument is set. A boxed value type is never null, so for value types the
        /// argument check always passes.
        /// </summary>
        public static void NotNull(object argument, string argumentName)
        {
            if (argumentName == null)
            {
                throw new ArgumentNullException("argumentName");
            }

            if (argument == null)
            {
                throw new ArgumentNullException(argumentName, string.Format("Argument '{0}' can't be null.", argumentName));
            }
        }

        /// <summary>
        /// Null throws ArgumentNullException through NotNull, and "" throws ArgumentException. A
        /// whitespace-only string such as " " has length 1 and passes.
        /// </summary>
        public static void NotEmpty(string argument, string argumentName)
        {
            NotNull(argument, argumentName);

            if (argument.Length == 0)
            {
                throw new ArgumentException(string.Format("Argument '{0}' can't be empty.", argumentName), argumentName);
            }
        }

        /// <summary>
        /// Uses the fixed message "Invalid value of argument". The condition is evaluated before
        /// the call, so this cannot guard an expression that itself throws, such as a member access
        /// on a null value.
        /// </summary>
        public static void IsValidArg(bool condition, string argumentName)
        {
            IsValidArg(condition, argumentName, "Invalid value of argument");
        }

        public static void IsValidArg(bool condition, string argumentName, string errorMessage)
        {
            if (!condition)
            {
                throw new ArgumentException(errorMessage, argumentName);
            }
        }

        /// <summary>
        /// Membership goes through IList.Contains, which uses the element's Equals. A missing
        /// element throws ArgumentException without a parameter name.
        /// </summary>
        public static void Contains<T>(T element, IList<T> list)
        {
            NotNull(element, "element");
            NotNull(list, "list");

            if (!list.Contains(element))
            {
                throw new ArgumentException("The item doesn't exist in the list.");
            }
        }

        /// <summary>
        /// The inverse of Contains: it throws when an equal element is already present. Calling it
        /// before an add keeps the list free of duplicates.
        /// </summary>
        public static void DoesNotContain<T>(T element, IList<T> list)
        {
            NotNull(element, "element");
            NotNull(list, "list");

            if (list.Contains(element))
            {
                throw new ArgumentException("The item already exists in the list.");
            }
        }

        /// <summary>
        /// IsSubclassOf is strict. Passing the same type twice throws, and an interface given as
        /// parentType never matches, so implementing an interface does not pass this check.
        /// </summary>
        public static void InheritedFrom(Type typeToCheck, Type parentType)
        {
            NotNull(typeToCheck, "typeToCheck");
            NotNull(parentType, "parentType");

            if (!typeToCheck.IsSubclassOf(parentType))
            {
                throw  new ArgumentException(string.Format("Type {0} should be inherited from {1} type.", typeToCheck.Name, parentType.Name));
            }
        }

        /// <summary>
        /// Unlike InheritedFrom, this accepts the exact type and implemented interfaces, because
        /// Type.IsInstanceOfType tests whether the value's runtime type is assignable. A null value
        /// throws ArgumentNullException under the given name.
        /// </summary>
        public static void IsInstanceOfType(object value, Type expectedType, string name)
        {
            NotNull(value, name);
            NotNull(expectedType, "expectedType");

            if (!expectedType.IsInstanceOfType(value))
            {
                throw new ArgumentException(
                    string.Format("The argument must be of type {0}.", expectedType.Name), 
                    name);
            }
        }

        /// <summary>
        /// Requires exact Type equality, so a derived type compared with its base fails, unlike
        /// IsInstanceOfType.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1011:ConsiderPassingBaseTypesAsParameters",
            Justification = "Reviewed.")]
        public static void EqualTypes(Type typeA, Type typeB)
        {
            NotNull(typeA, "typeA");
            NotNull(typeB, "typeB");

            if (typeA != typeB)
            {
                throw new ArgumentException(
                    string.Format("The Types should be the same. {0} != {1}", 
                        typeA.Name, 
                        typeB.Name));
            }
        }

        /// <summary>
        /// The bounds are inclusive: with min 1 and max 5, values 1 and 5 pass and 6 throws
        /// ArgumentOutOfRangeException. Reversed bounds fail earlier, in LessOrEqual, with
        /// InvalidOperationException.
        /// </summary>
        public static void InRange<T>(T value, string name, T min, T max)
            where T : IComparable<T>
        {
            NotNull(value, name);
            NotNull(min, "min");
            NotNull(max, "max");
            LessOrEqual(min, "min", max, "max");

            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    string.Format("The argument value must be in range [{0}, {1}].", min, max));
            }
        }

        /// <summary>
        /// The bounds are exclusive and min must be strictly below max. With min 1 and max 5 only 2
        /// to 4 pass for ints; with min 1 and max 2 no int can pass.
        /// </summary>
        public static void InRangeExclusive<T>(T value, string name, T min, T max)
            where T : IComparable<T>
        {
            NotNull(value, name);
            NotNull(min, "min");
            NotNull(max, "max");
            Less(min, "min", max, "max");

            if (value.CompareTo(min) <= 0 || value.CompareTo(max) >= 0)
            {
                throw new ArgumentOutOfRangeException(
                    name,
                    string.Format("The argument value must be in range ({0}, {1}).", min, max));
            }
        }

        /// <summary>
        /// Throws when value1 &gt;= value2, so equal values fail.
        /// </summary>
        public static void Less<T>(T value1, string name1, T value2, string name2)
            where T : IComparable<T>
        {
            NotNull(value1, name1);
            NotNull(value2, name2);

            if (value1.CompareTo(value2) >= 0)
            {
                throw new InvalidOperationException(string.Format(
                    "The {0} value must be less than the {1} value.", name1, name2));
            }
        }

        /// <summary>
        /// Equal values pass; only value1 &gt; value2 throws.
        /// </summary>
        public static void LessOrEqual<T>(T value1, string name1, T value2, string name2)
            where T : IComparable<T>
        {
            NotNull(value1, name1);
            NotNull(value2, name2);

            if (value1.CompareTo(value2) > 0)
            {
                throw new InvalidOperationException(string.Format(
                    "The {0} value must be less than or equal to the {1} value.", name1, name2));
            }
        }

        /// <summary>
        /// Equal values pass; only value1 &lt; value2 throws.
        /// </summary>
        public static void GreaterOrEqual<T>(T value1, string name1, T value2, string name2)
            where T : IComparable<T>
        {
            NotNull(value1, name1);
            NotNull(value2, name2);

            if (value1.CompareTo(value2) < 0)
            {
                throw new InvalidOperationException(string.Format(
                    "The {0} value must be greater than or equal to the {1} value.", name1, name2));
            }
        }

        /// <summary>
        /// Enumerable.SequenceEqual compares the items pairwise in order with the delegate and
        /// reports false when the lengths differ. It calls only Equals, so the comparer's
        /// GetHashCode is never reached here.
        /// </summary>
        public static void SequencesEqual<T>(IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> comparer)
        {
            NotNull(first, "first");
            NotNull(second, "second");
            NotNull(comparer, "comparer");

            if (!first.SequenceEqual(second, new DelegateComparer<T>(comparer)))
            {
                throw new ArgumentException(string.Format("The sequences are not equal."));
            }
        }
        
        /// <summary>
        /// Adapts a delegate to IEqualityComparer. GetHashCode throws NotSupportedException, so use
        /// this only with APIs that compare by Equals alone, never with hash-based ones such as
        /// Dictionary, HashSet or Distinct.
        /// </summary>
        private class DelegateComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> comparer;

            public DelegateComparer(Func<T, T, bool> comparer)
            {
                AssertUtils.NotNull(comparer, "comparer");

                this.comparer = comparer;
            }

            public bool Equals(T x, T y)
            {
                return this.comparer(x, y);
            }

            public int GetHashCode(T obj)
            {
                throw new NotSupportedException();
            }
        }
    }
}
