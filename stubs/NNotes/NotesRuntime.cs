// Stands in for nnotes.dll, the Lotus Notes C API that NotesWrapper.CNotesWrapper starts, which
// needs an installed Notes client. No Notes client can be had here, so this runtime reports
// itself not available: it never opens a session, and the Notes back-end reports "not found"
// to the program, which goes on without it.
namespace NNotes
{
    public static class NotesRuntime
    {
        /// <summary>
        /// Status: no error.
        /// </summary>
        public const ushort NoError = 0;

        /// <summary>
        /// Status: the Notes runtime is not installed.
        /// </summary>
        public const ushort NotInstalled = 1;

        /// <summary>
        /// Starts the Notes runtime for this process.
        /// </summary>
        /// <returns>NoError when it runs; here always NotInstalled</returns>
        public static ushort NotesInitExtended(string[] arguments)
        {
            return NotInstalled;
        }

        /// <summary>
        /// Stops the Notes runtime.
        /// </summary>
        public static void NotesTerm()
        {
        }
    }
}
