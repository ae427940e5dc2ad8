// Stand-in for the S3 client's lifecycle transition: after a number of days, or on a date when one is given.
using System;

namespace TorbeRo.S3Client.Data
{
    public class LifecycleTransition
    {
        public LifecycleTransition(int days, DateTime? date)
        {
            Days = date.HasValue ? (int?)null : days;
            Date = date;
        }

        public int? Days { get; private set; }
        public DateTime? Date { get; private set; }
    }
}
