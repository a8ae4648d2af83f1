/*
 * Property bag with a name, a last-connected DateTime, and text fields for connection details,
 * major and minor version, module type and pressure unit; it has no logic and validates nothing.
 */
using System;

namespace GALRAVIO.Models
{
    public class RegistryKeyPair
    {
        public String Name
        {
            get;
            set;
        }

        public DateTime LastConnectedTime
        {
            get;
            set;
        }

        public string ConnectionDetails
        {
            get;
            set;
        }

        public string VersionMajor
        {
            get;
            set;
        }

        public string VersionMinor
        {
            get;
            set;
        }

        public string ModuleType
        {
            get;
            set;
        }

        public string PressureUnit
        {
            get;
            set;
        }
}
}
