using System;
using System.Security.Cryptography;
using SELBETO.APP;
using Xunit;

// The Unity stand-in's player loop is one per process: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SELBETO.Tests
{
    // The launch check (AppStart.IsRunApp) refuses every ticket it cannot verify.
    public class LaunchCheckTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("not base64 at all!")]
        [InlineData("AAECAwQFBgcICQoLDA0ODw==")]
        public void TicketsThatCannotBeVerifiedAreRefused(string ticket)
        {
            string key;
            using (RSA rsa = RSA.Create(1024))
                key = rsa.ToXmlString(true);
            AppStart.error = null;
            AppStart appStart = new AppStart(key, "company", "app", 0);

            Assert.False(appStart.IsRunApp(ticket, out ProjectInfo content));
            Assert.Null(content);
            Assert.Equal("验证失败：解密后参数为null或空", AppStart.error);
        }
    }
}
