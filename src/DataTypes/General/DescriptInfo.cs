/*
 * Holds a file location and a name-to-value map of predefined variables; its validity check
 * accepts every instance.
 */
using System.IO;
using System.Collections.Generic;

namespace TeldaVel.DataTypes.General
{
    public class DescriptInfo
    {
        public FileInfo FilePath { get; set; }

        public Dictionary<string, string> PredefinedVariables { get; set; }

        public bool IsValid()
        {
            return true;
        }
    }
}
