/*
 * Parses multi-line text of "key = value" lines into a dictionary, appending problems to a list
 * the caller supplies instead of throwing. Lines are split on CR LF, CR or LF. Blank lines are
 * skipped silently, and lines without exactly one '=' are reported and skipped. GetVariableName
 * and GetVariableValue clean up the key and the value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TeldaVel.Components.General
{
    public static class PredefinedVariablesParser
    {
        public static Dictionary<string, string> ParsePredefinedVariables(string inputString, List<string> errorMessages)
        {
            var parsedPredefinedVariables = new Dictionary<string, string>();

            foreach (var variable in Regex.Split(inputString, "\r\n|\r|\n")) {
                if (CheckPredefindVariablesSyntax(variable, errorMessages)){
                    // With exactly one '=', the split yields two parts, so First is the key side
                    // and Last is the value side.
                    var keyValuePair = variable.Split('=');
                    var key = GetVariableName(keyValuePair.First());
                    var value = GetVariableValue(keyValuePair.Last());
                    // A null value marks an unquoted value that contains '$'. A repeated key keeps
                    // its last value and adds a warning.
                    if(value == null){
                        errorMessages.Add("'" + keyValuePair.Last() + "' has incorrect syntax!");
                    }else if (parsedPredefinedVariables.ContainsKey(key)) {
                        parsedPredefinedVariables[key] = value;
                        errorMessages.Add(key + " key has multiple value pairs!");
                    } else{
                        parsedPredefinedVariables.Add(key, value);
                    }
                }
            }
            return parsedPredefinedVariables;
        }

        public static bool CheckPredefindVariablesSyntax(string predefinedVariable, List<string> errorMessages)
        {
            if (string.IsNullOrEmpty(predefinedVariable)){
                return false;
            }
            if (predefinedVariable.Count(c => c == '=') != 1){
                errorMessages.Add("'" + predefinedVariable + "' has incorrect syntax. There always should be given a key and value pair delimited by an equals sign!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes all whitespace, keeps what follows the first '$' and drops any further '$'. For
        /// example, " $a$ " becomes "$a$", then "a$", then "a", while "ab$c" becomes "c".
        /// </summary>
        public static string GetVariableName(string varName){
            varName = Regex.Replace(varName, @"\s+", string.Empty);
            if (!varName.Contains("$")){
                return varName;
            }
            var index = varName.IndexOf('$');
            varName = varName.Substring(++index);
            if (!varName.Contains("$")){
                return varName;
            }
            return varName.Replace("$", string.Empty);
        }

        /// <summary>
        /// A quoted value such as "x y" loses its quotes and is trimmed to x y. An unquoted $b
        /// returns null, while "$b" in quotes is kept as $b.
        /// </summary>
        public static string GetVariableValue(string varValue){
            if (!varValue.Contains("\"") && varValue.Contains("$")){
                return null;
            }
            return varValue.Replace("\"", string.Empty).Trim();
        }
    }
}
