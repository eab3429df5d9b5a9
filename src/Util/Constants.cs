/*
 * Shared constants for toolbar placement and ownership: the tab name that components and
 * parameters are registered under, its panel names, and an owner GUID.
 */
using System;

namespace TeldaVel.Util
{
    public static class Constants
    {
        public const string PangolinCategory = "Pangolin";
        /// <summary>
        /// Expression-bodied, so each read builds a new Guid, always with the same value.
        /// </summary>
        public static Guid TeldaVelOwnerGuid => new Guid("d9abacd6-65f4-47fe-a59c-309881ff7c0f");
        public static class ComponentSubCategory
        {
            /// <summary>
            /// The two-digit prefixes make alphabetical order match the numeric order of the
            /// panels.
            /// </summary>
            public const string Parameter = "00 | Parameters";
            public const string Geometry = "01 | Geometry";
            public const string Material = "02 | Material";
            public const string Section = "03 | Section";
            public const string Structural = "04 | Structural";
            public const string Load = "05 | Load";
            public const string Model = "06 | Model";
            public const string Calculation = "07 | Calculation";
            public const string IO = "08 | I/O";
            public const string Other = "09 | Other";
            public const string Simulation = "10 | Simulation";
        }
    }
}
