namespace GarreNix.App.PatchGUI.Properties
{
    /// <summary>
    /// Accès typé aux images de Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("GarreNix.App.PatchGUI.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap so1_bgs => (System.Drawing.Bitmap)ResourceManager.GetObject("so1_bgs");

        internal static System.Drawing.Bitmap so2_bgs => (System.Drawing.Bitmap)ResourceManager.GetObject("so2_bgs");

        internal static System.Drawing.Bitmap so3_bgs => (System.Drawing.Bitmap)ResourceManager.GetObject("so3_bgs");
    }
}
