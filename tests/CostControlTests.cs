/*
 * Checks the cost-control chain. Each strategy is built with the next link, decides from the usage
 * figures in a dictionary whether to pass, and calls that next link only on some outcomes. A
 * counting Reached link ends each chain, so a test can tell a link that passed by itself from one
 * that handed over. Plan builds the figures under the keys the links read.
 */
using System.Collections.Generic;
using LORVETRO.Bussiness.Manager.BusiStrategy.CostControl;
using Xunit;

namespace LORVETRO.Tests
{
    public class CostControlTests
    {
        // The last link of a test chain: passes and counts how often it was reached.
        private class Reached : CostCtrlBase
        {
            public int Times;

            public Reached() : base(null, null)
            {
            }

            public override bool Excute(ref string strMessage, Dictionary<string, object> pairs = null)
            {
                Times++;
                return true;
            }
        }

        /// <summary>
        /// used is an object so that a test can pass in a count of the wrong type.
        /// </summary>
        private static Dictionary<string, object> Plan(object used, int total, int threshold = 0, bool isContinue = false)
        {
            return new Dictionary<string, object> { { "usedCount", used }, { "totalCount", total }, { "threshold", threshold }, { "isContinue", isContinue } };
        }

        [Fact]
        public void PayModeDecidesWhetherTheChainRunsAndNamesTheScope()
        {
            Reached next = new Reached();
            string monthly = "包月", chain = "连锁", store = "单店", other = "按次";
            // The monthly mode passes without reaching the next link and leaves the text
            // unchanged. The chain and single-store modes reach it and get a scope word put in
            // front of the text. Any other mode fails, so of three passes only two count.
            Assert.True(new PayModeStrategy(next, null).Excute(ref monthly));
            Assert.True(new PayModeStrategy(next, null).Excute(ref chain));
            Assert.True(new PayModeStrategy(next, null).Excute(ref store));
            Assert.False(new PayModeStrategy(next, null).Excute(ref other));
            Assert.Equal(2, next.Times);
            Assert.Equal(new[] { "包月", "本连锁连锁", "本店单店" }, new[] { monthly, chain, store });
        }

        [Fact]
        public void CountLinksPassOnlyWithinTheirLimits()
        {
            string message = "";
            Reached next = new Reached();
            Assert.True(new ExceededCountOverStrategy(next, null).Excute(ref message, Plan(4, 5)));
            Assert.False(new ExceededCountOverStrategy(next, null).Excute(ref message, Plan(5, 5)));
            // With 8 of 10 used, 2 remain: threshold 3 passes and threshold 2 fails.
            Assert.True(new IsUsedCountOverThresholdStrategy(next, null).Excute(ref message, Plan(8, 10, 3)));
            Assert.False(new IsUsedCountOverThresholdStrategy(next, null).Excute(ref message, Plan(8, 10, 2)));
            // isContinue lets a used-up plan (5 of 5) pass where it would otherwise fail.
            Assert.True(new IsUsageCountOverContinueStrategy(next, null).Excute(ref message, Plan(5, 5, 0, true)));
            Assert.False(new IsUsageCountOverContinueStrategy(next, null).Excute(ref message, Plan(5, 5)));
            // Only the three passing calls reached the next link; the failing ones stopped before
            // it.
            Assert.Equal(3, next.Times);
        }

        [Fact]
        public void EachLinkSeesTheFiguresTheChainWasGiven()
        {
            string message = "";
            Reached next = new Reached();
            CostCtrlBase chain = new ExceededCountOverStrategy(new IsUsedCountOverThresholdStrategy(next, null), null);
            Assert.True(chain.Excute(ref message, Plan(8, 10, 3)));
            // For 8 of 10 the first link passes either way. With threshold 2 the second link then
            // fails, so only the first run reaches the end.
            Assert.False(chain.Excute(ref message, Plan(8, 10, 2)));
            Assert.Equal(1, next.Times);
        }

        [Fact]
        public void TwoWayLinkGoesOnWhenUsedUpAndPassesOtherwise()
        {
            string message = "";
            Reached next = new Reached();
            // When used up (5 of 5) this link hands over to the next one. With a count left (4 of
            // 5) it returns true by itself and never reaches it.
            Assert.True(new UsageCountOverStrategy(next, null).Excute(ref message, Plan(5, 5)));
            Assert.Equal(1, next.Times);
            Assert.True(new UsageCountOverStrategy(next, null).Excute(ref message, Plan(4, 5)));
            Assert.Equal(1, next.Times);
        }

        [Fact]
        public void BrokenPairStopsTheChain()
        {
            string message = "";
            Reached next = new Reached();
            // A count given as the string "4", or a missing totalCount, makes a link fail without
            // reaching the next one rather than throw.
            Assert.False(new ExceededCountOverStrategy(next, null).Excute(ref message, Plan("4", 5)));
            Assert.False(new UsageCountOverStrategy(next, null).Excute(ref message, new Dictionary<string, object> { { "usedCount", 5 } }));
            Assert.Equal(0, next.Times);
        }
    }
}
