using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
#if !UNITY_WEBGL
        private const int PaddingSize = 5;
#else
        private const int PaddingSize = 0;
#endif
        private const int MaxUncompressedBlockSize = 65536;  // 64 K is the largest block size

        public CopyEncoder()
        {
        }
        //
        // * We fill in one uncompressed block.  The block is in "final" form if input==null or 
        // input->Count==0.  Note that when chunking is off (eg., DeflateStream) we only encode final block,
        // otherwise (eg., gzip), we do non-final but pad to Byte boundary, to give subsequent data
        // clean base to produce bitwise reproduceable compressed stream.  When FlushMode==Block we
        // still do pad, since FlushMode applies only at [....] point.
        // * We may not be able to fill in a entire UncompressedBlock because we may fail due to
        // InputBuffer filling up. However, we guarantee this function makes progress by consuming
        // >= 1 input byte or returning. The latter case should occur ODD times, and when it does we should
        // quickly do Huffman encode and then colder for real size. We do fast-path for copy encode because
        // it used in the path which must be optimized.
        // * Because we stop when InputBuffer is exhausted, we should ensure the InputBuffer does not overflow.
        // InputBuffer.FreeCapacity must be no less than (padding) + UncompressedBlock. [Note currentinput.Count
        // does not include whatever in input buffer.)]
        // * But it should not happen because InputBuffer will always be re-filled during CopyEncode until all
        // input is consumed.
        //
        // Notes on 5-byte expansion, for CopyEncoding is cut due to input space:
        // 4 bytes are due to emit LEN & NLEN; 
        // Another extra byte possibly due to leftover bits flush.
        // Finishing the deflate stream may take 2 more bytes: EOB symbol is 7-bit. (But, this will be cut further by 6 bytes of zlib footer...)
        //
        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int availableOutput = 0;
            //
            // Fill the UncompressedBlock IN FINAL FORM
            //
            if ((input != null))
            {
                // Should not overflow, see notes on padding size.
#if !UNITY_WEBGL
                availableOutput = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
#else
                availableOutput = Math.Min(input.Count, output.FreeBytes - output.BitsInBuffer);
#endif

                // If far from filling the InputWindow, we'll be forced to return after making little progress.
                // Also our buffer, extremely small, would oscillate between full (returned them next time up) 
                //  and empty(pull out immediately).
                if (availableOutput > MaxUncompressedBlockSize - PaddingSize)
                {
                    availableOutput = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            // Write the block header
            if (isFinal)
            {
                output.WriteBits(3, 1); // Final stored block
            }
            else
            {
                output.WriteBits(3, 0); // Non-final stored block
            }

            

            // Emit 5 bytes without consuming input
            output.FlushBits();  // emit bit => emit Byte, since there is no partial bit now.
            WriteLenNLen((UInt16)availableOutput, output);

            // Fill in the data buffer
            if ((input != null) && (availableOutput > 0))
            {
                output.WriteBytes(input.Buffer, input.StartIndex, availableOutput); // we tested for space, so we could go fast
                input.ConsumeBytes(availableOutput);
            }
        }

        // Helper method to Write out LEN and NLEN
        private void WriteLenNLen(UInt16 len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            UInt16 NLEN = (UInt16)~len;
            output.WriteUInt16(NLEN);
        }
    }
}
