/*
 * Declares shared types that have no behavior of their own. It holds the callback delegate shapes,
 * the GAMETYPE switch that Painter reads through Exchange.GT, and one screen enum for each game.
 * It also holds XLua configuration interfaces, enums carrying Lua GC, status and type codes, and
 * delegates and structs tagged with XLua attributes for calls between C# and Lua. Nothing here
 * holds state or calls anything, so correct behavior rests on the enum numbers and delegate
 * signatures staying exactly as declared.
 */
using FFmpeg.AutoGen;
using HDC;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using tk2dRuntime;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using XLua;
using XLua.LuaDLL;
using XLua.TemplateEngine;
using XLuaTest;



/// <summary>
/// Four delegates share the name Callback, which C# allows because each generic version has a
/// different number of type parameters; Callback&lt;int&gt; and Callback&lt;int,string&gt; are
/// distinct types.
/// </summary>
public delegate void Callback ();
public delegate void Callback<T> (T arg1);
public delegate void Callback<T,U> (T arg1,U arg2);
public delegate void Callback<T,U,V>(T arg1,U arg2,V arg3);

/// <summary>
/// The values 0 and 1 are set explicitly, so they stay the same if members are reordered or one is
/// inserted.
/// </summary>
public enum GAMETYPE
{
    HDC = 0,
    TKC = 1,
}

/// <summary>
/// Any implementation must assign the out double before returning, and the ref string is passed in
/// and may come back changed; __Gen_Hotfix_Delegate3 below has the same shape with object in place
/// of HotfixCalc.
/// </summary>
[XLua.CSharpCallLua]
public delegate int TestOutDelegate(HotfixCalc calc, int a, out double b, ref string c);

/// <summary>
/// [Flags] with one bit per member lets values combine by bitwise OR; the bits start at 24, leaving
/// bits 0 to 23 free of this enum.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 1 << 24,
    /// <summary>
    /// Example: FlipX | Rot90 is 0x01000000 | 0x04000000 = 0x05000000, and HasFlag(FlipX) on that
    /// value is true.
    /// </summary>
    FlipY = 1 << 25,
    Rot90 = 1 << 26
}

namespace HDC
{
    /// <summary>
    /// TKC declares an enum with the same name and values; a file importing both namespaces must
    /// qualify TableScreenEnum, or the name is ambiguous.
    /// </summary>
    public enum TableScreenEnum
    {
        HOME = 0,
        MAP = 1,
        GAME = 2,
        SUCCESS = 3,
    }
}
namespace TKC
{
    public enum TableScreenEnum
    {
        HOME = 0,
        MAP = 1,
        GAME = 2,
        SUCCESS = 3,
    }
}

namespace XLua
{
    /// <summary>
    /// Exposes only getters: a list of types plus, for each type, a list of member names held as
    /// strings.
    /// </summary>
    public interface GCOptimizeConfig
    {
        List<Type> TypeList { get; }
        Dictionary<Type, List<string>> AdditionalProperties { get; }
    }
}


namespace XLua
{
    public interface GenConfig
    {
        List<Type> LuaCallCSharp { get; }

        List<Type> CSharpCallLua { get; }

        /// <summary>
        /// Each blacklist entry is a list of strings rather than a member reference.
        /// </summary>
        List<List<string>> BlackList { get; }
    }
}
namespace FFmpeg.AutoGen
{
    /// <summary>
    /// With one uint field the struct is 32 bits wide on every platform and defaults to 0.
    /// </summary>
    public struct size_t
    {
        public uint value;
    }
}
namespace XLua
{
    public enum GenFlag
    {
        No = 0,    //do not generate to Generated_Code
        GCOptimize = 1,  //generate to Generated_Code and all type accessed by lua can be collected when gc
    }
}
namespace XLua
{
    /// <summary>
    /// Stateless is 0, so default(HotfixFlag) is Stateless.
    /// </summary>
    public enum HotfixFlag
    {
        Stateless = 0,
        Stateful = 1,
    }

}

namespace XLua.LuaDLL
{
    /// Lua支持的CS函数原型
    public delegate Int32 lua_CSFunction(System.IntPtr L);
}
namespace XLua
{
    /// <summary>
    /// Only LUA_GCSTOP is numbered; the rest count up in declaration order (LUA_GCCOLLECT is 2,
    /// LUA_GCSETSTEPMUL is 7), so inserting or moving a member shifts every value after it.
    /// </summary>
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,           /* stop incremental GC */
        LUA_GCRESTART,            /* resume incremental GC */
        LUA_GCCOLLECT,            /* perform a full GC */
        LUA_GCCOUNT,              /* return the total memory currently in use by Lua (in Kbytes) */
        LUA_GCCOUNTB,             /* return the remainder of dividing the total memory currently in use by Lua by 1024 */
        LUA_GCSTEP,               /* perform an incremental step of GC */
        LUA_GCSETPAUSE,           /* set "pause" parameter for GC */
        LUA_GCSETSTEPMUL         /* set "step multiplier" parameter */
    }
}

namespace XLua
{
    public enum LuaThreadStatus
    {
        /// <summary>
        /// LUA_YIELD and the members after it take implicit values from LUA_OK, so LUA_YIELD is 1
        /// and LUA_ERRERR is 5, while LUA_RESUME_ERROR sits below them at -1.
        /// </summary>
        LUA_RESUME_ERROR = -1,
        LUA_OK = 0,
        LUA_YIELD,
        LUA_ERRRUN,
        LUA_ERRSYNTAX,
        LUA_ERRMEM,
        LUA_ERRERR
    }
    /// <summary>
    /// Both take the raw Lua state pointer and a stack index; ObjectCast also receives a target
    /// object and returns the converted result.
    /// </summary>
    public delegate object ObjectCast(IntPtr L, int idx, object target);
    public delegate bool ObjectCheck(IntPtr L, int idx);
}
namespace tk2dRuntime {
    public interface ISpriteCollectionForceBuild {
    	bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
    	void ForceBuild();
    }
}
namespace XLua
{
    public interface ReflectionConfig
    {
        List<Type> ReflectionUse { get; }
    }
}
namespace Tutorial
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public interface Calc
    {
        int add(int a, int b);
    }
}
namespace Tutorial
{
    public struct Param1
    {
        public int x;
        public string y;
    }
}
namespace Tutorial
{
    [LuaCallCSharp(XLua.GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2,
    }
}

namespace XLua
{
    /// <summary>
    /// Every member has an explicit value, so the out-of-order declarations (LUA_TBOOLEAN after
    /// LUA_TSTRING, LUA_TLIGHTUSERDATA last) do not change any number.
    /// </summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,

        LUA_TLIGHTUSERDATA = 2,
    }
}
namespace XLua.TemplateEngine
{
    /// <summary>
    /// Implicit values: Code 0, Eval 1, Text 2.
    /// </summary>
    public enum TokenType { 
        Code, Eval , Text
    };
}
namespace XLua
{
    /// <summary>
    /// The numbered hotfix delegates differ only in signature (p0 is object, LuaTable or
    /// StructTest, and the remaining parameters vary), and C# needs a separate delegate type for
    /// each signature.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate0(object p0);
}
namespace XLuaTest
{
    /// <summary>
    /// Taking System.Array lets one signature accept arrays of any rank and element type.
    /// </summary>
    [XLua.CSharpCallLua]
    public delegate void ArrayAccess(System.Array arr);
}
namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public delegate Vector3 Vector3Param(Vector3 p);
}

namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public delegate int IntParam(int p);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate1(object p0, int p1, int p2);
}
namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public delegate MyStruct CustomValueTypeParam(MyStruct p);
}
namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public interface IExchanger
    {
        void exchange(System.Array arr);
    }
}
namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public delegate decimal DecimalParam(decimal p);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate Vector3 __Gen_Hotfix_Delegate2(object p0, Vector3 p1, Vector3 p2);
}
namespace XLuaTest
{
    [XLua.CSharpCallLua]
    public delegate MyEnum EnumParam(MyEnum p);
}
namespace XLuaTest
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public enum MyEnum
    {
        E1,
        E2,
    }
}

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate3(object p0, int p1, out double p2, ref string p3);
}
namespace XLua
{
    /// <summary>
    /// Same shape as __Gen_Hotfix_Delegate3, with one more object parameter after the ref string.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate4(object p0, int p1, out double p2, ref string p3, object p4);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate GameObject __Gen_Hotfix_Delegate5(StructTest p0, int p1, object p2);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate6(StructTest p0, object p1);
}
namespace XLuaTest
{
    /// <summary>
    /// Passes GenFlag.GCOptimize (value 1), unlike the GenFlag.No types above.
    /// </summary>
    [XLua.LuaCallCSharpAttribute(XLua.GenFlag.GCOptimize)]
    public struct Pedding
    {
        public byte c;
    }
}

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate7(LuaTable p0);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate8(LuaTable p0, int p1);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate9(LuaTable p0, object p1);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate10(LuaTable p0, object p1);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate11(LuaTable p0, object p1, int p2);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate12(LuaTable p0);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate13(int p0, int p1);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate14(object p0, int p1, int p2);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate LuaTable __Gen_Hotfix_Delegate15(object p0);
}
namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate LuaTable __Gen_Hotfix_Delegate16(object p0, int p1, int p2);
}
