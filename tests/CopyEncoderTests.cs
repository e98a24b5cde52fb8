/*
 * Checks that the copy encoder's stored blocks form a deflate stream that DeflateStream from
 * System.IO.Compression decodes back to the input. Encode drives the encoder the way a caller
 * would: non-final blocks while input remains, then a final one. Inflate reads the result back, so
 * the tests compare the round trip rather than the encoder's internals, and a null input is also
 * checked byte for byte.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using Xunit;

public class CopyEncoderTests
{
    // Stored blocks as a deflate stream: non-final ones while more than a block is left, then the final one.
    static byte[] Encode(byte[] data)
    {
        // The 64 spare bytes leave room for block headers; the 70000-byte case uses only 10 of
        // them.
        byte[] buffer = new byte[data.Length + 64];
        OutputBuffer output = new OutputBuffer(buffer);
        DeflateInput input = new DeflateInput { Buffer = data, Count = data.Length };
        CopyEncoder encoder = new CopyEncoder();
        // The loop relies on each call consuming input and lowering Count; the last call marks its
        // block final so the reader stops there.
        while (input.Count > 65531)
        {
            encoder.GetBlock(input, output, false);
        }
        encoder.GetBlock(input, output, true);
        return buffer.Take(output.BytesWritten).ToArray();
    }

    static byte[] Inflate(byte[] deflated)
    {
        MemoryStream inflated = new MemoryStream();
        new DeflateStream(new MemoryStream(deflated), CompressionMode.Decompress).CopyTo(inflated);
        return inflated.ToArray();
    }

    [Fact]
    public void StoredBlocksReadBackAsTheInput()
    {
        byte[] small = { 1, 2, 3 };
        Assert.Equal(small, Inflate(Encode(small)));

        byte[] large = Enumerable.Range(0, 70000).Select(i => (byte)(i * 7)).ToArray();
        byte[] encoded = Encode(large);
        // Each stored block has a 5-byte header (a flag byte, LEN and its complement NLEN), and
        // 70000 bytes take two blocks here, so the output is 70000 + 2 × 5 = 70010 bytes.
        Assert.Equal(large.Length + 10, encoded.Length);
        Assert.Equal(large, Inflate(encoded));
    }

    [Fact]
    public void NullInputGivesAnEmptyFinalBlock()
    {
        byte[] buffer = new byte[8];
        OutputBuffer output = new OutputBuffer(buffer);
        new CopyEncoder().GetBlock(null, output, true);
        // The first byte sets only the final bit with stored type 00; LEN is 0x0000 and NLEN its
        // complement 0xFFFF, so the reader sees an empty last block.
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, buffer.Take(output.BytesWritten));
        Assert.Empty(Inflate(buffer.Take(output.BytesWritten).ToArray()));
    }
}
