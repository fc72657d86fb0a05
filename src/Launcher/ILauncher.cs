using System;
using Fenvevo.Core.Launcher;
using System.Collections.Generic;

namespace Fenvevo.Core.Launcher
{
    /// <summary>
    /// An enumeration of all operation types.
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Add-in codons store these numbers in their "type" property, so the values must not
        /// change.
        /// </summary>
        InternalOperation = 0,
        SingleDevice = 1,
        MultiDevice = 2
    }

	/// <summary>
	/// This interface describes the methods to be implemented by an object that wishes to Start an operation .
	/// </summary>
    public interface ILauncher
    {
		#region Properties

		/// <summary>
		/// Gets or sets the short name of the Launcher.
		/// </summary>
		String Name
		{
			// Used lowercased as the LaunchPad dictionary key and matched against -o.
			get;
			set;
		}

		/// <summary>
		/// Gets the translated name of the operation.
		/// </summary>
		String TranslatedName
		{
			// A null or empty value hides the operation from the operation panel.
			get;
		}

		/// <summary>
		/// Gets or sets the type of the launcher.
		/// Internal operation -- operation supports no devices.
		/// Single operation --  operation supports one device.
		/// Multiple operation  -- operation supports multiple devices. 
		/// </summary>
		OperationType Type
		{
			get;
			// MultiDevice operations are the only ones listed in the panel when no address is
			// given.
			set;
		}

		#endregion

		#region Methods

        /// <summary>
        /// Check whether the device with specified IP address supports current operation.
        /// </summary>
        /// <param name="address">IP address of the device.</param>
        /// <returns>True --- the device supports the operation. False --- the device does not support the operation.</returns>
        Boolean Supported(String address);

        /// <summary>
		/// Start the launcher.
		/// </summary>
		/// <param name="args">The parameters dictionary converted from the command line arguments which are input by users.</param>
        /// <returns>Error message. If success, return null.</returns>
        String Launch(Dictionary<String, String[]> args, LauncherAppContext appContext);


        /// <summary>
        /// Validate whether parameters are valid.
        /// </summary>
        /// <param name="args">The arguments used by specified operation.</param>
        String ValidateParam(Dictionary<String, String[]> args);
		#endregion
    }
}
