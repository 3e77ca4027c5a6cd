// Stand-in for xLua's code-generation attributes; they carry nothing here.
namespace XLua
{
    public class LuaCallCSharpAttribute : System.Attribute
    {
        public LuaCallCSharpAttribute()
        {
        }

        public LuaCallCSharpAttribute(GenFlag flag)
        {
        }
    }

    public class CSharpCallLuaAttribute : System.Attribute
    {
    }

    public class HotfixDelegateAttribute : System.Attribute
    {
    }
}
