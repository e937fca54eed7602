namespace VRItoMelbetraAAOBridge
{
    public class VriDeviceControl
    {
    }
}
