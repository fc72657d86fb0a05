/*
 * Provides strongly typed accessors over the command console's embedded string table. Each
 * property looks up its own key through one lazily created ResourceManager. The lookup uses the
 * Culture override when it is set and the current UI culture otherwise. Activator registers a
 * ResourceManager for this same type, so ResourceService.GetString can resolve these keys by name.
 */
namespace Fenvevo.Core.CmdConsole.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringResource
    {
        
        /// <summary>
        /// Created on the first use of ResourceManager and then reused by every accessor.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, which makes GetString use the thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResource()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the manifest name of the embedded resources, or
                    // lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Fenvevo.Core.CmdConsole.Resources.StringResource", typeof(StringResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Setting Culture affects every accessor in this class at once, because they all pass
            // resourceCulture.
            set
            {
                resourceCulture = value;
            }
        }

        internal static string device_not_found
        {
            get
            {
                // GetString returns null when the key is in none of the tables along the culture
                // fallback chain.
                return ResourceManager.GetString("device_not_found", resourceCulture);
            }
        }

        internal static string error_in_operation
        {
            get
            {
                return ResourceManager.GetString("error_in_operation", resourceCulture);
            }
        }

        /// <summary>
        /// CmdConsoleLauncher requests this key by the exact string
        /// "failed_start_operatioin_panel", so the key and that call must change together.
        /// </summary>
        internal static string failed_start_operatioin_panel
        {
            get
            {
                return ResourceManager.GetString("failed_start_operatioin_panel", resourceCulture);
            }
        }

        /// <summary>
        /// Formatted with the operation name from -o as its only argument.
        /// </summary>
        internal static string failed_start_operation
        {
            get
            {
                return ResourceManager.GetString("failed_start_operation", resourceCulture);
            }
        }

        /// <summary>
        /// Formatted with the address and then the operation name, and the result is wrapped again
        /// in param_err.
        /// </summary>
        internal static string operation_not_supported
        {
            get
            {
                return ResourceManager.GetString("operation_not_supported", resourceCulture);
            }
        }

        internal static string param_err
        {
            get
            {
                return ResourceManager.GetString("param_err", resourceCulture);
            }
        }

        internal static string param_err_invalid_ip_address
        {
            get
            {
                return ResourceManager.GetString("param_err_invalid_ip_address", resourceCulture);
            }
        }

        internal static string param_err_invalid_operation
        {
            get
            {
                return ResourceManager.GetString("param_err_invalid_operation", resourceCulture);
            }
        }

        /// <summary>
        /// Formatted with the parameter letter, such as "a", and then the operation name.
        /// </summary>
        internal static string param_err_missing_required_param
        {
            get
            {
                return ResourceManager.GetString("param_err_missing_required_param", resourceCulture);
            }
        }

        internal static string param_err_one_address
        {
            get
            {
                return ResourceManager.GetString("param_err_one_address", resourceCulture);
            }
        }

        internal static string param_err_one_operation
        {
            get
            {
                return ResourceManager.GetString("param_err_one_operation", resourceCulture);
            }
        }
    }
}
