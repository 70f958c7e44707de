namespace CDRViewer.Properties
{

	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		private static global::CDRViewer.Properties.Settings defaultInstance = ((global::CDRViewer.Properties.Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new global::CDRViewer.Properties.Settings())));

		public static global::CDRViewer.Properties.Settings Default
		{

            get => defaultInstance;

        }
	}
}
