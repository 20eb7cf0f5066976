/*
 * Writes plain log strings and exception messages to the console.
 */
using System;

namespace Io.Branch.Referral
{
    internal sealed class BranchLogger
    {
        internal static void Logger(string s)
        {
            Console.WriteLine(s);
        }

        internal static void loggingMethod(Exception t)
        {
            // Prints only the message, without the stack trace.
            Console.WriteLine(t.Message);
        }
    }
}
