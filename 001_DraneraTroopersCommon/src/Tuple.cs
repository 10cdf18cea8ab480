/*
 * Two sealed, immutable tuple types with value equality: elements are compared and hashed through
 * EqualityComparer.Default for their types. The private static Equals handles both references
 * being the same or null before comparing elements, and the public Equals overloads funnel into
 * it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Declared inside Dranera.Troopers.Common, so within this namespace the name Tuple resolves
    /// here rather than to System.Tuple.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification="Reviewed")]
    public sealed class Tuple<T1, T2, T3> : IEquatable<Tuple<T1, T2, T3>> {

        public Tuple(T1 first, T2 second, T3 third) {
            First = first;
            Second = second;
            Third = third;
        }

        public T1 First { get; }

        public T2 Second { get; }

        public T3 Third { get; }

        public override int GetHashCode() {
            // Hash is ((527 + h1) * 31 + h2) * 31 + h3, where 527 is 17 * 31; e.g. element hashes
            // 1, 2, 3 give 507473.
            return (((unchecked(17*31) + FirstComparer.GetHashCode(First))*31 + SecondComparer.GetHashCode(Second)) * 31) + ThirdComparer.GetHashCode(Third);
        }

        public override bool Equals(object obj) {
            // A non-tuple or a differently typed obj becomes null, which compares unequal to this.
            return Equals(this, obj as Tuple<T1, T2, T3>);
        }

        public override string ToString()
        {
            // Example output: "<1, a, True>".
            return string.Format("<{0}, {1}, {2}>", First, Second, Third);
        }

        public bool Equals(Tuple<T1, T2, T3> other)
        {
            return Equals(this, other);
        }

        private static bool Equals(Tuple<T1, T2, T3> a, Tuple<T1, T2, T3> b) {

            // No == operator is defined here, so this is a reference check; it also returns true
            // when both are null.
            if (a == b) {
                return true;
            }

            if (a == null) {
                return b == null;
            }

            if (b == null) {
                return false;
            }

            return FirstComparer.Equals(a.First, b.First)
                && SecondComparer.Equals(a.Second, b.Second)
                && ThirdComparer.Equals(a.Third, b.Third);
        }

        /// <summary>
        /// Static per closed generic type; the default comparer uses IEquatable&lt;T&gt; when
        /// available and handles null elements.
        /// </summary>
        static readonly IEqualityComparer<T1> FirstComparer = EqualityComparer<T1>.Default;
        static readonly IEqualityComparer<T2> SecondComparer = EqualityComparer<T2>.Default;
        static readonly IEqualityComparer<T3> ThirdComparer = EqualityComparer<T3>.Default;
    }

    /// <summary>
    /// Represents a fixed size collection of heterogeneous objects, in our case just 2.
    /// </summary>
    /// <typeparam name="T1">The type of the first item.</typeparam>
    /// <typeparam name="T2">The type of the second item.</typeparam>
    public sealed class Tuple<T1, T2> : IEquatable<Tuple<T1, T2>> {

        public Tuple(T1 first, T2 second) {
            First = first;
            Second = second;
        }

        public T1 First { get; }

        public T2 Second { get; }

        public override int GetHashCode() {
            // Hash is (527 + h1) * 31 + h2; e.g. element hashes 1 and 2 give 16370.
            return (unchecked(17*31) + FirstComparer.GetHashCode(First))*31 + SecondComparer.GetHashCode(Second);
        }

        public override bool Equals(object obj) {
            // A non-tuple or a differently typed obj becomes null and compares unequal.
            return Equals(this, obj as Tuple<T1, T2>);
        }

        public override string ToString() {
            return string.Format("<{0}, {1}>", First, Second);
        }

        public bool Equals(Tuple<T1, T2> other) {
            return Equals(this, other);
        }

        private static bool Equals(Tuple<T1, T2> a, Tuple<T1, T2> b) {

            // Reference check, since no == operator is defined; true also when both are null.
            if (a == b) {
                return true;
            }

            if (a == null) {
                return b == null;
            }

            if (b == null) {
                return false;
            }

            // Elements are compared in order, stopping at the first mismatch.
            return FirstComparer.Equals(a.First, b.First) && SecondComparer.Equals(a.Second, b.Second);
        }

        static readonly IEqualityComparer<T1> FirstComparer = EqualityComparer<T1>.Default;
        static readonly IEqualityComparer<T2> SecondComparer = EqualityComparer<T2>.Default;
    }
}
