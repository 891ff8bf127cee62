/*
 * Event data carrying a selected index, stored as a string.
 */
using System;

namespace Synolin.Controls
{
    public class ImageSelectedEventArgs : EventArgs
    {
        public string SelectedIndex { get; set; }

        public ImageSelectedEventArgs() { }
    }
}
