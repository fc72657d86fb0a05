/*
 * Maps the add-in name in TAG_NEW_FENVEVO_WORKBENCH to the one in TAG_OLD_FENVEVO_WORKBENCH, so
 * ExportImportAPI.Import can retry its lookup when the current name finds no properties; names
 * without a rule come back unchanged.
 */
using System.Collections.Generic;

namespace Fenvevo.Core.Workspace
{
    public static class ExportImportResolver
    {
        public const string TAG_OLD_FENVEVO_WORKBENCH = "Core.Workbench";
        public const string TAG_NEW_FENVEVO_WORKBENCH = "Netviewer";

        private static Dictionary<string, string> resolveRules;
        static ExportImportResolver()
        {
            resolveRules = new Dictionary<string, string>();
            resolveRules.Add(TAG_NEW_FENVEVO_WORKBENCH, TAG_OLD_FENVEVO_WORKBENCH);
        }

        public static string ResolveAddinName(string assemblyNewName)
        {
            if(resolveRules.ContainsKey(assemblyNewName))
            {
                return resolveRules[assemblyNewName];
            }
            return assemblyNewName;
        }
    }
}
