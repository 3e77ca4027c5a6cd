// Stand-in for the xLua sample types HotfixCalc, StructTest and MyStruct that src declarations name.
namespace XLuaTest
{
    public class HotfixCalc
    {
    }

    public struct StructTest
    {
    }

    public struct MyStruct
    {
    }
}
