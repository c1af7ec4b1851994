/*
 * Reports progress for an id, and the callback receives a bool result.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
