namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Steel {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Steel() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.Steel", typeof(Steel).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso fortemente tipada.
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
        
        internal static string Density_Description {
            get {
                return ResourceManager.GetString("Density_Description", resourceCulture);
            }
        }
        
        internal static string Density_Name {
            get {
                return ResourceManager.GetString("Density_Name", resourceCulture);
            }
        }
        
        internal static string Density_NickName {
            get {
                return ResourceManager.GetString("Density_NickName", resourceCulture);
            }
        }
        
        internal static string Elasticity_Description {
            get {
                return ResourceManager.GetString("Elasticity_Description", resourceCulture);
            }
        }
        
        internal static string Elasticity_Name {
            get {
                return ResourceManager.GetString("Elasticity_Name", resourceCulture);
            }
        }
        
        internal static string Elasticity_NickName {
            get {
                return ResourceManager.GetString("Elasticity_NickName", resourceCulture);
            }
        }
        
        internal static string Fu1_Description {
            get {
                return ResourceManager.GetString("Fu1_Description", resourceCulture);
            }
        }
        
        internal static string Fu1_Name {
            get {
                return ResourceManager.GetString("Fu1_Name", resourceCulture);
            }
        }
        
        internal static string Fu1_NickName {
            get {
                return ResourceManager.GetString("Fu1_NickName", resourceCulture);
            }
        }
        
        internal static string Fu2_Description {
            get {
                return ResourceManager.GetString("Fu2_Description", resourceCulture);
            }
        }
        
        internal static string Fu2_Name {
            get {
                return ResourceManager.GetString("Fu2_Name", resourceCulture);
            }
        }
        
        internal static string Fu2_NickName {
            get {
                return ResourceManager.GetString("Fu2_NickName", resourceCulture);
            }
        }
        
        internal static string Fy1_Description {
            get {
                return ResourceManager.GetString("Fy1_Description", resourceCulture);
            }
        }
        
        internal static string Fy1_Name {
            get {
                return ResourceManager.GetString("Fy1_Name", resourceCulture);
            }
        }
        
        internal static string Fy1_NickName {
            get {
                return ResourceManager.GetString("Fy1_NickName", resourceCulture);
            }
        }
        
        internal static string Fy2_Description {
            get {
                return ResourceManager.GetString("Fy2_Description", resourceCulture);
            }
        }
        
        internal static string Fy2_Name {
            get {
                return ResourceManager.GetString("Fy2_Name", resourceCulture);
            }
        }
        
        internal static string Fy2_NickName {
            get {
                return ResourceManager.GetString("Fy2_NickName", resourceCulture);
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
        
        internal static string Poisson_Description {
            get {
                return ResourceManager.GetString("Poisson_Description", resourceCulture);
            }
        }
        
        internal static string Poisson_Name {
            get {
                return ResourceManager.GetString("Poisson_Name", resourceCulture);
            }
        }
        
        internal static string Poisson_NickName {
            get {
                return ResourceManager.GetString("Poisson_NickName", resourceCulture);
            }
        }
        
        internal static string SteelComponent_Desc {
            get {
                return ResourceManager.GetString("SteelComponent_Desc", resourceCulture);
            }
        }
        
        internal static string SteelComponent_Name {
            get {
                return ResourceManager.GetString("SteelComponent_Name", resourceCulture);
            }
        }
        
        internal static string SteelDesc {
            get {
                return ResourceManager.GetString("SteelDesc", resourceCulture);
            }
        }
        
        internal static string SteelName {
            get {
                return ResourceManager.GetString("SteelName", resourceCulture);
            }
        }
        
        internal static string SteelNick {
            get {
                return ResourceManager.GetString("SteelNick", resourceCulture);
            }
        }
        
        internal static string Thermal_Description {
            get {
                return ResourceManager.GetString("Thermal_Description", resourceCulture);
            }
        }
        
        internal static string Thermal_Name {
            get {
                return ResourceManager.GetString("Thermal_Name", resourceCulture);
            }
        }
        
        internal static string Thermal_NickName {
            get {
                return ResourceManager.GetString("Thermal_NickName", resourceCulture);
            }
        }
        
        internal static string ThermalFire_Description {
            get {
                return ResourceManager.GetString("ThermalFire_Description", resourceCulture);
            }
        }
        
        internal static string ThermalFire_Name {
            get {
                return ResourceManager.GetString("ThermalFire_Name", resourceCulture);
            }
        }
        
        internal static string ThermalFire_NickName {
            get {
                return ResourceManager.GetString("ThermalFire_NickName", resourceCulture);
            }
        }
        
        internal static string ThicknessU_Description {
            get {
                return ResourceManager.GetString("ThicknessU_Description", resourceCulture);
            }
        }
        
        internal static string ThicknessU_Name {
            get {
                return ResourceManager.GetString("ThicknessU_Name", resourceCulture);
            }
        }
        
        internal static string ThicknessU_NickName {
            get {
                return ResourceManager.GetString("ThicknessU_NickName", resourceCulture);
            }
        }
        
        internal static string ThicknessY_Description {
            get {
                return ResourceManager.GetString("ThicknessY_Description", resourceCulture);
            }
        }
        
        internal static string ThicknessY_Name {
            get {
                return ResourceManager.GetString("ThicknessY_Name", resourceCulture);
            }
        }
        
        internal static string ThicknessY_NickName {
            get {
                return ResourceManager.GetString("ThicknessY_NickName", resourceCulture);
            }
        }
    }
}
