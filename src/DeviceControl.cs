/*
 * Pairs an API string with an assigned integer ID, set through the constructor or the properties.
 */
namespace VRItoMelbetraAAOBridge
{
    public class DeviceControl
    {
        public string APIString { get; set; }
        public int AssignedID { get; set; }

        /// <summary>
        /// Leaves APIString null and AssignedID zero until they are assigned.
        /// </summary>
        public DeviceControl() {}

        public DeviceControl(string apiStr, int assiId)
        {
            this.APIString = apiStr;
            this.AssignedID = assiId;
        }
    }
}
