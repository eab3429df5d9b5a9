namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Section {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Section() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.Section", typeof(Section).Assembly);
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
        
        internal static string Attributes_Description {
            get {
                return ResourceManager.GetString("Attributes_Description", resourceCulture);
            }
        }
        
        internal static string Attributes_Name {
            get {
                return ResourceManager.GetString("Attributes_Name", resourceCulture);
            }
        }
        
        internal static string Attributes_NickName {
            get {
                return ResourceManager.GetString("Attributes_NickName", resourceCulture);
            }
        }
        
        internal static string DeconstructSection_Description {
            get {
                return ResourceManager.GetString("DeconstructSection_Description", resourceCulture);
            }
        }
        
        internal static string DeconstructSection_Name {
            get {
                return ResourceManager.GetString("DeconstructSection_Name", resourceCulture);
            }
        }
        
        internal static string DeconstructSection_NickName {
            get {
                return ResourceManager.GetString("DeconstructSection_NickName", resourceCulture);
            }
        }
        
        internal static string MacroSectionComponent_Desc {
            get {
                return ResourceManager.GetString("MacroSectionComponent_Desc", resourceCulture);
            }
        }
        
        internal static string MacroSectionComponent_Name {
            get {
                return ResourceManager.GetString("MacroSectionComponent_Name", resourceCulture);
            }
        }
        
        internal static string Material_Description {
            get {
                return ResourceManager.GetString("Material_Description", resourceCulture);
            }
        }
        
        internal static string Material_Name {
            get {
                return ResourceManager.GetString("Material_Name", resourceCulture);
            }
        }
        
        internal static string Material_NickName {
            get {
                return ResourceManager.GetString("Material_NickName", resourceCulture);
            }
        }
        
        internal static string Parameters_Description {
            get {
                return ResourceManager.GetString("Parameters_Description", resourceCulture);
            }
        }
        
        internal static string Parameters_Name {
            get {
                return ResourceManager.GetString("Parameters_Name", resourceCulture);
            }
        }
        
        internal static string Parameters_NickName {
            get {
                return ResourceManager.GetString("Parameters_NickName", resourceCulture);
            }
        }
        
        internal static string RCMacroComponent_Desc {
            get {
                return ResourceManager.GetString("RCMacroComponent_Desc", resourceCulture);
            }
        }
        
        internal static string RCMacroComponent_Name {
            get {
                return ResourceManager.GetString("RCMacroComponent_Name", resourceCulture);
            }
        }
        
        internal static string Section_Description {
            get {
                return ResourceManager.GetString("Section_Description", resourceCulture);
            }
        }
        
        internal static string Section_Name {
            get {
                return ResourceManager.GetString("Section_Name", resourceCulture);
            }
        }
        
        internal static string Section_NickName {
            get {
                return ResourceManager.GetString("Section_NickName", resourceCulture);
            }
        }
        
        internal static string SectionDesc {
            get {
                return ResourceManager.GetString("SectionDesc", resourceCulture);
            }
        }
        
        internal static string SectionFromBankComponent_Desc {
            get {
                return ResourceManager.GetString("SectionFromBankComponent_Desc", resourceCulture);
            }
        }
        
        internal static string SectionFromBankComponent_Name {
            get {
                return ResourceManager.GetString("SectionFromBankComponent_Name", resourceCulture);
            }
        }
        
        internal static string SectionFromBankComponent_Nick {
            get {
                return ResourceManager.GetString("SectionFromBankComponent_Nick", resourceCulture);
            }
        }
        
        internal static string SectionName {
            get {
                return ResourceManager.GetString("SectionName", resourceCulture);
            }
        }
        
        internal static string SectionNick {
            get {
                return ResourceManager.GetString("SectionNick", resourceCulture);
            }
        }
        
        internal static string Surfaces_Description {
            get {
                return ResourceManager.GetString("Surfaces_Description", resourceCulture);
            }
        }
        
        internal static string Surfaces_Name {
            get {
                return ResourceManager.GetString("Surfaces_Name", resourceCulture);
            }
        }
        
        internal static string Surfaces_NickName {
            get {
                return ResourceManager.GetString("Surfaces_NickName", resourceCulture);
            }
        }
    }
}
