/*
 * Orders GeoLocation values by their surface distance in feet from the point given at
 * construction, so sorting with it puts the nearest first; altitude plays no part.
 */
using System.Collections.Generic;

namespace VRItoMelbetraAAOBridge
{
    public class DistanceCompare : IComparer<GeoLocation>
    {
        GeoLocation refLoc;
        public DistanceCompare(GeoLocation refLoc)
        {
            this.refLoc = refLoc;
        }
        public int Compare(GeoLocation e1, GeoLocation e2)
        {
            double dist1 = GeoCalc.distanceFeet(this.refLoc, e1);
            double dist2 = GeoCalc.distanceFeet(this.refLoc, e2);

            return dist1.CompareTo(dist2);
        }

    }
}
