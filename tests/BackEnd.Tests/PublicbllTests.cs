using System;
using System.Collections.Generic;
using BLL;
using Xunit;

namespace BackEnd.Tests
{
    public class PublicbllTests
    {
        [Fact]
        public void ProductFiveYearGivesThisYearAndTheFourAfter()
        {
            int year = DateTime.Now.Year;
            List<string> years = new Publicbll().productFiveYear();
            Assert.Equal(new List<string> { year.ToString(), (year + 1).ToString(), (year + 2).ToString(), (year + 3).ToString(), (year + 4).ToString() }, years);
        }
    }
}
