/*
 * The cross-promotion source, with explicit values zero and one.
 */
namespace Hive.PellaVik
{
    public enum CrossPromoType
    {
        Veltano = 0,
        Tapdaq = 1
    }
}
