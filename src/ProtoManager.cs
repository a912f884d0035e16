using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// 协议对象与字节流互转（Pack = 1 的顺序布局）
/// </summary>
public static class ProtoManager
{
    /// <summary>
    /// Null gives null. A fixed array that is null or shorter than its SizeConst is sent padded
    /// with zeros; the caller's object is left as it was.
    /// </summary>
    public static byte[] StructToBytes(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        obj = PadArrays(obj);
        int size = Marshal.SizeOf(obj.GetType());
        byte[] bytes = new byte[size];
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.StructureToPtr(obj, ptr, false);
            Marshal.Copy(ptr, bytes, 0, size);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return bytes;
    }

    /// <summary>
    /// Reads a t from data at offset. A payload shorter than t is read as if padded with zeros.
    /// </summary>
    public static object BytesToStruct(byte[] data, int offset, Type t)
    {
        int size = Marshal.SizeOf(t);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            byte[] buf = new byte[size];
            Array.Copy(data, offset, buf, 0, Math.Max(0, Math.Min(size, data.Length - offset)));
            Marshal.Copy(buf, 0, ptr, size);
            return Marshal.PtrToStructure(ptr, t);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }

    public static byte GetBitValue(byte data, int startBit, int bitCount)
    {
        return (byte)((data >> startBit) & ((1 << bitCount) - 1));
    }

    public static void SetBitValue(ref byte data, byte value, int startBit, int bitCount)
    {
        int mask = ((1 << bitCount) - 1) << startBit;
        data = (byte)((data & ~mask) | ((value << startBit) & mask));
    }

    static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    static readonly Dictionary<Type, bool> s_hasArrays = new Dictionary<Type, bool>();

    // A copy of obj whose fixed arrays, and those of the records inside it, are full size. Only
    // array fields and records holding arrays are read by reflection: those types hold references,
    // so their fields are aligned (reading an unaligned Pack = 1 field by reflection faults on ARM).
    static object PadArrays(object obj)
    {
        if (!HasArrays(obj.GetType()))
        {
            return obj;
        }
        object copy = s_clone.Invoke(obj, null);
        foreach (FieldInfo f in Fields(obj.GetType()))
        {
            MarshalAsAttribute ma = f.GetCustomAttribute<MarshalAsAttribute>();
            if (ma != null && ma.Value == UnmanagedType.ByValArray)
            {
                Array value = (Array)f.GetValue(copy);
                Type elem = f.FieldType.GetElementType();
                Array full = Array.CreateInstance(elem, ma.SizeConst);
                if (value != null)
                {
                    Array.Copy(value, full, Math.Min(value.Length, full.Length));
                }
                for (int i = 0; HasArrays(elem) && i < full.Length; i++)
                {
                    full.SetValue(PadArrays(full.GetValue(i)), i);
                }
                f.SetValue(copy, full);
            }
            else if (HasArrays(f.FieldType) && f.GetValue(copy) != null)
            {
                f.SetValue(copy, PadArrays(f.GetValue(copy)));
            }
        }
        return copy;
    }

    static FieldInfo[] Fields(Type t)
    {
        return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    static bool HasArrays(Type t)
    {
        lock (s_hasArrays)
        {
            if (!s_hasArrays.TryGetValue(t, out bool has))
            {
                s_hasArrays[t] = false;
                has = !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && Array.Exists(Fields(t), f =>
                    f.GetCustomAttribute<MarshalAsAttribute>()?.Value == UnmanagedType.ByValArray || HasArrays(f.FieldType));
                s_hasArrays[t] = has;
            }
            return has;
        }
    }
}
