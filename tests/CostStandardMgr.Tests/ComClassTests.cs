using CostStandardMgr;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>The COM class's own jobs: Add, format-and-check, budget files.</summary>
    public class ComClassTests
    {
        [Fact]
        public void Add_returns_the_sum()
        {
            CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
            Assert.Equal(5, mgr.Add(2, 3));
        }
    }
}
