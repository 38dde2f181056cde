namespace evbelor.Properties
{
    /// <summary>
    /// Strongly typed access to the resources of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("evbelor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The background image of the forms.
        /// </summary>
        internal static global::System.Drawing.Bitmap Farbverlauf_Blau
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Farbverlauf_Blau"); }
        }

        /// <summary>
        /// The built-in device and feature template (h2sdev.xml).
        /// </summary>
        internal static string h2sdev
        {
            get { return ResourceManager.GetString("h2sdev"); }
        }
    }
}
