using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Reads the default app.ini, whose SpeciesOrder is {11,12,13,14,21,...,97}.
    /// </summary>
    public class CustomOrderTests
    {
        [Fact]
        public void MapsTheSpeciesOrderToPositionsInTheValidValues()
        {
            // 12, 13, 14 and the other codes that are not valid values here are skipped.
            Assert.Equal(new List<int> { 1, 0, 2 }, CustomOrder.GetCustomOrder("SpeciesOrder", new string[] { "21", "11", "30" }));
        }

        [Fact]
        public void GivesFewerEntriesForCodesOrKeysThatAreMissing()
        {
            Assert.Equal(new List<int> { 0 }, CustomOrder.GetCustomOrder("SpeciesOrder", new string[] { "11", "99" }));
            Assert.Empty(CustomOrder.GetCustomOrder("NoSuchKey", new string[] { "11", "21" }));
        }
    }
}
