// Stand-in for xLua's LuaTable (a Lua table seen from C#); src only names it in delegate types.
namespace XLua
{
    public class LuaTable
    {
    }
}
