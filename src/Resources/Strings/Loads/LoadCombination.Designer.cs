namespace TeldaVel.Resources.Strings.Loads {
    /// <summary>
    ///   A fordítóprogram által létrehozott ostálytípusú erősen típusos erőforrás-osztály.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LoadCombination {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LoadCombination() {
        }
        
        /// <summary>
        ///   Visszaadja az ehhez az osztályhoz tartozó gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Loads.LoadCombination", typeof(LoadCombination).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Minden erőforrás-keresési erőforrása felülbírálja az aktuális szál CurrentUICulture
        ///   tulajdonságát.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string BucklingSensitivity_Description {
            get {
                return ResourceManager.GetString("BucklingSensitivity_Description", resourceCulture);
            }
        }
        
        internal static string BucklingSensitivity_Name {
            get {
                return ResourceManager.GetString("BucklingSensitivity_Name", resourceCulture);
            }
        }
        
        internal static string BucklingSensitivity_NickName {
            get {
                return ResourceManager.GetString("BucklingSensitivity_NickName", resourceCulture);
            }
        }
        
        internal static string Calculate_Description {
            get {
                return ResourceManager.GetString("Calculate_Description", resourceCulture);
            }
        }
        
        internal static string Calculate_Name {
            get {
                return ResourceManager.GetString("Calculate_Name", resourceCulture);
            }
        }
        
        internal static string Calculate_NickName {
            get {
                return ResourceManager.GetString("Calculate_NickName", resourceCulture);
            }
        }
        
        internal static string EigenValueNum_Description {
            get {
                return ResourceManager.GetString("EigenValueNum_Description", resourceCulture);
            }
        }
        
        internal static string EigenValueNum_Name {
            get {
                return ResourceManager.GetString("EigenValueNum_Name", resourceCulture);
            }
        }
        
        internal static string EigenValueNum_NickName {
            get {
                return ResourceManager.GetString("EigenValueNum_NickName", resourceCulture);
            }
        }
        
        internal static string Factors_Description {
            get {
                return ResourceManager.GetString("Factors_Description", resourceCulture);
            }
        }
        
        internal static string Factors_Name {
            get {
                return ResourceManager.GetString("Factors_Name", resourceCulture);
            }
        }
        
        internal static string Factors_NickName {
            get {
                return ResourceManager.GetString("Factors_NickName", resourceCulture);
            }
        }
        
        internal static string FirstOrder_Description {
            get {
                return ResourceManager.GetString("FirstOrder_Description", resourceCulture);
            }
        }
        
        internal static string FirstOrder_Name {
            get {
                return ResourceManager.GetString("FirstOrder_Name", resourceCulture);
            }
        }
        
        internal static string FirstOrder_NickName {
            get {
                return ResourceManager.GetString("FirstOrder_NickName", resourceCulture);
            }
        }
        
        internal static string LoadCases_Description {
            get {
                return ResourceManager.GetString("LoadCases_Description", resourceCulture);
            }
        }
        
        internal static string LoadCases_Name {
            get {
                return ResourceManager.GetString("LoadCases_Name", resourceCulture);
            }
        }
        
        internal static string LoadCases_NickName {
            get {
                return ResourceManager.GetString("LoadCases_NickName", resourceCulture);
            }
        }
        
        internal static string LoadCombinationComponent_Desc {
            get {
                return ResourceManager.GetString("LoadCombinationComponent_Desc", resourceCulture);
            }
        }
        
        internal static string LoadCombinationComponent_Guid {
            get {
                return ResourceManager.GetString("LoadCombinationComponent_Guid", resourceCulture);
            }
        }
        
        internal static string LoadCombinationComponent_Guid_3_1 {
            get {
                return ResourceManager.GetString("LoadCombinationComponent_Guid_3_1", resourceCulture);
            }
        }
        
        internal static string LoadCombinationComponent_Name {
            get {
                return ResourceManager.GetString("LoadCombinationComponent_Name", resourceCulture);
            }
        }
        
        internal static string LoadCombinationDesc {
            get {
                return ResourceManager.GetString("LoadCombinationDesc", resourceCulture);
            }
        }
        
        internal static string LoadCombinationName {
            get {
                return ResourceManager.GetString("LoadCombinationName", resourceCulture);
            }
        }
        
        internal static string LoadCombinationNick {
            get {
                return ResourceManager.GetString("LoadCombinationNick", resourceCulture);
            }
        }
        
        internal static string LoadModifiers_Description {
            get {
                return ResourceManager.GetString("LoadModifiers_Description", resourceCulture);
            }
        }
        
        internal static string LoadModifiers_Name {
            get {
                return ResourceManager.GetString("LoadModifiers_Name", resourceCulture);
            }
        }
        
        internal static string LoadModifiers_NickName {
            get {
                return ResourceManager.GetString("LoadModifiers_NickName", resourceCulture);
            }
        }
        
        internal static string MismatchGuidExceptionMessage {
            get {
                return ResourceManager.GetString("MismatchGuidExceptionMessage", resourceCulture);
            }
        }
        
        internal static string Name_Description {
            get {
                return ResourceManager.GetString("Name_Description", resourceCulture);
            }
        }
        
        internal static string Name_Name {
            get {
                return ResourceManager.GetString("Name_Name", resourceCulture);
            }
        }
        
        internal static string Name_NickName {
            get {
                return ResourceManager.GetString("Name_NickName", resourceCulture);
            }
        }
        
        internal static string NegativeEigenValueWarningMessage {
            get {
                return ResourceManager.GetString("NegativeEigenValueWarningMessage", resourceCulture);
            }
        }
        
        internal static string NumberErrorMessage {
            get {
                return ResourceManager.GetString("NumberErrorMessage", resourceCulture);
            }
        }
        
        internal static string Output_LoadCombinationDescription {
            get {
                return ResourceManager.GetString("Output_LoadCombinationDescription", resourceCulture);
            }
        }
        
        internal static string Output_LoadCombinationName {
            get {
                return ResourceManager.GetString("Output_LoadCombinationName", resourceCulture);
            }
        }
        
        internal static string Output_LoadCombinationNickName {
            get {
                return ResourceManager.GetString("Output_LoadCombinationNickName", resourceCulture);
            }
        }
        
        internal static string ResultSettings_Description {
            get {
                return ResourceManager.GetString("ResultSettings_Description", resourceCulture);
            }
        }
        
        internal static string ResultSettings_Name {
            get {
                return ResourceManager.GetString("ResultSettings_Name", resourceCulture);
            }
        }
        
        internal static string ResultSettings_NickName {
            get {
                return ResourceManager.GetString("ResultSettings_NickName", resourceCulture);
            }
        }
        
        internal static string SecondOrder_Description {
            get {
                return ResourceManager.GetString("SecondOrder_Description", resourceCulture);
            }
        }
        
        internal static string SecondOrder_Name {
            get {
                return ResourceManager.GetString("SecondOrder_Name", resourceCulture);
            }
        }
        
        internal static string SecondOrder_NickName {
            get {
                return ResourceManager.GetString("SecondOrder_NickName", resourceCulture);
            }
        }
        
        internal static string Type_Description {
            get {
                return ResourceManager.GetString("Type_Description", resourceCulture);
            }
        }
        
        internal static string Type_Name {
            get {
                return ResourceManager.GetString("Type_Name", resourceCulture);
            }
        }
        
        internal static string Type_NickName {
            get {
                return ResourceManager.GetString("Type_NickName", resourceCulture);
            }
        }
    }
}
