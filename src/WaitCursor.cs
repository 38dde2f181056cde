using System;
using System.Windows.Forms;

namespace evbelor
{
    /// <summary>
    /// Class for handling the wait cursor.
    /// </summary>
    public class WaitCursor : IDisposable
    {
        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Restores Default, not whatever cursor was current before construction.
        /// </summary>
        public void Dispose()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
