using System.Collections.Generic;
using AutoScale.Business.PropertyUI;
using Xunit;

namespace AutoScale.Tests
{
    public class PropertyUITests
    {
        [Fact]
        public void WeighingErrorNotifyRaisesOnlyOnARealChange()
        {
            var notify = new WeighingErrorNotify();
            var raised = new List<string>();
            notify.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            notify.ErrorBarcode = "B001";
            notify.ErrorBarcode = "B001";

            Assert.Equal(new[] { "ErrorBarcode" }, raised);
        }
    }
}
