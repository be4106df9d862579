using System.Threading;
using System.Threading.Tasks;
using IRManager.Services;
using Xunit;

namespace IRManager.Tests
{
    public class LearningTests
    {
        [Fact]
        public void LearnReturnsTheCodeTheRemoteSent()
        {
            USBuirtServices services = USBuirtServices.GetUSBuirtServices();
            Task<string> learn = Task.Run(() => services.LearnIRCodePronto());
            // Gives the learn time to start, so the check below shows it is waiting for a key
            // press.
            Thread.Sleep(300);
            Assert.False(learn.IsCompleted);

            TestSetup.Press("0000 006D 0000 0001 0010 0020");

            Assert.True(learn.Wait(5000));
            Assert.Equal("0000 006D 0000 0001 0010 0020", learn.Result);
            Assert.Equal(100, services.GetPercentLearned());
        }

        [Fact]
        public void CancelledLearnReturnsNull()
        {
            USBuirtServices services = USBuirtServices.GetUSBuirtServices();
            Task<string> learn = Task.Run(() => services.LearnIRCodePronto());
            Thread.Sleep(300);

            services.CanceledLearning();

            Assert.True(learn.Wait(5000));
            Assert.Null(learn.Result);
            Assert.Equal(0, services.GetPercentLearned());
        }
    }
}
