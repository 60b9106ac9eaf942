/*
 * Holds a thread entry delegate and its argument array; both fields are public.
 */
using System.Threading;

namespace App.Logging
{
    public class WorkItem
    {
        public ThreadStart ThreadEntry;
        public object[] arguments;
    }
}
