/*
 * Tells a listener whether to show the wait cursor, fixed at construction.
 */
namespace SCEmuConfig.Events
{
    public class EventArgsUseWaitCursor : System.EventArgs
    {
        public bool UseWaitCursor { get; private set; }

        public EventArgsUseWaitCursor(bool useWaitCursor)
        {
            UseWaitCursor = useWaitCursor;
        }
    }
}
