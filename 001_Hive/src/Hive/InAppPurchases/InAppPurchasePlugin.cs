/*
 * Host plugin for in-app purchases. It declares the purchase join point so listeners can attach
 * and declares no locked join points. When the host runs, it starts InAppPurchases with the
 * settings given at construction and then passes control to the next plugin.
 */
using System.Collections.Generic;
using Hive.AopParadigm;
using Hive.InAppPurchases.Aop.JoinPoints;

namespace Hive.InAppPurchases
{
    internal class InAppPurchasePlugin : IHivePlugin, IAopJoinPointsDeclarator
    {
        private readonly InAppPurchasesExtension _settings;


        public InAppPurchasePlugin(InAppPurchasesExtension settings)
        {
            _settings = settings;
        }

        public string Name => "InAppPurchase";

        public IEnumerable<IAopJoinPointDefinition> GetAopJoinPoints()
        {
            return new[]
            {
                new OnBillingProductPurchaseJPD(),
            };
        }

        public IEnumerable<IAopJoinPointDefinition> GetAopLockedJoinPoints()
        {
            return new List<IAopJoinPointDefinition>();
        }

        public void Configure()
        {
        }

        public void Run(IHostRunningContext context)
        {
            // Purchases start before RunNext, so plugins later in the chain run after purchases
            // have started.
            InAppPurchases.Run(_settings);
            context.RunNext();
        }
    }
}
