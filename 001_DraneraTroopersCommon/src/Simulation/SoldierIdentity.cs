namespace Dranera.Troopers.Common.Simulation
{
    /// <summary>
    /// Names one soldier in a battle: its id within its camp. Two identities are equal when both
    /// the id and the camp are equal.
    /// </summary>
    public sealed class SoldierIdentity
    {
        public SoldierIdentity(int id, Camp camp)
        {
            Id = id;
            Camp = camp;
        }

        public int Id { get; private set; }

        public Camp Camp { get; private set; }

        public static bool operator ==(SoldierIdentity left, SoldierIdentity right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            return left.Id == right.Id && left.Camp == right.Camp;
        }

        public static bool operator !=(SoldierIdentity left, SoldierIdentity right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == obj as SoldierIdentity;
        }

        public override int GetHashCode()
        {
            return (Id * 397) ^ (int)Camp;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}", Camp, Id);
        }
    }
}
