/*
 * Converts a Level to and from a Unity NetworkWriter/NetworkReader stream. _WriteLevel_None writes
 * its fields, using the array writers for the two arrays, and _ReadLevel_None rebuilds a Level
 * through the matching array readers. Each array goes out as a UInt16 count followed by its
 * elements, and each reader must consume exactly what its writer produced, in the same order.
 */
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using UnityEngine;

namespace Unity
{

[StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
public class GeneratedNetworkCode
{
    public static void _WriteArrayString_None(NetworkWriter writer, string[] value)
    {
        if (value ==null)
        {
            // A null array is written as count 0, so the reader gets back an empty array, not
            // null.
            writer.Write((System.UInt16)0);
        }
        else
        {
            System.UInt16 length = (System.UInt16)value.Length;
            writer.Write(length);
            for (System.UInt16 i = 0; i < value.Length; i++)
            {
                writer.Write(value[i]);
            }
        }
    }

    public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
    {
        if (value ==null)
        {
            writer.Write((System.UInt16)0);
        }
        else
        {
            System.UInt16 length = (System.UInt16)value.Length;
            writer.Write(length);
            for (System.UInt16 i = 0; i < value.Length; i++)
            {
                // Each int is cast to UInt32 and packed, and the reader casts it back, so -1
                // travels as 4294967295 and returns as -1.
                writer.WritePackedUInt32((System.UInt32)value[i]);
            }
        }
    }

    public static void _WriteLevel_None(NetworkWriter writer, Level value)
    {
        // This field order must match _ReadLevel_None: numAnswerRight, answer, idAnswer, fileName.
        writer.WritePackedUInt32((System.UInt32)value.numAnswerRight);
        Unity.GeneratedNetworkCode._WriteArrayString_None(writer, value.answer);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(writer, value.idAnswer);
        writer.Write(value.fileName);
    }


    public static System.String[] _ReadArrayString_None(NetworkReader reader)
    {
        int num = reader.ReadUInt16();
        // Count 0 yields a new empty array, covering both empty and null arrays on the write side.
        if (num == 0)
            return new System.String[0];
        System.String[] value = new System.String[num];
        for (int i = 0; i < num; i++)
        {
            value[i] = reader.ReadString();
        }
        return value;
    }

    public static System.Int32[] _ReadArrayInt32_None(NetworkReader reader)
    {
        int num = reader.ReadUInt16();
        if (num == 0)
            return new System.Int32[0];
        System.Int32[] value = new System.Int32[num];
        for (int i = 0; i < num; i++)
        {
            value[i] = (int)reader.ReadPackedUInt32();
        }
        return value;
    }

    public static Level _ReadLevel_None(NetworkReader reader)
    {
        // Initializer assignments run top to bottom, so the reads consume the stream in the order
        // _WriteLevel_None wrote it.
        return new Level {
            numAnswerRight = (int)reader.ReadPackedUInt32(),
            answer = Unity.GeneratedNetworkCode._ReadArrayString_None(reader),
            idAnswer = Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader),
            fileName = reader.ReadString()
        };
    }
}
}
