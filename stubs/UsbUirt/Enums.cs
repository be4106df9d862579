// Stand-in for the USB-UIRT driver's .NET wrapper: the code formats and learn modifiers that
// IRManager passes to the Controller.
namespace UsbUirt
{
    public enum CodeFormat
    {
        Pronto,
        Uuirt
    }

    public enum LearnCodeModifier
    {
        None,
        ForceStruct
    }
}
