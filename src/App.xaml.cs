using System.Windows;

namespace VRItoMelbetraAAOBridge
{
    public partial class App : Application
    {
    }
}
