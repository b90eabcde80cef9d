/*
 * Enums shared by the zlib code. Public ones let callers pick a compression strategy, a direction
 * and a flush mode, while internal ones track block progress, the stream flavor and the deflate
 * flavor. CompressionStrategy, CompressionMode and FlushType take implicit values from 0 in
 * declaration order, so Default, Compress and None are each the default of an unset field. For
 * example, FlushType numbers None 0, Partial 1, Sync 2, Full 3 and Finish 4, and inserting a
 * member anywhere but the end shifts the numbers after it. None carries [Flags], so each is a
 * single choice, not a bit set.
 */
namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// The compression strategy to be used.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This type is used to specify the zlib compression strategy to use when compressing
    /// data. An "unfiltered" strategy allows the full range of compression levels to be
    /// used. A "filtered" strategy is designed for data produced by a filter (or predictor), 
    /// such as <see href="http://en.wikipedia.org/wiki/Delta_encoding">delta encoding data</see>.  Filtered data consists mostly of small values with a somewhat
    /// random distribution.  In this case, the compression algorithm is tuned to
    /// compress them better. 
    /// </para>
    /// <para> 
    /// The "filtered" strategy forces more Huffman coding and less string matching, it is
    /// somewhat intermediate between <c>Default</c> and <c>HuffmanOnly</c>. <c>Default</c> is
    /// designed to be the most effective compression method for data that is
    /// not the output of a filter.  Uncompressible data will be stored with
    /// zero compression expansion.
    /// </para>
    /// </remarks>
    public enum CompressionStrategy
    {
        /// <summary>
        /// The default strategy is probably the best for most types of data.
        /// </summary>
        Default,

        /// <summary>
        /// The <c>Filtered</c> strategy is intended to be used for most filtered data.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This strategy is to be used when the data, or a read/write block, is
        /// known up front to be the output from a Filter, or a filter cascade.
        /// This strategy can do byte-by-byte differencing of the uncompressed data,
        /// followed by a deflate using a scheme optimized for the resulting
        /// statistics. For example, <see href="http://en.wikipedia.org/wiki/Delta_encoding">delta encoding</see> is much more effective when used with <c>CompressionStrategy.Filtered</c>.
        /// </para>
        /// <para>
        /// Filtered data consists mostly of small values with a somewhat random
        /// distribution.  In this case, the compression algorithm is tuned to
        /// compress them better. The effect of <c>Filtered</c> is to force more
        /// Huffman coding and less string matching; it is a half-step between
        /// <c>CompressionLevel.Default</c> and <c>CompressionStrategy.HuffmanOnly</c>. 
        /// </para>
        /// </remarks>
        Filtered,

        /// <summary>
        /// Using <c>HuffmanOnly</c> will force the compressor to do Huffman encoding only, with no string matching. 
        /// </summary>
        HuffmanOnly,
    }

    /// <summary>
    /// An enum to specify the direction of transcoding - whether to compress or decompress.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Used to specify that the stream should compress the data going into the stream.
        /// </summary>
        Compress,

        /// <summary>
        /// Used to specify that the stream should decompress the data when in the stream. 
        /// </summary>
        Decompress
    }

    /// <summary>
    /// Internal to the assembly, so only code inside it can produce or test these values. They are
    /// set explicitly to 0 through 3 in declaration order, so reordering the members would leave
    /// each number unchanged, and NeedMore, at 0, is the default of an unset field.
    /// </summary>
    internal enum BlockState
    {
        /// <summary>
        /// block not completed, need more input or more output
        /// </summary>
        NeedMore = 0,

        /// <summary>
        /// block flush performed
        /// </summary>
        BlockDone = 1,

        /// <summary>
        /// finish started, need only more output at next deflate
        /// </summary>
        FinishStarted = 2,

        /// <summary>
        /// finish done, accept no more input or output
        /// </summary>
        FinishDone = 3
    }

    /// <summary>
    /// Describes how to flush the current deflate operation.
    /// </summary>
    /// <remarks>
    /// The different FlushType values are useful when using a Deflate in a streaming application.
    /// </remarks>
    public enum FlushType
    {
        /// <summary>No flush at all.</summary>
        None,

        /// <summary>Closes the current block, but doesn't flush it to 
        /// the output. Used internally only in hypothetical 
        /// scenarios.  This was supposed to be removed by Zlib, but it is
        /// still in use in some edge cases.
        /// </summary> 
        Partial,

        /// <summary>
        /// Use this during compression to specify that all pending output should be
        /// flushed to the output buffer and the output should be aligned on a byte
        /// boundary.  You might use this in a streaming communication scenario, so that
        /// the decompressor can get all input data available so far. When using this
        /// with a ZlibCodec, <c>AvailableBytesIn</c> will be zero after the call if
        /// enough output space has been provided before the call.  Flushing will
        /// degrade compression and so it should be used only when necessary.
        /// </summary>
        Sync,

        /// <summary>
        /// Use this during compression to specify that all output should be flushed, as
        /// with <c>FlushType.Sync</c>, but also, the compression state should be reset
        /// so that decompression can restart from this point if previous compressed
        /// data has been damaged or if random access is desired.  Using
        /// <c>FlushType.Full</c> too often can significantly degrade the compression.
        /// </summary>
        Full,

        /// <summary>Signals the end of the compression/decompression stream.</summary>
        Finish,
    }

    /// <summary>
    /// Internal container flavors with explicit values, so moving or adding members leaves ZLIB,
    /// DEFLATE and GZIP unchanged. None of them is 0, so default(ZlibStreamFlavor) matches no named
    /// member.
    /// </summary>
    internal enum ZlibStreamFlavor { ZLIB = 1950, DEFLATE = 1951, GZIP = 1952 }

    /// <summary>
    /// Internal and implicitly numbered: Store 0, Fast 1, Slow 2. An unset field therefore means
    /// Store, and appending at the end is the only change that keeps these numbers.
    /// </summary>
    internal enum DeflateFlavor { Store, Fast, Slow }
}
