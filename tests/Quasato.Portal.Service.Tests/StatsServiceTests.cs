using System.Collections.Generic;
using Quasato.Portal.Object;
using Stubs.Portal;
using Xunit;

namespace Quasato.Portal.Service.Tests
{
    public class StatsServiceTests
    {
        /// <summary>
        /// The StatsService proxy, pointed by its StatsServiceUrl setting at the stand-in, gets a
        /// new id and sends the action counts under it, built as UserStatistics2 builds them.
        /// </summary>
        [Fact]
        public void GetNewIdAndLogActionsReachTheService()
        {
            using (StatsServiceStandIn standIn = new StatsServiceStandIn("http://localhost:8731/"))
            {
                StatsService stats = new StatsService();
                string id = stats.GetNewId(3, 1);
                Assert.Contains(id, standIn.Ids);

                Dictionary<string, int> counts = new Dictionary<string, int>();
                counts.Add("Dial", 2);
                counts.Add("SendSms", 5);
                stats.LogActions(id, new ActionCountList(counts));

                Assert.Equal(counts, standIn.GetActionCounts(id));
            }
        }
    }
}
