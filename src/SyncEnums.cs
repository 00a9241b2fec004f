/*
 * Options for which counters a sync handles and which side wins when ratings differ.
 */
using System;

namespace telbeRex
{
    /// <summary>
    /// Powers of two combine, so PlayCounts | PlayDates gives 5.
    /// </summary>
    [Flags]
    internal enum SyncOption
    {
        PlayCounts = 1,
        Ratings = 2,
        PlayDates = 4,
    }
    internal enum SyncRatingsOption
    {
        IPodWins = 1,
        ITunesWins = 2,
        HighestWins = 3,
        LowestWins = 4,
        LastPlayedWins = 5,
    }
}
