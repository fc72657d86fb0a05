/*
 * Holds one process-wide string that any code can read or replace through a static property,
 * without locking.
 */
namespace Fenvevo.Core.Workbench
{
    public static class GlobalOmni
    {
        private static string _globalVar = "";

        public static string GlobalVar
        {
            get
            {
                return _globalVar;
            }
            set
            {
                // Accepts any value, including null, and every later reader sees it.
                _globalVar = value;
            }
        }
        
    }

}
