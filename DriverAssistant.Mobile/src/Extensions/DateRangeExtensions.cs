/*
 * Tests date ranges for overlap with another range or an instant.
 */
using DriverAssistant.Mobile.Models;
using System;

namespace DriverAssistant.Mobile.Extensions
{
    public static class DateRangeExtensions
    {
        public static bool IsOverlapping(this DateRange d1, DateRange d2)
        {
            // Strict comparisons: ranges that only touch, where one ends exactly as the other
            // starts, don't overlap.
            return d1.Start < d2.End &&
                    d2.Start < d1.End;
        }

        public static bool IsOverlapping(this DateRange d1, DateTimeOffset d)
        {
            // Inclusive at both ends, so an instant equal to Start or End counts.
            return d1.Start <= d && d1.End >= d;
        }
    }
}
