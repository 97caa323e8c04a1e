// Stand-in for the fiscal device (and the OpenTelemetry collector), written for this project's
// tests and tries. This file is the collector part: a small generic walker over the protobuf wire
// format that OTLP/HTTP bodies use, collecting the strings that look like names (metric names,
// span names, attribute keys and values such as "operation.name" or "DoCheque").
using System;
using System.Collections.Generic;
using System.Text;

namespace ValrilinDevice
{
    static class ProtobufNames
    {
        const int MaxDepth = 32;

        /// <summary>
        /// Returns the distinct name-like strings found in the message, in the order first seen.
        /// A body that is not a protobuf message gives an empty list.
        /// </summary>
        public static List<string> Collect(byte[] body)
        {
            var found = new List<string>();
            if (!TryWalk(body, 0, body.Length, found, 0))
            {
                found.Clear();
            }

            var distinct = new List<string>();
            var seen = new HashSet<string>(StringComparer.Ordinal);
            foreach (var name in found)
            {
                if (seen.Add(name))
                {
                    distinct.Add(name);
                }
            }
            return distinct;
        }

        /// <summary>
        /// Walks the fields in bytes [pos, end). Returns false when the bytes are not a well-formed
        /// message; names found on the way are then left in a list the caller throws away.
        /// </summary>
        static bool TryWalk(byte[] b, int pos, int end, List<string> names, int depth)
        {
            if (depth > MaxDepth)
            {
                return false;
            }

            while (pos < end)
            {
                if (!TryReadVarint(b, ref pos, end, out var tag) || tag >> 3 == 0)
                {
                    return false;
                }

                switch ((int)(tag & 7))
                {
                    case 0: // varint
                        if (!TryReadVarint(b, ref pos, end, out _))
                        {
                            return false;
                        }
                        break;
                    case 1: // 64-bit
                        pos += 8;
                        break;
                    case 5: // 32-bit
                        pos += 4;
                        break;
                    case 2: // length-delimited: a string, bytes or a nested message
                        if (!TryReadVarint(b, ref pos, end, out var length) || length > (ulong)(end - pos))
                        {
                            return false;
                        }
                        var start = pos;
                        pos += (int)length;
                        var text = AsPrintableText(b, start, (int)length);
                        if (text != null)
                        {
                            if (LooksLikeName(text))
                            {
                                names.Add(text);
                            }
                        }
                        else
                        {
                            var nested = new List<string>();
                            if (TryWalk(b, start, pos, nested, depth + 1))
                            {
                                names.AddRange(nested);
                            }
                        }
                        break;
                    default: // groups (3, 4) and unknown wire types are not expected in OTLP
                        return false;
                }

                if (pos > end)
                {
                    return false;
                }
            }
            return true;
        }

        static bool TryReadVarint(byte[] b, ref int pos, int end, out ulong value)
        {
            value = 0;
            for (var shift = 0; shift < 70; shift += 7)
            {
                if (pos >= end)
                {
                    return false;
                }
                var current = b[pos++];
                value |= (ulong)(current & 0x7F) << shift;
                if ((current & 0x80) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The bytes as text when they are valid UTF-8 without control characters.</summary>
        static string AsPrintableText(byte[] b, int start, int length)
        {
            if (length == 0)
            {
                return null;
            }

            string text;
            try
            {
                text = new UTF8Encoding(false, true).GetString(b, start, length);
            }
            catch (DecoderFallbackException)
            {
                return null;
            }

            foreach (var c in text)
            {
                if (char.IsControl(c))
                {
                    return null;
                }
            }
            return text;
        }

        /// <summary>At least 3 of letters, digits, '.', '_', '-', with at least one letter.</summary>
        static bool LooksLikeName(string text)
        {
            if (text.Length < 3)
            {
                return false;
            }

            var hasLetter = false;
            foreach (var c in text)
            {
                if (c < 128 && char.IsLetter(c))
                {
                    hasLetter = true;
                }
                else if (!(c < 128 && char.IsDigit(c)) && c != '.' && c != '_' && c != '-')
                {
                    return false;
                }
            }
            return hasLetter;
        }
    }
}
