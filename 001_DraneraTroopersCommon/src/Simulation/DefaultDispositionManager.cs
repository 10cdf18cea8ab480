/*
 * Assigns start positions on a width-by-depth arena from each object's camp and fighter index.
 * PlaceSquad positions a whole squad whose objects have no position yet. SetObjectPosition then
 * positions one more object once every squad member has a position, and throws if that position
 * matches one already held in the squad. Both go through GetPosition, which fills columns from x =
 * 0 upward for Blue and from x = width - 1 downward for every other camp.
 */
using System;
using System.Linq;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation 
{
    public class DefaultDispositionManager : IDispositionManager
    {
        private readonly int arenaDepth;
        private readonly int arenaWidth;

        public DefaultDispositionManager(int arenaWidth, int arenaDepth)
        {
            // Both sizes must be positive, because GetPosition divides by depth and bounds fighter
            // indices by width times depth.
            AssertUtils.IsValidArg(arenaWidth > 0, "arenaWidth");
            AssertUtils.IsValidArg(arenaDepth > 0, "arenaDepth");
            this.arenaWidth = arenaWidth;
            this.arenaDepth = arenaDepth;
        }

        public void PlaceSquad(IDispositionSquad dispositionSquad)
        {
            AssertUtils.NotNull(dispositionSquad, "dispositionSquad");
            if (dispositionSquad.DispositionObjects.Count() > dispositionSquad.Capacity)
            {
                throw new InvalidOperationException("Disposition objects count is greater then squad capacity.");
            }

            // All or nothing: a single object that already has a position stops the whole squad
            // from being placed.
            if (dispositionSquad.DispositionObjects.Any(item => item.StartPosition != null))
            {
                throw new InvalidOperationException("Disposition objects in squad already have a start positions. Use PlaceSoldier() method instead.");
            }

            foreach (var item in dispositionSquad.DispositionObjects)
            {
                item.StartPosition = GetPosition(item.Identity.Camp, item.FighterIndex);
            }
        }

        public void SetObjectPosition(IDispositionSquad dispositionSquad, IDispositionObject dispositionObject)
        {
            AssertUtils.NotNull(dispositionSquad, "dispositionSquad");
            AssertUtils.NotNull(dispositionObject, "dispositionObject");

            // An empty squad passes this check, so the first object can be placed here without
            // calling PlaceSquad.
            if (dispositionSquad.DispositionObjects.Any(item => item.StartPosition == null))
            {
                throw new InvalidOperationException("Can't set soldier's position. Soldiers in squad do not have a start positions. Add soldier to the squad and use PlaceSquad() method instead.");
            }

            Position position = GetPosition(dispositionObject.Identity.Camp, dispositionObject.FighterIndex);

            // The object itself is not in this comparison, because SquadInfo.AddSoldier calls this
            // method before adding the object to the squad.
            if (dispositionSquad.DispositionObjects.Any(item => item.StartPosition == position))
            {
                throw new InvalidOperationException("Can't set soldier's position. Soldier's position by fighter index is not empty.");
            }

            dispositionObject.StartPosition = position;
        }

        private Position GetPosition(Camp camp, int fighterIndex)
        {
            if (fighterIndex < 0)
            {
                throw new InvalidOperationException("Can't get soldier's position. Soldier's fighter index must be greater than 0.");
            }

            if (fighterIndex >= arenaWidth * arenaDepth)
            {
                throw new InvalidOperationException("Can't get soldier's position. Soldier's fighter index must be less then (arena width) * (arena depth).");
            }

            // The column step is fighterIndex / depth, counted from x = 0 for Blue and backward
            // from width - 1 otherwise, and the row counts down from depth - 1. Example with width
            // 5, depth 3 and index 4: the column step is 1, so x = 1 for Blue and 3 otherwise, and
            // y = 3 - 1 - 1 = 1.
            int x = GetCampStartDisposition(camp) +
            (Camp.Blue == camp ? 1 : -1) * (fighterIndex / arenaDepth);

            int y = arenaDepth - 1 - (fighterIndex % arenaDepth);
            var result = new Position(x, y);

            return result;
        }

        private int GetCampStartDisposition(Camp camp)
        {
            if (camp == Camp.Blue)
            {
                return 0;
            }

            return arenaWidth - 1;
        }
    }
}
