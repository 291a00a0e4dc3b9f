namespace PRIRORA.Options
{
    /// <summary>
    /// The routing features that the caller turns on; each is off until it is set.
    /// </summary>
    public static class Options
    {
        public static bool HasRoutingSpillAcrossDisparateArrangement { get; set; }

        public static bool HasGroupingModeAwareRouting { get; set; }

        public static bool CanRouteUnequalSourceAndDestination { get; set; }

        public static bool CanUnmakeRoutesWhenSubjectHasMultipleComponents { get; set; }

        public static bool CanUnmakeAllRoutesToSubjects { get; set; }

        public static bool CanUnmakeAllRoutesToSelectedResults { get; set; }
    }
}
