using CSSI.Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Caching;
using System.Text;

namespace Telverel.VUE.API.Security
{
    /// <summary>
    /// Loads token settings from the configured service and keeps them in the default memory cache.
    /// </summary>
    public static class TokenConfigurationHelper
    {
        #region Token Configurations
        /// <summary>
        /// This property method will get all token configurations
        /// 1. Call the API - data returned as string, Deserialize and send the List<TokenAttrubutes>.
        /// 2. If data is available store in cache for 8 hours (Configurable)
        /// 3. If cache exists, read data from cache these token configurations will not chage, so storing for 8 hours in cache is treu.
        /// </summary>
        public static List<TokenAttrubutes> TokenConfigList
        {
            get
            {
                try
                {
                    // Each read goes through the cache or the service, so callers should keep the
                    // list rather than read it repeatedly.
                    return GetTokenConfigs();
                }
                catch (Exception ex)
                {
                    LogUtilityManager.Error(ex.ToString(), ex);
                    // Logged here and rethrown, so callers still see the failure.
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// This call the API.
        /// This url must be present in the web.config with key name "TokenConfigServiceURL"
        /// </summary>
        /// <param name="StatusCode"></param>
        /// <returns></returns>
        private static string CallAPI(ref int StatusCode)
        {
            //create HttpClient
            var client = new HttpClient();
            // A missing setting gives null here, and the Uri constructor then throws, which is
            // logged and rethrown.
            var url = ConfigurationManager.AppSettings["TokenConfigServiceURL"];
           
            try
            {
                Uri uri = new Uri(url);
                //define which type of date to harndle by token (Accpet json data type)
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpContent httpContent = new StringContent(string.Empty, Encoding.UTF8, "application/json");
                // Blocks on the async call; an empty JSON body is posted.
                HttpResponseMessage response = client.PostAsync(uri, httpContent).Result;
                StatusCode = Convert.ToInt32(response.StatusCode);
                var result = response.Content.ReadAsStringAsync();
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    LogUtilityManager.Error(result.Result);
                }
                // The body is returned for any status; the caller decides by StatusCode whether to
                // use it.
                return result.Result;
            }
            catch (Exception ex)
            {
                LogUtilityManager.Error("Exception in calling URL: " + url + "; " + ex.ToString(), ex);
                throw;
            }
            finally
            {
                client.Dispose();
            }
        }

        private static List<TokenAttrubutes> GetTokenConfigs()
        {
            List<TokenAttrubutes> listdata = null;
            ObjectCache cache = MemoryCache.Default;
            CacheItemPolicy policy = new CacheItemPolicy();
            
            // Default of 8 hours; a CacheTimeOut setting that fails to parse leaves it in place.
            double dblCacheTimeOUt = 8; //Cache memory time-out interval of contents in hours currently set to 8 hours which is equal to 1 work day should be modified based on needs
            if (double.TryParse(ConfigurationManager.AppSettings["CacheTimeOut"], out double dblSetting))
                dblCacheTimeOUt = dblSetting;
            //Check if data exist in cache 
            if (cache["TOKENCONFIGURATIONS"] is string cachedConfigs)
            {
                // Cached as a JSON string, so each caller gets its own deserialized list.
                listdata = JsonConvert.DeserializeObject<List<TokenAttrubutes>>(cachedConfigs);
                policy.AbsoluteExpiration = DateTime.Now.AddHours(dblCacheTimeOUt);
                // Add does not replace an existing entry, so this leaves the first expiry in
                // place.
                cache.Add("TOKENCONFIGURATIONS", JsonConvert.SerializeObject(listdata), policy);
            }
            else //read data from API
            {
                int statusCode = 0;
                string responseString = CallAPI(ref statusCode);
                // Any other status returns null and nothing is cached, so the next read calls the
                // service again.
                if (statusCode == 200) //if sucess add to memory for future use.
                {
                    listdata = JsonConvert.DeserializeObject<List<TokenAttrubutes>>(responseString);
                    policy.AbsoluteExpiration = DateTime.Now.AddHours(dblCacheTimeOUt);
                    cache.Add("TOKENCONFIGURATIONS", JsonConvert.SerializeObject(listdata), policy);
                }
            }
            return listdata;
        }
    }
}
