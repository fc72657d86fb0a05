/*
 * Builds ILauncher objects from add-in codons. For a leaf codon with a class attribute, it creates
 * that class, applies the codon's name and type attributes, and returns the launcher. Codons with
 * sub-items, classes that are not launchers, and creation errors all yield null, logged at debug
 * level at most.
 */
using System;
using System.Collections;
using ICSharpCode.Core;
using log4net;

namespace Fenvevo.Core.Launcher
{
	/// <summary>
	/// This class provides a IDoozer to build ILauncher.
	/// </summary>
	internal class LauncherDoozer : IDoozer
	{
		#region Data members

		#region non constant data members

		internal ILog logger = LogManager.GetLogger("fenvevo.log");

		#endregion

		#region constant data members

		#endregion

		#endregion

		#region Constructor

		#endregion

		#region Methods to implement IDoozer interface

		/// <summary>
		/// The ILauncher doozer handles the ILuancher class.
		/// </summary>
		public bool HandleConditions
		{
			get
			{
				return true;
			}
		}

        public object BuildItem(object caller, Codon codon, ArrayList subItems)
        {
            String name = codon.Properties["name"];
            String type = codon.Properties["type"];

            // No subitems or branches in the codon.
            if ((subItems == null) || (subItems.Count == 0))
            {
                // try to create the object
                try
                {
                    if (codon.Properties.Contains("class"))
                    {
                        // The class is created once for this type test and again for the result,
                        // so its constructor runs twice per codon.
                        if (codon.AddIn.CreateObject(codon.Properties["class"]) is ILauncher)
                        {
                            ILauncher launcher = (ILauncher)codon.AddIn.CreateObject(codon.Properties["class"]);

                            // An empty name attribute keeps the launcher's own default Name, such
                            // as "CmdConsole".
                            if (!String.IsNullOrEmpty(name))
                            {
                                launcher.Name = name;
                            }

                            if (String.IsNullOrEmpty(type))
                            {
                                launcher.Type = OperationType.InternalOperation;
                            }
                            else
                            {
                                // The type attribute holds the enum's number: "2" becomes
                                // MultiDevice, and a non-numeric value throws, is caught below,
                                // and drops the launcher.
                                launcher.Type = (OperationType)Convert.ToInt32(type);
                            }

                            return launcher;
                        }
                        else
                        {
                            Type classType = codon.AddIn.CreateObject(codon.Properties["class"]).GetType();
                            Type launcherType = typeof(ILauncher);
                            
                            logger.DebugFormat("LauncherDoozer.BuildItem: Invalid cast of types: \n {0} location:'{1}' \n {2} location:'{3}'", 
                                classType.AssemblyQualifiedName, classType.Assembly.Location,
                                launcherType.AssemblyQualifiedName, launcherType.Assembly.Location);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Creation and conversion errors are logged only at debug level, and the codon
                    // yields null.
                    logger.Debug(String.Format("LauncherDoozer.BuildItem {0}: {1}", name, ex));
                }
            }

            return null;
        }

		#endregion

		#region Methods

		#endregion

		#region Events

		#endregion
		
	}  // End of class LauncherDoozer
}
