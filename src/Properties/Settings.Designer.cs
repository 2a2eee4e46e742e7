namespace StepDriver.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Runtime.CompilerServices;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.9.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static StepDriver.Properties.Settings defaultInstance = ((StepDriver.Properties.Settings) SettingsBase.Synchronized(new StepDriver.Properties.Settings()));

        public static StepDriver.Properties.Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
