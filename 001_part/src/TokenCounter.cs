/*
 * Declares one static dictionary, shared process-wide, that maps strings to integer counts.
 */
using System;
using System.Collections.Generic;

internal class TokenCounter
{
    /// <summary>
    /// It has no initializer, so it stays null until something assigns it.
    /// </summary>
    internal static Dictionary<String, int> Counts;
}
