using System.Windows;

namespace VRItoMelbetraAAOBridge
{
    public class EditRadioProfile : Window
    {
    }
}
