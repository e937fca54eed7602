using System;
using System.Collections.Generic;

namespace VRItoMelbetraAAOBridge
{
    public class DisplayPage : IEquatable<DisplayPage>
    {
        public Guid guid;
        public DisplayProfile prof;

        public DisplayPage(Guid guid, DisplayProfile prof)
        {
            this.guid = guid;
            this.prof = prof;
        }

        /// <summary>
        /// Pages match by guid alone, so two pages with different profiles but the same guid are
        /// equal.
        /// </summary>
        public bool Equals(DisplayPage other)
        {
            return this.guid.Equals(other.guid);
        }

        public override string ToString()
        {
            // A null or empty description falls back to the guid text, so the page always has a
            // label.
            return prof.description != null && prof.description.Length > 0 ? prof.description : guid.ToString();
        }
    }


    /// <summary>
    /// A main display: the top and bottom rows, each written as a Left and a Right part, and the
    /// further profiles shown as its pages. Profiles match by guid alone.
    /// </summary>
    public class DisplayProfile : IEquatable<DisplayProfile>
    {
        public Guid guid;
        public string description;
        public string MainDisplayTopLeft;
        public string MainDisplayTopRight;
        public string MainDisplayBottomLeft;
        public string MainDisplayBottomRight;
        public List<Guid> Pages;

        public bool Equals(DisplayProfile other)
        {
            return other != null && this.guid.Equals(other.guid);
        }

        public override string ToString()
        {
            return description;
        }
    }

    /// <summary>
    /// A set of radio pages that replaces a device's own RadioDisplay. Profiles match by guid
    /// alone.
    /// </summary>
    public class RadioProfile : IEquatable<RadioProfile>
    {
        public Guid guid;
        public string description;
        public List<RadioPanelDefinition> RadioDisplay;

        public bool Equals(RadioProfile other)
        {
            return other != null && this.guid.Equals(other.guid);
        }

        public override string ToString()
        {
            return description;
        }
    }

    public class DisplayAircraftMapping
    {
        public string AircraftTitle;
        public Guid profileGuid;
    }

    public class RadioAircraftMapping
    {
        public string AircraftTitle;
        public Guid profileGuid;
    }

    public class DisplayProfileDatabase
    {
        public List<DisplayProfile> displayProfiles { get; set; }
        public List<RadioProfile> radioProfiles { get; set; }
    }
}
