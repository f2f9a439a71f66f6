/*
 * Cuts a double toward zero to count decimals, e.g. Limit(2.789, 2) gives 2.78.
 */
using System;

namespace DomainObjects.ToolResults
{
    public static class LimitDoubleNumber
    {
        public static double Limit(double item, int count)
        {
            var mult = Math.Pow(10, count);
            return (int)((decimal)item * (decimal)mult) / mult;
        }
    }
}
