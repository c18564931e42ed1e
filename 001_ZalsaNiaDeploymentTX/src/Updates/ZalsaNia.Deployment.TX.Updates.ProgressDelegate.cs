/*
 * Progress callback: current stage, file, done and total counts, and the time remaining.
 */
using System;

namespace ZalsaNia.Deployment.TX.Updates
{
    public delegate void ProgressDelegate(ProgressStatus inStatus, UpdateFile inUpdateFile, long inProgress, long inTotal, TimeSpan inRemainingTime);
}
