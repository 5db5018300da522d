/*
 * Stand-in for the phone's application service (Microsoft.Phone.Shell), which only a Windows Phone
 * provides. It holds the idle detection mode the game sets; a desktop has no screen lock to turn off.
 */
namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class PhoneApplicationService
    {
        private static readonly PhoneApplicationService _current = new PhoneApplicationService();

        public static PhoneApplicationService Current
        {
            get { return _current; }
        }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }
    }
}
