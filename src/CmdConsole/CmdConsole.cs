/*
 * Checks the -a entry of a parsed command-line dictionary and returns a localized error message,
 * or null when the address is acceptable. The launcher passes an empty operation name when no -o
 * was given. That switches every missing-address message to the generic invalid-operation text.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using Fenvevo.Core.CmdConsole.Resources;
using System.Net;

namespace Fenvevo.Core.CmdConsole
{
	/// <summary>
	/// This class is an entry of CmdConsole.
    /// </summary>
    public class CmdConsole
    {
		#region Methods

        /// <summary>
        /// Validate whether IP address is valid.
        /// </summary>
        /// <param name="args">The parameters dictionary converted from the command line arguments which are input by users.</param>
        /// <param name="operationName">The operation name.</param>
        /// <returns>Error message. Null means no error occurs.</returns>
        public static String ValidateAddress(Dictionary<String, String[]> args, String operationName)
        {
            String address = null;

            // check whether "-a" exist
            if (args.ContainsKey("a"))
            {
                String[] addressArray = args["a"];
                
                // A key that is present with no values, e.g. "-a" alone, counts as missing, just
                // like an absent key.
                if ((addressArray == null) || (addressArray.Length == 0))
                {
                    if (!String.IsNullOrEmpty(operationName))
                    {
                        // The parameter letter and the operation name fill the format's first two
                        // arguments.
                        return String.Format(ResourceService.GetString("param_err_missing_required_param"), "a", operationName);
                    }
                    else
                    {
                        return String.Format(ResourceService.GetString("param_err_invalid_operation"));
                    }
                }
                else if (addressArray.Length > 1)
                {
                    return ResourceService.GetString("param_err_one_address");
                }

                address = addressArray[0];

                if (String.IsNullOrEmpty(address))
                {
                    if (!String.IsNullOrEmpty(operationName))
                    {
                        return String.Format(ResourceService.GetString("param_err_missing_required_param"), "a", operationName);
                    }
                    else
                    {
                        return String.Format(ResourceService.GetString("param_err_invalid_operation"));
                    }
                }
            }
            else
            {
                // An absent -a key is the usual no-address case; the launcher treats this message
                // as fatal only when no valid workspace is given.
                if (!string.IsNullOrEmpty(operationName))
                {
                    return String.Format(ResourceService.GetString("param_err_missing_required_param"), "a", operationName);
                }
                else
                {
                    return String.Format(ResourceService.GetString("param_err_invalid_operation"));
                }
            }

            

            if (String.IsNullOrEmpty(address))
            {
                if (!String.IsNullOrEmpty(operationName))
                {
                    return String.Format(ResourceService.GetString("param_err_missing_required_param"), "a", operationName);
                }
                else
                {
                    return String.Format(ResourceService.GetString("param_err_invalid_operation"));
                }
            }

            // check whether the IP address is valid.
            if ((address.Contains(".")) || (address.Contains(":")))
            {
                IPAddress ipAddress;

                if (!IPAddress.TryParse(address, out ipAddress))
                {
                    return ResourceService.GetString("param_err_invalid_ip_address");
                }

                if (String.IsNullOrEmpty(ipAddress.ToString()))
                {
                    return ResourceService.GetString("param_err_invalid_ip_address");
                }
            }

            // Null signals success; callers test the result with String.IsNullOrEmpty.
            return null;
        }


        #endregion

		#region Events

		#endregion
    }  // End of class CmdConsole
}
