/*
 * Shows a message in a window that closes itself after a given number of seconds. The constructor
 * creates the timer only when seconds is above 0, and it is started on Loaded, so the countdown
 * begins once the window is shown; with 0 or fewer seconds the window stays until closed some
 * other way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Interaction logic for TimedMessageBox.xaml
    /// </summary>
    public partial class TimedMessageBox : Window
    {
        DispatcherTimer shutdownTimer;

        public TimedMessageBox(string message, int seconds)
        {            
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(TimedMessageBox_Loaded);

            this.lbContent.Content = message;

            if (seconds > 0)
            {
                shutdownTimer = new DispatcherTimer();
                // The four-argument TimeSpan takes days, hours, minutes and seconds, so only
                // seconds is set.
                shutdownTimer.Interval = new TimeSpan(0, 0, 0, seconds);
                shutdownTimer.Tick += new EventHandler(ShutdownTimer_Tick);
            }
        }

        private void ShutdownTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again after the window closes.
            shutdownTimer.Stop();
            this.Close();
        }

        private void TimedMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (shutdownTimer != null)
                shutdownTimer.Start();
        }
    }
}
