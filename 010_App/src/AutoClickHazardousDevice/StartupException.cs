/*
 * An ErrorException that adds nothing of its own: code UNKNOWN, empty message.
 */
using App.Contacts;
using CountedFields;

namespace AutoClickHazardousDevice
{
    public class StartupException : ErrorException
    {
        public StartupException()
            : base(FileErrorCode.UNKNOWN, "")
        { }
    }
}
