/*
 * Mutable holder for a position in latitude, longitude and altitude, together with attitude,
 * speed, ground-state values, label strings and a drawing pen and brush. Each constructor sets a
 * subset of these, and whatever it leaves out keeps the type default of 0, null or false.
 */
using System.Drawing;

namespace VRItoMelbetraAAOBridge
{
    public class GeoLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Pitch { get; set; }
        public double Bank { get; set; }
        public double Heading { get; set; }
        public double AirSpeed { get; set; }
        public double AltAGL { get; set; }
        public double VerticalSpeed { get; set; }
        public long OnGround { get; set; }
        public double GroundSpeed { get; set; }
        public string Icao { get; set; }
        public string Description { get; set; }
        public bool HoldShort { get; set; }
        public string OnRunway { get; set; }
        public System.Drawing.Pen myPen { get; set; }
        public System.Drawing.Brush myBrush { get; set; }
        public GeoLocation()
        {
        }

        public GeoLocation(double lat, double lon)
        {
            Latitude = lat;
            Longitude = lon;
        }

        public GeoLocation(double lat, double lon, double alt)
        {
            Latitude = lat;
            Longitude = lon;
            Altitude = alt;
        }

        /// <summary>
        /// Full constructor used by clone and by GeoCalc.FindPointAtDistanceFrom; it sets no label
        /// strings and no pen or brush.
        /// </summary>
        public GeoLocation(double lat, double lon, double alt, double pitch, double bank, double heading, double speed, double altAGL, long onGround, double verticalSpeed, double groundSpeed, bool holdShort)
        {
            Latitude = lat;
            Longitude = lon;
            Altitude = alt;
            Pitch = pitch;
            Bank = bank;
            Heading = heading;
            AirSpeed = speed;
            AltAGL = altAGL;
            OnGround = onGround;
            VerticalSpeed = verticalSpeed;
            GroundSpeed = groundSpeed;
            HoldShort = holdShort;
        }

        /// <summary>
        /// The copy carries the numeric fields and HoldShort only; Icao, Description, OnRunway,
        /// myPen and myBrush are null in it, so callers that need them must set them again.
        /// </summary>
        public GeoLocation clone()
        {
            return new GeoLocation(Latitude, Longitude, Altitude, Pitch, Bank, Heading, AirSpeed, AltAGL, OnGround, VerticalSpeed, GroundSpeed, HoldShort);
        }
    }
}
