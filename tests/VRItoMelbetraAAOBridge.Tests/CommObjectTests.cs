/*
 * Checks two small helpers. CommObject.AddVar puts a variable whose unit is String into
 * getstringvars and any other into getvars, and returns false for a name it already holds.
 * DistanceCompare orders GeoLocations by their distance from the point it is built with.
 */
using VRItoMelbetraAAOBridge.JSON;
using Xunit;

namespace VRItoMelbetraAAOBridge.Tests
{
    public class CommObjectTests
    {
        [Fact]
        public void StringVarsGoToGetStringVarsAndDuplicatesAreRefused()
        {
            CommObject comm = new CommObject();

            Assert.True(comm.AddVar(new SimVar { var = "(A:TITLE, String)" }));
            Assert.True(comm.AddVar(new SimVar { var = "(A:NAV OBS:1, degrees)" }));
            Assert.False(comm.AddVar(new SimVar { var = "(A:NAV OBS:1, degrees)" }));
            // A repeat is refused in either list, and Assert.Single below shows that no second
            // entry was added.
            Assert.False(comm.AddVar(new SimVar { var = "(A:TITLE, String)" }));

            Assert.Equal("(A:TITLE, String)", Assert.Single(comm.getstringvars).var);
            Assert.Equal("(A:NAV OBS:1, degrees)", Assert.Single(comm.getvars).var);
        }
    }

    public class DistanceCompareTests
    {
        [Fact]
        public void SortsNearestFirst()
        {
            GeoLocation home = new GeoLocation(48.0, 11.0);
            GeoLocation far = new GeoLocation(52.0, 13.0), near = new GeoLocation(48.1, 11.1);
            var list = new System.Collections.Generic.List<GeoLocation> { far, near };

            list.Sort(new DistanceCompare(home));

            Assert.Same(near, list[0]);
        }
    }
}
