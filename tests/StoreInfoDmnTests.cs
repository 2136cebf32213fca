/*
 * Checks that StoreInfoDmn loads the monthly bill, cost info, scan window, abnormal-pool flag and
 * remote time for the seeded store 1001. It then switches to the unknown store 1002 to see each
 * call fail.
 */
using System;
using LORVETRO.Domain.Store;
using LORVETRO.Trade;
using Xunit;

namespace LORVETRO.Tests
{
    [Collection("platform")]
    public class StoreInfoDmnTests
    {
        [Fact]
        public void StoreBillCostAndScanLimitsComeFromThePlatform()
        {
            StoreInfoDmn store = StoreInfoDmn.Instance;
            Assert.True(store.getMonthlyBill());
            Assert.Equal(0, store.GetStoreCostInfo());
            StoreERPInfo bill = store.storeERPInfo;
            // These match the seeded store: pay mode, total 500, threshold 50, continue flag and
            // 470 used.
            Assert.Equal("连锁 500 50 True 470", string.Join(" ", bill.payMode, bill.totalCount, bill.threshold, bill.isContinue, bill.usedCount));
            Assert.True(store.IsConsultTimeLimit);
            Assert.False(store.IsInAbnormalPool);
            // The seeded scan window runs from 00:00 to 23:59:59, so this holds almost all day.
            Assert.True(store.isInLimitTime());
            DateTime remote = DateTime.MinValue;
            Assert.True(store.GetRemoteTime(ref remote));
            // The server runs on this machine, so its time should fall within a minute of local
            // time.
            Assert.InRange(remote, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

            // storeID lives on a shared singleton, and the finally block restores 1001 for the
            // other tests in the collection.
            RequestCachData.Instance.storeID = "1002";
            try
            {
                Assert.False(store.getMonthlyBill());
                Assert.Equal("no store 1002", store.PartFailReason);
                Assert.Equal(1, store.GetStoreCostInfo());
            }
            finally
            {
                RequestCachData.Instance.storeID = "1001";
            }
        }
    }
}
