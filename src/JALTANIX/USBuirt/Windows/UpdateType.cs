/*
 * Manual or automatic update mode; values start at one, so zero matches neither.
 */
namespace JALTANIX.USBuirt.Windows
{
    public enum UpdateType
    {
        MANUAL = 1,
        AUTO = 2
    }
}
