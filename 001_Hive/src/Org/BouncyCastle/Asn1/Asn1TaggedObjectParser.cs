namespace Org.BouncyCastle.Asn1
{
    public interface Asn1TaggedObjectParser
        : IAsn1Convertible
    {
        int TagNo { get; }

        /**
         * Return the object held in this tagged object as a parser assuming it has
         * the type of the passed in tag. If the object doesn't have a parser
         * associated with it, the base object is returned.
         */
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }
}
