/*
 * Fetches the latest version of a program type at a store from an update server, posting a request
 * through one shared HTTP helper and unpacking the reply.
 */
using System;
using System.Security.Authentication;
using System.Runtime.Serialization.Json;

namespace Updater
{
    public class APPMWebService
    {
        private string tokenId = "";
        private HttpWebService web = new HttpWebService();
        public string sBaseUrl = "";
        private static APPMWebService instance;

        /// <summary>
        /// Built once on the first call, then reused.
        /// </summary>
        public static APPMWebService GetInstance()
        {
            if (instance == null)
            {
                instance = new APPMWebService();
            }
            return instance;
        }

        public int GetLatestVersion(string updateUrl, string programType, long storeId, ref Version version)
        {
            try
            {
                VersionParam param = new VersionParam();
                param.type = Convert.ToInt32(programType);
                param.storeId = storeId;

                Result<Version> result = null;
                web.PostHttpData<VersionParam, Result<Version>>(updateUrl, param, ref result, 15000);
                // Prefers resultObject and falls back to result when it is null.
                version = (result.resultObject == null ? result.result : result.resultObject);

                return Convert.ToInt32(result.resultCode);
            }
            catch (Exception e)
            {
                // Any failure, even a non-numeric programType, is rethrown with the original as
                // the inner exception.
                throw new Exception("调用获取升级版本信息接口失败", e);
            }
        }
    }
}
