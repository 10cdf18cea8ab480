namespace Dranera.Troopers.Common
{
    using System;
    using Dranera.Troopers.Common.Utils;

    /// <summary>
    /// Represents used signature of a soldier.
    /// </summary>
    public sealed class SoldierSignature : IEquatable<SoldierSignature>
    {
        private const string FormatDelimiter = "_";

        /// <summary>
        /// Initializes a new instance of the <see cref="SoldierSignature"/> class.
        /// </summary>
        /// <param name="soldierRarity">The rarity.</param>
        /// <param name="soldierClass">The class.</param>
        /// <param name="soldierSpecialization">The specialization.</param>
        public SoldierSignature(Rarity soldierRarity, SoldierClass soldierClass, SoldierSpecialization soldierSpecialization)
        {
            Rarity = soldierRarity;
            Class = soldierClass;
            Specialization = soldierSpecialization;
        }

        private SoldierSignature()
        {
        }

        /// <summary>
        /// Gets or sets the rarity value.
        /// </summary>
        public Rarity Rarity { get; private set; }

        /// <summary>
        /// Gets or sets the class value.
        /// </summary>
        public SoldierClass Class { get; private set; }

        /// <summary>
        /// Gets or sets the specialization value.
        /// </summary>
        public SoldierSpecialization Specialization { get; private set; }

        /// <summary>
        /// Indicates whether same signatures are equal.
        /// </summary>
        /// <param name="s1">One signature.</param>
        /// <param name="s2">Another signature.</param>
        /// <returns>Whether signatures are equal.</returns>
        public static bool operator ==(SoldierSignature s1, SoldierSignature s2)
        {
            // This calls the private SoldierSignature overload, which handles null on either side.
            return Equals(s1, s2);
        }

        /// <summary>
        /// Indicates whether another soldier signature differs from the one.
        /// </summary>
        /// <param name="s1">One signature.</param>
        /// <param name="s2">Another signature.</param>
        /// <returns>Whether signatures are not equal.</returns>
        public static bool operator !=(SoldierSignature s1, SoldierSignature s2)
        {
            return !(s1 == s2);
        }

        /// <summary>
        /// Parses string into soldier signature.
        /// </summary>
        /// <param name="s">String to parse.</param>
        /// <returns>Parsed soldier signature.</returns>
        public static SoldierSignature Parse(string s)
        {
            AssertUtils.NotEmpty(s, "s");

            // Empty entries are kept, so a code like "A__B" still yields three parts. The empty
            // part then fails in Enum.Parse and is reported as a FormatException.
            var words = s.Split(new[] { FormatDelimiter }, StringSplitOptions.None);

            if (words.Length == 3)
            {
                try
                {
                    var cls = (SoldierClass)Enum.Parse(typeof(SoldierClass), words[0]);
                    var spec = (SoldierSpecialization)Enum.Parse(typeof(SoldierSpecialization), words[1]);
                    var rarity = (Rarity)Enum.Parse(typeof(Rarity), words[2]);

                    return new SoldierSignature(rarity, cls, spec);
                }
                catch (ArgumentException ex)
                {
                    // Enum.Parse reports an unknown or empty name as an ArgumentException. It is
                    // rethrown as a FormatException so callers see one exception type for any bad
                    // code.
                    throw new FormatException("The signature string has an incorrect format.", ex);
                }
            }
            else
            {
                throw new FormatException("The signature string has an incorrect format.");
            }
        }

        /// <summary>
        /// Indicates whether same signatures are equal.
        /// </summary>
        /// <param name="obj">Soldier signature to compare with.</param>
        /// <returns>Whether signatures are equal.</returns>
        public override bool Equals(object obj)
        {
            // A non-signature object becomes null here, so it never equals an instance.
            return Equals(this, obj as SoldierSignature);
        }

        /// <summary>
        /// Gets hash code of the structure.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            var hash = 17;
            // Overflow wraps instead of throwing. The hash uses the same three fields as equality,
            // so equal signatures hash alike.
            unchecked
            {
                hash = hash * 31 + Rarity.GetHashCode();
                hash = hash * 31 + Class.GetHashCode();
                hash = hash * 31 + Specialization.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Parses structure into string representation.
        /// </summary>
        /// <returns>String representation of the structure.</returns>
        public override string ToString()
        {
            // The text order is class, specialization, rarity, unlike the constructor's argument
            // order. Parse reads the parts in this same order, so the two must change together. No
            // enum member name may contain the delimiter, or its code splits into more than three
            // parts and Parse rejects it.
            return string.Format("{0}{1}{2}{3}{4}", Class, FormatDelimiter, Specialization, FormatDelimiter, Rarity);
        }

        /// <summary>
        /// Indicates whether current soldier signature is same as the one in parameter.
        /// </summary>
        /// <param name="other">Another soldier signature.</param>
        /// <returns>Whether signatures are equal.</returns>
        public bool Equals(SoldierSignature other)
        {
            return Equals(this, other);
        }

        private static bool Equals(SoldierSignature a, SoldierSignature b)
        {
            // ReferenceEquals is used instead of == because == calls this method and would recurse
            // without end.
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }

            if (ReferenceEquals(b, null))
            {
                return false;
            }

            return a.Rarity == b.Rarity && a.Class == b.Class && a.Specialization == b.Specialization;
        }
    }
}
