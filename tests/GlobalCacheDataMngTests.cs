using LORVETRO.Domain.Business;
using LORVETRO.Domain.CacheManager;
using Xunit;

namespace LORVETRO.Tests
{
    [Collection("platform")]
    public class GlobalCacheDataMngTests
    {
        [Fact]
        public void GoingHomeClearsAScanThatSentNoDrugList()
        {
            SelectedDrugDmn.Instance.Drugs = null;
            GlobalCacheDataMng.Instance.ClearAll();
            Assert.Empty(SelectedDrugDmn.Instance.Drugs);
        }
    }
}
