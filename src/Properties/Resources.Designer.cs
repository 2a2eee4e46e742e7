namespace StepDriver.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class Resources
    {
        private static System.Globalization.CultureInfo resourceCulture;
        private static System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                System.Resources.ResourceManager manager = resourceMan;
                if (ReferenceEquals(manager, null))
                {
                    System.Resources.ResourceManager manager2 = new System.Resources.ResourceManager("StepDriver.Properties.Resources", typeof(StepDriver.Properties.Resources).Assembly);
                    resourceMan = manager2;
                    manager = manager2;
                }
                return manager;
            }
        }
    }
}
