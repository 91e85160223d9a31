/*
 * Lists five consecutive years as strings, starting from the current year: for year Y it returns
 * Y, Y+1, Y+2, Y+3 and Y+4.
 */
using System;
using System.Collections.Generic;

namespace BLL
{
    public class Publicbll
    {
        public List<string> productFiveYear()
        {
            List<string> year = new List<string>();
            int time = Convert.ToInt32(System.DateTime.Now.Year);
            for (int i = 0; i < 5; i++)
            {
                year.Add((time + i).ToString());
            }
            return year;
        }
    }
}
