/*
 * A tree node for checkbox lists, holding optional child items, an arbitrary Tag, a tooltip, an
 * enabled flag and a string value. Setting IsChecked pushes the same state down to every
 * descendant. ToolTip, IsEnabled and IsChecked raise PropertyChanged so bound views refresh.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace VRItoMelbetraAAOBridge
{
    public class CheckableItem : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<CheckableItem> Children { get; set; }

        public object Tag { get; set; }
        private ToolTip _tooltip;

        public ToolTip ToolTip
        {
            get
            {
                return _tooltip;
            }
            set
            {
                _tooltip = value;

                // Fires on every set, even when the new tooltip equals the old one.
                if (this.PropertyChanged != null)

                    this.PropertyChanged(this, new PropertyChangedEventArgs("ToolTip"));
            }
        }

        private bool _isEnabled;

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;

                if (this.PropertyChanged != null)

                    this.PropertyChanged(this, new PropertyChangedEventArgs("IsEnabled"));
            }
        }


        private bool _isChecked;

        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                // Each child's own setter runs this same code, so a whole subtree follows
                // recursively. A child's change never flows back up to its parent.
                if (Children != null)
                    foreach (var child in Children)
                        child.IsChecked = value;
                // Raised only after all descendants are updated, so listeners see the subtree
                // already in its new state.
                if (this.PropertyChanged != null)

                    this.PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
            }
        }

        private string _value;

        public string Value
        {
            get
            {
                // An unset or null value reads as an empty string, so callers never get null.
                if (_value == null) return "";
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
}
