namespace TeldaVel.Resources.Strings.Struct {
    
    
    /// <summary>
    ///   Uma classe de recurso fortemente tipada, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // por meio de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen novamente,
    // ou recompile o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RigidBody {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RigidBody() {
        }
        
        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TeldaVel.Resources.Strings.Struct.RigidBody", typeof(RigidBody).Assembly);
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
        
        internal static string Edges_Description {
            get {
                return ResourceManager.GetString("Edges_Description", resourceCulture);
            }
        }
        
        internal static string Edges_Name {
            get {
                return ResourceManager.GetString("Edges_Name", resourceCulture);
            }
        }
        
        internal static string Edges_NickName {
            get {
                return ResourceManager.GetString("Edges_NickName", resourceCulture);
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
        
        internal static string RigidBodyComponent_Desc {
            get {
                return ResourceManager.GetString("RigidBodyComponent_Desc", resourceCulture);
            }
        }
        
        internal static string RigidBodyComponent_Name {
            get {
                return ResourceManager.GetString("RigidBodyComponent_Name", resourceCulture);
            }
        }
        
        internal static string RigidBodyDesc {
            get {
                return ResourceManager.GetString("RigidBodyDesc", resourceCulture);
            }
        }
        
        internal static string RigidBodyName {
            get {
                return ResourceManager.GetString("RigidBodyName", resourceCulture);
            }
        }
        
        internal static string RigidBodyNick {
            get {
                return ResourceManager.GetString("RigidBodyNick", resourceCulture);
            }
        }
    }
}
