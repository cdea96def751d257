// Stand-in for Valmebex.Utilities' ResourceManagerEx: a ResourceManager that also hands out the icons
// embedded in an assembly (manifest resources named "<anything>.<Name>.ico").
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Valmebex.Utilities
{
    public class ResourceManagerEx : ResourceManager
    {
        public ResourceManagerEx(string a_strBaseName, Assembly a_objAssembly)
            : base(a_strBaseName, a_objAssembly)
        {
        }

        /// <summary>
        /// The icon of that name embedded in the assembly, or null when there is none.
        /// </summary>
        public static Icon GetIcon(string a_strName, Assembly a_objAssembly)
        {
            foreach (string strResource in a_objAssembly.GetManifestResourceNames())
            {
                if (strResource.EndsWith("." + a_strName + ".ico", StringComparison.OrdinalIgnoreCase))
                {
                    using (Stream objStream = a_objAssembly.GetManifestResourceStream(strResource))
                        return new Icon(objStream);
                }
            }
            return null;
        }
    }
}
