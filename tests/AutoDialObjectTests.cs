/*
 * Checks that ArrayList.Sort, through the sites' own comparison, puts AutoDialObject sites in name
 * order, and that ToString gives each site's name.
 */
using System.Collections;
using DalleRex.CommonData;
using DalleRex.PrimeLogUI;
using Xunit;

namespace PrimeLogUI.Tests
{
    public class AutoDialObjectTests
    {
        [Fact]
        public void SitesSortByName_AsTheAutoDialRunDialsThem()
        {
            ArrayList objSites = new ArrayList
            {
                new AutoDialObject("Weir North", ObjectType.Site),
                new AutoDialObject("Bridge", ObjectType.Site),
                new AutoDialObject("Pump 2", ObjectType.Site),
            };

            objSites.Sort();

            Assert.Equal(new[] { "Bridge", "Pump 2", "Weir North" },
                new[] { objSites[0].ToString(), objSites[1].ToString(), objSites[2].ToString() });
        }
    }
}
