#pragma warning disable 1591

namespace Ponto_Digital_GPS.Droid {
    
    
    /// <summary>
    ///  Recurso utilizado por todos os aplicativos que contenham recursos. Este recurso é gerado automaticamente por meio do processo de build, se ele for executado para sua origem.
    /// </summary>
    public partial class Resource {
        
/// <summary>Classe de recursos de estilo</summary>
        public partial class Style {
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
    }
}
#pragma warning restore 1591
