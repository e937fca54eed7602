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


    public class DisplayProfileDatabase
    {
        public List<DisplayProfile> displayProfiles { get; set; }
        public List<RadioProfile> radioProfiles { get; set; }
    }
}
