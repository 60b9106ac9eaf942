/*
 * Swaps the current cursor for a given one and puts the previous cursor back when disposed, for
 * use in a using block. The restored flag makes the restore happen only once, whether it comes
 * from Dispose or from the finalizer.
 */
using System;
using System.Windows.Forms;

namespace App.Dialogs
{
    public class WaitCursorScope : IDisposable
    {
        private Cursor previousCursor;
        private bool restored = false;

        public WaitCursorScope(Cursor newValue)
        {
            this.previousCursor = Cursor.Current;
            Cursor.Current = newValue;
        }

        ~WaitCursorScope()
        {
            this.Restore(false);
        }

        protected virtual void Restore(bool calledByUser)
        {
            if (!this.restored)
            {
                Cursor.Current = this.previousCursor;
                this.restored = true;
            }
        }

        public virtual void Dispose()
        {
            this.Restore(true);
            GC.SuppressFinalize(this);
        }
    }
}
