/*
 * Purchase settings section of the app profile. The two receipt-verifier flags are shown only for
 * iOS profiles, and the editor simulation flags choose the result code for simulated operations.
 * The product collection is NonSerialized, so it is not saved with the profile, starts empty in
 * each new instance and is filled by the builder extensions.
 */
using System;
using Hive;
using Hive.InAppPurchases;
using Hive.Application;

[Serializable]
public sealed class InAppPurchasesExtension : AppProfileExtension
{
    [ToggleLeft("Enable iTunes Receipt Verifier")]
    [AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    public bool EnableItunesReceiptVerifier;

    [ToggleLeft("Request products data on startup")] 
    public bool RequestProductsDataOnStartup;

    [ToggleLeft]
    [AppProfileFilter(ProfileType = typeof(IosAppProfile))]
    public bool EnableLocalReceiptVerifier = true;
    
    public bool SimulateInEditor = true;

    public InAppResultCodes SimulatedOperationsResult = InAppResultCodes.Ok;

    [NonSerialized]
    private InAppProductsCollection _products = new InAppProductsCollection();

    public override bool CanDisable
    {
        get { return true; }
    }

    public InAppProductsCollection Products
    {
        get { return _products; }
    }
}
