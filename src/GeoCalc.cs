/*
 * Static geometry helpers on a spherical earth that take latitude and longitude in degrees, mostly
 * through GeoLocation. Projection, distance, bearing and angle-difference methods build on each
 * other; for example, IsBetween uses degreeBearing and GetAngleBetween, and both GeoLocation
 * distance overloads go through the four-number distanceFeet. Three GetIasFromGs variants each
 * divide a ground speed by a factor that rises with altitude in 5000 ft bands. No state is kept,
 * so every method can be called on its own.
 */
using System;

namespace VRItoMelbetraAAOBridge
{
    class GeoCalc
    {
        /// <summary>
        /// Spherical destination-point formula: from startPoint, travels distanceMiles along
        /// initialBearingDegrees, where 0 is north and angles turn clockwise. The radius 3440 sets
        /// the distance unit, so 60 gives an angular distance of 60 / 3440 ≈ 0.01744 rad, close to
        /// one degree of arc.
        /// </summary>
        public static GeoLocation FindPointAtDistanceFrom(GeoLocation startPoint, double initialBearingDegrees, double distanceMiles)
        {
            var initialBearingRadians = DegreesToRadians(initialBearingDegrees);
            const double radiusEarthMiles = 3440;
            double distRatio = distanceMiles / radiusEarthMiles;
            double distRatioSine = Math.Sin(distRatio);
            double distRatioCosine = Math.Cos(distRatio);

            double startLatRad = DegreesToRadians(startPoint.Latitude);
            double startLonRad = DegreesToRadians(startPoint.Longitude);

            double startLatCos = Math.Cos(startLatRad);
            double startLatSin = Math.Sin(startLatRad);

            double endLatRads = Math.Asin((startLatSin * distRatioCosine) + (startLatCos * distRatioSine * Math.Cos(initialBearingRadians)));

            // The longitude is not wrapped, so a path across the ±180 meridian can return a value
            // outside -180..180.
            double endLonRads = startLonRad
                + Math.Atan2(
                    Math.Sin(initialBearingRadians) * distRatioSine * startLatCos,
                    distRatioCosine - startLatSin * Math.Sin(endLatRads));

            // Every numeric field and HoldShort are carried over from startPoint; Icao,
            // Description, OnRunway, myPen and myBrush are left unset in the result.
            return new GeoLocation(RadiansToDegrees(endLatRads), RadiansToDegrees(endLonRads)
                , startPoint.Altitude, startPoint.Pitch, startPoint.Bank, startPoint.Heading, startPoint.AirSpeed, startPoint.AltAGL, startPoint.OnGround, startPoint.VerticalSpeed, startPoint.GroundSpeed, startPoint.HoldShort);
        }

        /// <summary>
        /// Feet overload: converts feet into the miles argument through
        /// Settings.Definitions.NmInFeet, then shifts the new point's altitude by
        /// altitudeOffsetFeet, leaving startPoint's own altitude unchanged.
        /// </summary>
        public static GeoLocation FindPointAtDistanceFrom(GeoLocation startPoint, double initialBearingDegrees, double distanceFeet, double altitudeOffsetFeet)
        {
            GeoLocation ret = FindPointAtDistanceFrom(startPoint, initialBearingDegrees, distanceFeet / Settings.Definitions.NmInFeet);
            ret.Altitude += altitudeOffsetFeet;

            return ret;
        }

        /// <summary>
        /// Divides ground speed by a piecewise linear factor that meets itself at every band edge
        /// up to 50000 ft. For 250 at 20000 ft the factor is 1.29 + 0.022 * 5 = 1.40, giving about
        /// 178.6. Above 50000 ft no band matches, the factor stays 1, and the ground speed comes
        /// back unchanged. Negative altitudes fall in the first band and give a factor below 1.
        /// </summary>
        public static double GetIasFromGsFactor(double groundSpeed, double altitudeFeet)
        {
            double factor = 1;
            if (altitudeFeet <= 5000)
            {
                factor = 1 + 0.018 * (altitudeFeet / 1000);
            }
            if ((altitudeFeet > 5000) && (altitudeFeet <= 10000))
            {
                factor = 1.09 + 0.020 * ((altitudeFeet - 5000) / 1000);
            }
            if ((altitudeFeet > 10000) && (altitudeFeet <= 15000))
            {
                factor = 1.19 + 0.020 * ((altitudeFeet - 10000) / 1000);
            }
            if ((altitudeFeet > 15000) && (altitudeFeet <= 20000))
            {
                factor = 1.29 + 0.022 * ((altitudeFeet - 15000) / 1000);
            }
            if ((altitudeFeet > 20000) && (altitudeFeet <= 25000))
            {
                factor = 1.40 + 0.024 * ((altitudeFeet - 20000) / 1000);
            }
            if ((altitudeFeet > 25000) && (altitudeFeet <= 30000))
            {
                factor = 1.52 + 0.026 * ((altitudeFeet - 25000) / 1000);
            }
            if ((altitudeFeet > 30000) && (altitudeFeet <= 35000))
            {
                factor = 1.65 + 0.028 * ((altitudeFeet - 30000) / 1000);
            }
            if ((altitudeFeet > 35000) && (altitudeFeet <= 40000))
            {
                factor = 1.79 + 0.032 * ((altitudeFeet - 35000) / 1000);
            }
            if ((altitudeFeet > 40000) && (altitudeFeet <= 45000))
            {
                factor = 1.95 + 0.040 * ((altitudeFeet - 40000) / 1000);
            }
            if ((altitudeFeet > 45000) && (altitudeFeet <= 50000))
            {
                factor = 2.15 + 0.044 * ((altitudeFeet - 45000) / 1000);
            }

            return groundSpeed / factor;
        }

        /// <summary>
        /// Same band layout as GetIasFromGsFactor, with a smaller factor low down and a steeper
        /// rise above 35000 ft. At 35000 ft the factor is 1.64 + 0.030 * 5 = 1.79, so 450 becomes
        /// about 251.4. Above 50000 ft the factor is 1.
        /// </summary>
        public static double GetIasFromGsDefault(double groundSpeed, double altitudeFeet)
        {
            double factor = 1;
            if (altitudeFeet <= 5000)
            {
                factor = 1 + 0.016 * (altitudeFeet / 1000);
            }
            if ((altitudeFeet > 5000) && (altitudeFeet <= 10000))
            {
                factor = 1.08 + 0.018 * ((altitudeFeet - 5000) / 1000);
            }
            if ((altitudeFeet > 10000) && (altitudeFeet <= 15000))
            {
                factor = 1.17 + 0.018 * ((altitudeFeet - 10000) / 1000);
            }
            if ((altitudeFeet > 15000) && (altitudeFeet <= 20000))
            {
                factor = 1.26 + 0.022 * ((altitudeFeet - 15000) / 1000);
            }
            if ((altitudeFeet > 20000) && (altitudeFeet <= 25000))
            {
                factor = 1.37 + 0.026 * ((altitudeFeet - 20000) / 1000);
            }
            if ((altitudeFeet > 25000) && (altitudeFeet <= 30000))
            {
                factor = 1.50 + 0.028 * ((altitudeFeet - 25000) / 1000);
            }
            if ((altitudeFeet > 30000) && (altitudeFeet <= 35000))
            {
                factor = 1.64 + 0.030 * ((altitudeFeet - 30000) / 1000);
            }
            if ((altitudeFeet > 35000) && (altitudeFeet <= 40000))
            {
                factor = 1.79 + 0.046 * ((altitudeFeet - 35000) / 1000);
            }
            if ((altitudeFeet > 40000) && (altitudeFeet <= 45000))
            {
                factor = 2.02 + 0.066 * ((altitudeFeet - 40000) / 1000);
            }
            if ((altitudeFeet > 45000) && (altitudeFeet <= 50000))
            {
                factor = 2.35 + 0.092 * ((altitudeFeet - 45000) / 1000);
            }

            return groundSpeed / factor;
        }

        /// <summary>
        /// https://aeroinside.com/tutorial/5
        /// </summary>
        /// <param name="groundSpeed"></param>
        /// <param name="altitudeFeet"></param>
        /// <returns></returns>
        public static double GetIasFromGsNew(double groundSpeed, double altitudeFeet)
        {
            // Builds the factor band by band: each 5000 ft band adds factorRange spread linearly
            // across it, and factorRange grows per band, so the factor is continuous at band edges
            // up to 50000 ft.
            double factor = 1;
            const double factorInitial = 0.10;
            double factorRange = factorInitial;

            if (altitudeFeet <= 5000)
            {
                factor += (factorRange/5 * (altitudeFeet / 1000));
                return groundSpeed / factor;
            }
            // Passing a band adds its full range before the range grows. At 12000 ft: 1 + 0.10 +
            // 0.11 + 0.12 / 5 * 2 = 1.258.
            factor += factorRange;
            factorRange += 0.01;
            if ((altitudeFeet > 5000) && (altitudeFeet <= 10000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 5000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.01;
            if ((altitudeFeet > 10000) && (altitudeFeet <= 15000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 10000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.02;
            if ((altitudeFeet > 15000) && (altitudeFeet <= 20000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 15000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.03;
            if ((altitudeFeet > 20000) && (altitudeFeet <= 25000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 20000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.04;
            if ((altitudeFeet > 25000) && (altitudeFeet <= 30000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 25000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.05;
            if ((altitudeFeet > 30000) && (altitudeFeet <= 35000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 30000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.07;
            if ((altitudeFeet > 35000) && (altitudeFeet <= 40000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 35000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.10;
            if ((altitudeFeet > 40000) && (altitudeFeet <= 45000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 40000) / 1000));
                return groundSpeed / factor;
            }
            factor += factorRange;
            factorRange += 0.15;
            if ((altitudeFeet > 45000) && (altitudeFeet <= 50000))
            {
                factor += (factorRange / 5 * ((altitudeFeet - 45000) / 1000));
            }

            // Above 50000 ft the last band is skipped, so the factor stays at its 45000 ft value
            // of 2.87, while exactly 50000 ft gives 3.45.
            return groundSpeed / factor;
        }

        /// <summary>
        /// Surface distance only; altitude is ignored.
        /// </summary>
        public static double distanceFeet(GeoLocation loc1, GeoLocation loc2)
        {
            return distanceFeet(loc1.Latitude, loc1.Longitude, loc2.Latitude, loc2.Longitude);
        }

        /// <summary>
        /// Treats surface distance and altitude difference as the legs of a right triangle, with
        /// Altitude taken as feet: 3000 ft apart and 4000 ft higher gives 5000 ft.
        /// </summary>
        public static double absoluteDistanceFeet(GeoLocation loc1, GeoLocation loc2)
        {
            var dfeet = distanceFeet(loc1.Latitude, loc1.Longitude, loc2.Latitude, loc2.Longitude);
            var hdif = Math.Abs(loc1.Altitude - loc2.Altitude);

            return Math.Sqrt( (dfeet*dfeet) + (hdif*hdif) );

        }

        public static double distanceFeet(double lat1, double lon1, double lat2, double lon2)
        {
            // Rounding can push the Acos argument slightly above 1 for (nearly) identical points, so
            // it is held at 1 there.
            if (lat1 == lat2 && lon1 == lon2)
            {
                return 0;
            }
            else
            {
                double theta = lon1 - lon2;
                // Spherical law of cosines for the central angle between the points, with both
                // inputs in degrees.
                double dist = Math.Acos(Math.Min(1, Math.Sin(DegreesToRadians(lat1)) * Math.Sin(DegreesToRadians(lat2)) + Math.Cos(DegreesToRadians(lat1)) * Math.Cos(DegreesToRadians(lat2)) * Math.Cos(DegreesToRadians(theta))));
                dist = RadiansToDegrees(dist);
                // Turns degrees of arc into feet by 60 * 1.1515 * 5280, about 364,795 ft per
                // degree.
                dist = dist * 60 * 1.1515;
                dist = dist * 5280;
                return dist;
            }
        }

        public static double degreeBearing(GeoLocation loc1, GeoLocation loc2)
        {
            return degreeBearing(loc1.Latitude, loc1.Longitude, loc2.Latitude, loc2.Longitude);
        }

        /// <summary>
        /// Rhumb-line bearing: y is the difference of ln(tan(lat/2 + 45°)) between the two
        /// latitudes, and atan2 of the longitude difference against y goes through ToBearing to
        /// give 0..360 degrees clockwise from north.
        /// </summary>
        public static double degreeBearing(double lat1, double lon1, double lat2, double lon2)
        {
            var latitude1 = DegreesToRadians(lat1);
            var latitude2 = DegreesToRadians(lat2);
            var longDiff = DegreesToRadians(lon2 - lon1);
            var y = Math.Log(Math.Tan(latitude2 / 2 + Math.PI / 4) / Math.Tan(latitude1 / 2 + Math.PI / 4));

            // wraparound check from https://stackoverflow.com/questions/617034/how-does-google-maps-calculate-compass-heading-from-two-coordinates
            if (Math.Abs(longDiff) > Math.PI)
            {
                // Going from 170 to -170 gives a longitude difference of -340°, which becomes +20°
                // so the short way east is used.
                if (longDiff > 0)
                {
                    longDiff = -(2 * Math.PI - longDiff);
                }
                else
                {
                    longDiff = (2 * Math.PI + longDiff);
                }
            }
            return ToBearing(Math.Atan2(longDiff, y));
        }

        /// <summary>
        /// Both arguments are taken in 0..360. With heading 90, bearings below 90 or above 270
        /// count as left; with heading 270, only bearings strictly between 90 and 270 do. A bearing
        /// equal to the heading is never left.
        /// </summary>
        public static bool isLeft(double heading, double bearing)
        {
            if (heading <= 180)
            {
                if (bearing < heading)
                {
                    return true;
                }
                else
                {
                    var compHdg = heading - 180;
                    if (compHdg < 0)
                    {
                        compHdg += 360;
                        if (bearing > compHdg)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (bearing < heading && bearing > heading - 180)
                {
                    return true;
                }
            }
            return false;
        }

        public static double DegreesToRadians(double degrees)
        {
            return degrees * (Math.PI / 180);
        }

        public static double RadiansToDegrees(double radians)
        {
            return radians * (180.0 / Math.PI);
        }

        /// <summary>
        /// For example, -π/2 gives (-90 + 360) % 360 = 270, and π/2 gives 90.
        /// </summary>
        public static double ToBearing(double radians)
        {
            // convert radians to degrees (as bearing: 0...360)
            return (RadiansToDegrees(radians) + 360) % 360;
        }

        /// <summary>
        /// returns 360 degree difference between bearings
        /// </summary>
        /// <param name="bearingA"></param>
        /// <param name="bearingB"></param>
        /// <returns></returns>
	    public static double GetAngleBetween360(double bearingA, double bearingB)
        {
            // Raw difference B - A, pulled back by one turn only when it lies beyond ±360, so A
            // 350 and B 10 return -340 unchanged.
            double res = bearingB - bearingA;
            if(res > 360)
            {
                res = res - 360;
            }
            if (res < -360)
            {
                res = res + 360;
            }
            return res;
        }

        /// <summary>
	    /// returns 180 degree difference between bearings
        /// </summary>
        /// <param name="bearingA"></param>
        /// <param name="bearingB"></param>
        /// <returns></returns>
        public static double GetAngleBetween(double bearingA, double bearingB)
        {
            // Signed shortest turn from A to B in -180..180, positive clockwise; both +180 and
            // -180 differences return +180. A 350, B 10: res -340, angle 340, B not greater, so
            // 360 - 340 = +20. A 10, B 350: 340 - 360 = -20.
            double res = bearingB - bearingA;
            double angle = Math.Abs(res);
            if (angle <= 180)
            {
                if (angle == 180)
                {
                    return angle;
                }
                return res;
            }
            if (bearingB > bearingA)
            {
                return angle - 360;
            }
            return 360 - angle;
        }

        /// <summary>
        /// Radian counterpart of GetAngleBetween: the result lies in -π..π, and a difference of
        /// exactly ±π returns +π.
        /// </summary>
        public static double GetAngleBetweenRadians(double angleA, double angleB)
        {
            double res = angleB - angleA;
            double angle = Math.Abs(res);
            if (angle <= Math.PI)
            {
                if (angle == Math.PI)
                {
                    return angle;
                }
                return res;
            }
            if (angleB > angleA)
            {
                return angle - (2.0 * Math.PI);
            }
            return (2.0 * Math.PI) - angle;
        }

        /// <summary>
	    /// calculate relative degree turn angle, positive values are for right turns, negative left turns
        /// </summary>
        /// <param name="desired"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        public static double heading_delta(double desired, double current)
        {
            // Works in radians: adding 2π before % keeps the remainder non-negative for
            // differences down to -2π, and anything above π becomes the negative turn res - 2π.
            // Desired 0.1, current 6.2: (0.1 - 6.2 + 6.283) % 6.283 ≈ 0.183, a turn to the right.
            double res = (desired - current + (2.0 * Math.PI)) % (2.0 * Math.PI);
            // if moving to the left > 180 of absolute turn is always faster
            return  (res > Math.PI) ? res - (2.0 * Math.PI): res;
        }

        /// <summary>
        /// Initial great-circle bearing, returned in radians in 0..2π clockwise from north, unlike
        /// degreeBearing, which gives a rhumb-line course in degrees.
        /// </summary>
        public static double bearing(double lat1d, double lon1d, double lat2d, double lon2d)
        {
            var lat1 = deg2rad(lat1d);
            var lon1 = deg2rad(lon1d);
            var lat2 = deg2rad(lat2d);
            var lon2 = deg2rad(lon2d);

            return (Math.Atan2(
                Math.Sin(lon2 - lon1) * Math.Cos(lat2),
                Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(lat2) * Math.Cos(lon2 - lon1)) + 2.0 * Math.PI) % (2.0 * Math.PI);
        }

        /// <summary>
        /// Same computation as DegreesToRadians.
        /// </summary>
        public static double deg2rad(double deg)
        {
            return deg * (Math.PI / 180);
        }

        public static double rad2deg(double rad)
        {
            return rad * (180.0 / Math.PI);
        }

        /// <summary>
        /// Seen from target, the bearings to A and B point almost opposite ways (more than 170°
        /// apart) when target sits on or near the segment between them, and nearly the same way
        /// when it lies beyond either end. Distances play no part in the test.
        /// </summary>
        public static bool IsBetween(GeoLocation target, GeoLocation pointA, GeoLocation pointB)
        {
            double bearingTA = degreeBearing(target, pointA);
            double bearingTB = degreeBearing(target, pointB);

            if (Math.Abs(GetAngleBetween(bearingTA, bearingTB)) > 170)
            {
                return true;
            }
            return false;
        }
    }
}
