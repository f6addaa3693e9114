// Stand-in for SharpHook.Native's KeyCode and KeyboardEventData (key codes of libuiohook): only the keys the procedure editor package uses.
namespace SharpHook.Native
{
    public enum KeyCode : ushort
    {
        VcUndefined = 0x0000,
        VcLeftControl = 0x001D,
        VcLeftShift = 0x002A,
        VcB = 0x0030,
        VcRightShift = 0x0036,
        VcLeftAlt = 0x0038,
        VcF5 = 0x003F,
        VcF11 = 0x0057,
        VcRightControl = 0x0E1D,
        VcRightAlt = 0x0E38,
    }

    public struct KeyboardEventData
    {
        public KeyCode KeyCode;
    }
}
