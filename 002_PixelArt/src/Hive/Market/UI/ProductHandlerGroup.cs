/*
 * Standard handler set for a shop button, with each handler a serialized field configured in the
 * inspector.
 */
using System.Collections.Generic;
using Hive.Market.UI.Handlers;

namespace Hive.Market.UI
{
    public class ProductHandlerGroup : HandlerGroup
    {
        public LoadPart LoadPart = new LoadPart();
        public ConsumedPart ConsumedPart = new ConsumedPart();
        public TextPricePart TextPricePart = new TextPricePart();
        public WaitingIndicatorPart WaitingIndicatorPart = new WaitingIndicatorPart();
        public WaitScreenHandler WaitScreenPart = new WaitScreenHandler();
		public SucceededPart SucceededPart = new SucceededPart();
        
        public override IList<IHandler> Handlers
		{
			get
			{
                // Builds a new list on every access over the same handler instances, so Remove in
                // OnDestroy unsubscribes the same delegates that Attach added. List order is
                // subscription order, so for a shared event LoadPart runs before
                // WaitingIndicatorPart.
                var parts = new List<IHandler>();
			    parts.Add(LoadPart);
			    parts.Add(ConsumedPart);
			    parts.Add(TextPricePart);
                parts.Add(WaitingIndicatorPart);
                parts.Add(WaitScreenPart);
			    parts.Add(SucceededPart);
                return parts;
			}
		}
    }
}
