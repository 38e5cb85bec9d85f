/*
 * Splits the distance from start to end into easing steps, each taking a fixed fraction of what
 * remains. Make stops at the first step that truncates to zero and adds the rounding leftover to
 * the first step. When any step is made, the steps sum to end minus start; equal ends give an
 * empty path.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation.Path {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PathMaker {
        private readonly int _end;
        private readonly decimal _progression;
        private readonly int _start;

        public PathMaker(int start, int end, double progression) : this(start, end, (decimal) progression) {
        }

        public PathMaker(int start, int end, decimal progression) {
            _start = start;
            _end = end;
            _progression = progression;
        }

        public Queue<int> MakeQueue() {
            return new Queue<int>(Make());
        }

        public int[] Make() {
            var averages = _end - _start;

            var latest = (decimal) averages;
            var blueprints = (decimal) averages;

            var path = new List<int>();

            var average = 0;

            do {
                blueprints = blueprints * _progression;
                // Truncating toward zero works for both directions, so a negative distance yields
                // negative steps and the loop ends.
                average = blueprints > 0 ? (int) Math.Floor(blueprints) : (int) Math.Ceiling(blueprints);

                if (average != 0)
                    path.Add(average);

                blueprints = latest - blueprints;
                latest = blueprints;
            } while (average != 0);

            // Example: 0 to 10 at 0.7 yields 7, then 2, then 0.63 truncates to 0, so the missing 1
            // is added and the path becomes [8, 2].
            var total = averages - path.Sum(x => x);

            if (path.Any())
                path[0] += total;

            return path.ToArray();
        }
    }
}
