/*
 * Checks that GlobalCacheDataMng.ClearAll resets the drug choice held in the SelectedDrugDmn
 * singleton to empty values.
 */
using LORVETRO.Domain.Business;
using LORVETRO.Domain.CacheManager;
using Xunit;

namespace LORVETRO.Tests
{
    [Collection("platform")]
    public class GlobalCacheDataMngTests
    {
        [Fact]
        public void GoingHomeClearsTheLastCustomersDrugChoice()
        {
            // Drugs starts as null, so the emptiness check passes only if clearing puts in a new
            // empty collection rather than emptying the old one.
            SelectedDrugDmn.Instance.Drugs = null;
            SelectedDrugDmn.Instance.Sex = "女";
            SelectedDrugDmn.Instance.jiNumber = 3;
            SelectedDrugDmn.Instance.DrugType = 1;
            GlobalCacheDataMng.Instance.ClearAll();
            Assert.Empty(SelectedDrugDmn.Instance.Drugs);
            Assert.Equal("", SelectedDrugDmn.Instance.Sex);
            Assert.Equal(0, SelectedDrugDmn.Instance.jiNumber);
            Assert.Equal(0, SelectedDrugDmn.Instance.DrugType);
        }
    }
}
