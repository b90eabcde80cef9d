/*
 * A calculator fed through its Stream, whose outcome comes from GetResult.
 */
using System.IO;

namespace Org.BouncyCastle.Crypto
{
    public interface IStreamCalculator
    {
        Stream Stream { get; }

        object GetResult();
    }
}
