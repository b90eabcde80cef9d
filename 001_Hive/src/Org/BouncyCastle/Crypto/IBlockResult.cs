/*
 * A result collected either as a new array or into a buffer at an offset.
 */
using Org.BouncyCastle.Utilities;

namespace Org.BouncyCastle.Crypto
{
    public interface IBlockResult
    {
        byte[] Collect();
     
        int Collect(byte[] destination, int offset);
    }

}
