using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Telverel.VUE.API.Security;
using TokenConfigService;
using Xunit;

namespace Security.Tests
{
    public class TokenConfigurationHelperTests
    {
        // One method, since MemoryCache.Default is shared by the whole process.
        [Fact]
        public void TokenConfigListReadsTheServiceAndKeepsTheListInTheCache()
        {
            string filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            // The file has a fresh name and the server is not started yet, so this read must
            // throw; the reads after it expect that neither this failure nor the null result is
            // cached.
            Assert.ThrowsAny<Exception>(() => TokenConfigurationHelper.TokenConfigList);

            using var server = new TokenConfigServer(ConfigurationManager.AppSettings["TokenConfigServiceURL"], filePath);
            server.Start();
            try
            {
                // The server is listening but the file does not exist yet, so the service answers
                // 404.
                Assert.Null(TokenConfigurationHelper.TokenConfigList);

                File.Copy(Path.Combine(AppContext.BaseDirectory, "token-configurations.json"), filePath);
                var first = TokenConfigurationHelper.TokenConfigList;
                Assert.Equal(new[] { "Portal", "Mobile" }, first.Select(c => c.SourceApplication));
                Assert.Equal(2, first[1].TokenConfigurationID);
                Assert.Equal("https://issuer.example.test/mobile", first[1].Issuer);
                Assert.Equal("mobile-api", first[1].Audience);
                Assert.Equal(60, first[1].ExpiryTime);
                Assert.Equal("mobile-client-issuer", first[1].ClientIssuer);

                // CacheTimeOut in App.config does not parse, so the 8-hour default must keep the list.
                File.WriteAllText(filePath, @"[ { ""SourceApplication"": ""Changed"" } ]");
                Assert.Equal(new[] { "Portal", "Mobile" }, TokenConfigurationHelper.TokenConfigList.Select(c => c.SourceApplication));
            }
            finally
            {
                File.Delete(filePath);
            }
        }
    }
}
