/*
 * Declares the application-scoped Pattern setting, a database connection string read from
 * configuration with a built-in default.
 */
namespace BBSP.Properties
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("server=127.0.0.1;uid=DB_USER;pwd=DB_PASSWORD;database=Pattern;")]
        public string Pattern {
            get {
                // Reads the value by key through the settings base; the cast expects a string
                // value.
                return ((string)(this["Pattern"]));
            }
        }
    }
}
