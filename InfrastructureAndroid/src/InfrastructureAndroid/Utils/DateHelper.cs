/*
 * Converts a DateTime to milliseconds since the Unix epoch, ignoring its Kind.
 */
using System;

namespace InfrastructureAndroid.Utils
{
    public static class DateHelper
    {
        static DateTime _javaZero = new DateTime(1970, 1, 1);

        public static double ToJavaDate(this DateTime dateTime) => (dateTime - _javaZero).TotalMilliseconds;
    }
}
