/*
 * Works with eight directions on a grid where positive x means Forward and positive y means Up.
 * GetDirection picks the single direction closest to an (x, y) offset, and GetPriorityDirections
 * ranks all eight by closeness. GetXProjection and GetYProjection turn a direction back into unit
 * x and y steps. Diagonals are scored through Cos45, so they are measured on the same scale as the
 * axis directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common.Simulation
{
    public static class Directions
    {
        /// <summary>
        /// Gets all directions. 
        /// </summary>
        public static IEnumerable<Direction> All
        {
            get
            {
                return AllDirections;
            }
        }

        /// <summary>
        /// Each score is the dot product of (x, y) with the direction's unit vector, and the sort
        /// puts the highest score first. Example (2, 1): ForwardUp 2.12, Forward 2, Up 1,
        /// ForwardDown 0.71, BackwardUp -0.71, Down -1, Backward -2, BackwardDown -2.12.
        /// </summary>
        public static Direction[] GetPriorityDirections(int x, int y)
        {
            var v1 = Cos45 * (x + y);
            var v2 = Cos45 * (x - y);

            var directionPriorities = new DirectionPriority[AllDirections.Count];
            directionPriorities[0] = new DirectionPriority(Direction.Forward, x);
            directionPriorities[1] = new DirectionPriority(Direction.Backward, -x);
            directionPriorities[2] = new DirectionPriority(Direction.Up, y);
            directionPriorities[3] = new DirectionPriority(Direction.Down, -y);
            directionPriorities[4] = new DirectionPriority(Direction.ForwardUp, v1);
            directionPriorities[5] = new DirectionPriority(Direction.BackwardDown, -v1);
            directionPriorities[6] = new DirectionPriority(Direction.ForwardDown, v2);
            directionPriorities[7] = new DirectionPriority(Direction.BackwardUp, -v2);

            // Array.Sort is not stable, so directions with equal scores, such as all eight for (0,
            // 0), come back in no guaranteed order.
            Array.Sort(directionPriorities);

            var result = new Direction[AllDirections.Count];

            for (var index = 0; index < AllDirections.Count; index++)
            {
                result[index] = directionPriorities[index].Direction;
            }

            return result;
        }

        public static Direction GetDirection(int x, int y)
        {
            // A zero offset has no direction here, while GetPriorityDirections accepts it and
            // returns an arbitrary order.
            if (x == 0 && y == 0)
            {
                throw new InvalidOperationException("Can't get direction. X and Y coordinates are zeros.");
            }

            var v1 = Cos45 * (x + y);
            var v2 = Cos45 * (x - y);
            Direction direction;

            // Compares the largest axis component with the largest diagonal component and takes
            // the larger family. Example (2, 1): the axis maximum is 2 and the diagonal v1 is
            // 2.12, so the result is ForwardUp. For (3, 1) the axis value 3 beats 2.83, so the
            // result is Forward.
            if (Math.Max(Math.Abs(x), Math.Abs(y)) > Math.Max(Math.Abs(v1), Math.Abs(v2)))
            {
                if (Math.Abs(x) > Math.Abs(y))
                {
                    direction = x > 0 ? Direction.Forward : Direction.Backward;
                }
                else
                {
                    direction = y > 0 ? Direction.Up : Direction.Down;
                }
            }
            else if (Math.Abs(v1) > Math.Abs(v2))
            {
                direction = v1 > 0 ? Direction.ForwardUp : Direction.BackwardDown;
            }
            else
            {
                direction = v2 > 0 ? Direction.ForwardDown : Direction.BackwardUp;
            }

            return direction;
        }

        /// <summary>
        /// Together with GetYProjection this maps a direction to its grid step (x, y), e.g.
        /// ForwardDown to (1, -1). A diagonal step changes both coordinates by one.
        /// </summary>
        public static int GetXProjection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Forward:
                case Direction.ForwardUp:
                case Direction.ForwardDown:
                    return 1;
                case Direction.Up:
                case Direction.Down:
                    return 0;
                case Direction.Backward:
                case Direction.BackwardUp:
                case Direction.BackwardDown:
                    return -1;
                default:
                    throw new NotImplementedException("Provided direction type is not supported.");
            }
        }

        public static int GetYProjection(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:
                case Direction.ForwardUp:
                case Direction.BackwardUp:
                    return 1;
                case Direction.Forward:
                case Direction.Backward:
                    return 0;
                case Direction.Down:
                case Direction.ForwardDown:
                case Direction.BackwardDown:
                    return -1;
                default:
                    throw new NotImplementedException("Provided direction type is not supported.");
            }
        }

        /// <summary>
        /// Cos(45°) is 1/√2, so (x + y) * Cos45 is the length of (x, y) projected onto the diagonal
        /// unit vector.
        /// </summary>
        private static readonly double Cos45 = Math.Cos(Math.PI / 4);

        /// <summary>
        /// GetPriorityDirections uses its Count to size its arrays; All exposes it read-only in
        /// this fixed order.
        /// </summary>
        private static readonly ReadOnlyCollection<Direction> AllDirections = new ReadOnlyCollection<Direction>(new[]
        {
            Direction.Forward,
            Direction.Backward,
            Direction.Up,
            Direction.Down,
            Direction.ForwardUp,
            Direction.ForwardDown,
            Direction.BackwardUp,
            Direction.BackwardDown
        });

        private struct DirectionPriority : IComparable<DirectionPriority>
        {
            private readonly Direction direction;
            private readonly double priority;

            public DirectionPriority(Direction direction, double priority)
            {
                this.direction = direction;
                this.priority = priority;
            }

            public Direction Direction
            {
                get
                {
                    return direction;
                }
            }

            public int CompareTo(DirectionPriority directionPriority)
            {
                // Negated so that a higher priority sorts earlier, which gives a descending order.
                return -priority.CompareTo(directionPriority.priority);
            }
        }
    }
}
