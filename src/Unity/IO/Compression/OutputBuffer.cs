/*
 * Packs bits into a caller-supplied array, lowest bit first: WriteBits stores full bytes at pos
 * and keeps up to seven leftover bits, and FlushBits pads those bits out to a byte, so WriteUInt16
 * and WriteBytes line up with the bit stream only after a flush.
 */
using System;

namespace Unity.IO.Compression
{
    // Writes deflate's bit stream, least significant bit first, into a byte array.
    internal class OutputBuffer
    {
        private readonly byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        public OutputBuffer(byte[] output)
        {
            byteBuffer = output;
        }

        public int BytesWritten => pos;
        public int FreeBytes => byteBuffer.Length - pos;

        // Bytes that the bits still held will take once flushed.
        public int BitsInBuffer => (bitCount + 7) / 8;

        public void WriteBits(int n, uint bits)
        {
            // With 3 bits held, WriteBits(5, x) puts x's five bits above them, which makes 8, so
            // one byte is stored and nothing is left over.
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        public void FlushBits()
        {
            if (bitCount > 0)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf = 0;
                bitCount = 0;
            }
        }

        public void WriteUInt16(UInt16 value)
        {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
