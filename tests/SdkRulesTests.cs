using EVBEBEX.Kobra8NetSdk.DataElements;
using EVBEBEX.Kobra8NetSdk.Http;
using Xunit;

namespace EVBEBEX.Tests
{
    public class SdkRulesTests
    {
        [Fact]
        public void PudHashIsUpperCaseMd5()
        {
            Assert.Equal("202CB962AC59075B964B07152D234B70", new ServerSettings { PUD = "123" }.PUDHash);
        }
    }
}
