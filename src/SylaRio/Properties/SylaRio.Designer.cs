namespace SylaRio.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class SylaRio : global::System.Configuration.ApplicationSettingsBase {
        
        private static SylaRio defaultInstance = ((SylaRio)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SylaRio())));
        
        public static SylaRio Default {
            get {
                return defaultInstance;
            }
        }
    }
}
